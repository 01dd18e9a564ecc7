/*
 * Turns keyboard input into player actions on the shared Model.Instance. A detected key sequence
 * selects the cue point whose shortcut matches it. Commands change the volume, play state or seek
 * position, or step the selection through the cue points of all tracks in track order. The
 * compilation is read from the model each time an event arrives.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Replayer.Core.Input;
using Replayer.Core.Compilation;

namespace Replayer.Core
{
    public class CommandToPlayerTranslator
    {
        public CommandToPlayerTranslator(KeyInputHandler keyboardInputHandler)
        {
            // Both handlers are attached here, so the translator reacts to input from construction
            // on.
            this.KeyboardInputHandler = keyboardInputHandler;
            // register at events to handle new key sequences
            this.KeyboardInputHandler.KeySequenceDetected += new EventHandler<KeySequenceEventArgs>(KeyboardInputHandler_KeySequenceDetected);
            this.KeyboardInputHandler.CommandIssued += new EventHandler<CommandEventArgs>(KeyboardInputHandler_CommandIssued);
        }
     
  
        #region Private Properties

        KeyInputHandler KeyboardInputHandler { get; set; }

        #endregion

        #region Key and Command Handler

        private void KeyboardInputHandler_KeySequenceDetected(object sender, KeySequenceEventArgs e)
        {
            // An empty sequence leaves the current selection untouched.
            if (e.Sequence.Length > 0)
            {
                // Cues from every track are flattened in track order. If no shortcut matches,
                // FirstOrDefault yields null and the selection is cleared.
                IEnumerable<CuePoint> cues = Model.Instance.Compilation.Tracks.SelectMany(a => a.CuePoints);
                Model.Instance.SelectedCue = cues.Where(point => point.Shortcut.Equals(e.Sequence)).FirstOrDefault();
            }
        }

        private void KeyboardInputHandler_CommandIssued(object sender, CommandEventArgs e)
        {
            switch (e.Command)
            {
                case InputCommand.IncreaseVolume:
                    // Each command moves the volume by a step of 5.
                    Model.Instance.PlayerState.Volume += 5;
                    break;
                case InputCommand.DecreaseVolume:
                    Model.Instance.PlayerState.Volume -= 5;
                    break;
                case InputCommand.PlayPauseToggled:
                    Model.Instance.PlayerState.TogglePlayPause();
                    break;
                case InputCommand.SkipForward:
                    // Selection moves to the next cue in the flattened list. With three cues and
                    // the third selected, Math.Min(2, 3) keeps it on the third. If the selected
                    // cue is not in the list, nothing changes.
                    List<CuePoint> cuesFwd = Model.Instance.Compilation.Tracks.SelectMany(a => a.CuePoints).ToList();
                    
                    for (int i = 0; i < cuesFwd.Count; i++)
                        if (cuesFwd[i].Equals(Model.Instance.SelectedCue))
                        {
                            Model.Instance.SelectedCue = cuesFwd[Math.Min(cuesFwd.Count - 1, i + 1)];
                            break;
                        }
                    break;
                case InputCommand.SkipBackward:
                    List<CuePoint> cuesBwd = Model.Instance.Compilation.Tracks.SelectMany(a => a.CuePoints).ToList();
                    
                    for (int i = 0; i < cuesBwd.Count; i++)
                        if (cuesBwd[i].Equals(Model.Instance.SelectedCue))
                        {
                            // Math.Max(0, i - 1) keeps the first cue selected when stepping back
                            // from it.
                            Model.Instance.SelectedCue = cuesBwd[Math.Max(0, i - 1)];
                            break;
                        }
                    break;
                case InputCommand.SeekBackward:
                    // Seeks move by half a second.
                    Model.Instance.PlayerState.SeekBackward(0.5);
                    break;
                case InputCommand.SeekForward:
                    // Same half-second step as seeking backward.
                    Model.Instance.PlayerState.SeekForward(0.5);
                    break;
                case InputCommand.Stop:
                    Model.Instance.PlayerState.Stop();
                    break;
            }
        }
        #endregion
    }
}
