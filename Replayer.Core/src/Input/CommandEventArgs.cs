/*
 * Carries the InputCommand of one command-key press; the constructor sets it and it is read-only
 * afterwards.
 */
using System;

namespace Replayer.Core.Input
{
    /// <summary>
    /// A command key pressed.
    /// </summary>
    public class CommandEventArgs : EventArgs
    {
        public CommandEventArgs(InputCommand command)
        {
            this.Command = command;
        }

        public InputCommand Command { get; private set; }
    }
}
