using System;

namespace Replayer.Core.Input
{
    /// <summary>
    /// A key sequence typed and ended with Enter.
    /// </summary>
    public class KeySequenceEventArgs : EventArgs
    {
        public KeySequenceEventArgs(string sequence)
        {
            this.Sequence = sequence;
        }

        public string Sequence { get; private set; }
    }
}
