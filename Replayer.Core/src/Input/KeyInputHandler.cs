/*
 * Sorts each key press into three outcomes: letters and digits grow a pending sequence, Enter
 * publishes that sequence through KeySequenceDetected and empties it, and keys in a fixed table
 * raise CommandIssued with their InputCommand. The buffer belongs to the instance and lasts across
 * calls, so one sequence spans several KeyDown calls.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace Replayer.Core.Input
{
    /// <summary>
    /// Turns Windows Forms key presses into key sequences and player commands.
    /// </summary>
    public class KeyInputHandler
    {
        #region Private Fields

        /// <summary>
        /// Two keys can share a command, so the main keyboard's plus and minus act like the
        /// keypad's.
        /// </summary>
        private static readonly Dictionary<Keys, InputCommand> commandKeys = new Dictionary<Keys, InputCommand>
        {
            { Keys.Space, InputCommand.PlayPauseToggled },
            { Keys.Add, InputCommand.IncreaseVolume },
            { Keys.Oemplus, InputCommand.IncreaseVolume },
            { Keys.Subtract, InputCommand.DecreaseVolume },
            { Keys.OemMinus, InputCommand.DecreaseVolume },
            { Keys.Right, InputCommand.SeekForward },
            { Keys.Left, InputCommand.SeekBackward },
            { Keys.PageDown, InputCommand.SkipForward },
            { Keys.PageUp, InputCommand.SkipBackward },
            { Keys.Escape, InputCommand.Stop }
        };

        private readonly StringBuilder sequence = new StringBuilder();

        #endregion

        #region Events

        public event EventHandler<KeySequenceEventArgs> KeySequenceDetected;

        public event EventHandler<CommandEventArgs> CommandIssued;

        #endregion

        #region Key Handler

        /// <summary>
        /// Letters and digits add to the pending sequence, Enter ends it, command keys issue their
        /// command; other keys do nothing. Fits a form's KeyDown event.
        /// </summary>
        public void KeyDown(object sender, KeyEventArgs e)
        {
            Keys key = e.KeyCode;
            InputCommand command;

            if (key >= Keys.A && key <= Keys.Z)
            {
                // Relies on A to Z being consecutive Keys values: Keys.C is Keys.A plus 2, giving
                // 'C'. Letters are always upper case because KeyCode carries no Shift state.
                this.sequence.Append((char)('A' + (key - Keys.A)));
            }
            else if (key >= Keys.D0 && key <= Keys.D9)
            {
                this.sequence.Append((char)('0' + (key - Keys.D0)));
            }
            else if (key >= Keys.NumPad0 && key <= Keys.NumPad9)
            {
                // Keypad digits append the same characters as top-row digits, so NumPad1 and D1
                // both add '1'.
                this.sequence.Append((char)('0' + (key - Keys.NumPad0)));
            }
            else if (key == Keys.Enter)
            {
                var args = new KeySequenceEventArgs(this.sequence.ToString());
                // The args already hold their own string, so clearing here empties the buffer
                // before subscribers run; a bare Enter publishes an empty sequence.
                this.sequence.Clear();
                if (this.KeySequenceDetected != null) this.KeySequenceDetected(this, args);
            }
            else if (commandKeys.TryGetValue(key, out command))
            {
                if (this.CommandIssued != null) this.CommandIssued(this, new CommandEventArgs(command));
            }
        }

        #endregion
    }
}
