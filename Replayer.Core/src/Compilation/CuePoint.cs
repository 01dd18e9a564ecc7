using System;

namespace Replayer.Core.Compilation
{
    /// <summary>
    /// A point of a track that a typed key sequence selects.
    /// </summary>
    public class CuePoint
    {
        /// <summary>
        /// The key sequence, such as "12", that selects this cue.
        /// </summary>
        public string Shortcut { get; set; }
    }
}
