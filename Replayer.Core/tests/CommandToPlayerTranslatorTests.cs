/*
 * Drives key presses through a KeyInputHandler and checks the results on the singleton Model. Each
 * test gets a new handler and translator. The constructor resets Model to two tracks, with cues
 * "1","2" and "3", no selected cue, playing at volume 50 from position zero. That reset matters
 * because Model and its PlayerState outlive every test instance.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Replayer.Core.Compilation;
using Replayer.Core.Data;
using Replayer.Core.Input;
using Xunit;

namespace Replayer.Core.Tests
{
    /// <summary>
    /// Drives the shared Model through a KeyInputHandler and a CommandToPlayerTranslator, as the
    /// example joins them.
    /// </summary>
    public class CommandToPlayerTranslatorTests
    {
        private readonly KeyInputHandler keyInputHandler = new KeyInputHandler();
        /// <summary>
        /// PlayerState has no public setter, so this stays the same object that Model exposes
        /// throughout.
        /// </summary>
        private readonly PlayerState player = Model.Instance.PlayerState;

        public CommandToPlayerTranslatorTests()
        {
            // The instance is not stored; its effects are read only from Model after the key
            // presses.
            new CommandToPlayerTranslator(this.keyInputHandler);
            var compilation = new XmlCompilation();
            compilation.Tracks.Add(Track("1", "2"));
            compilation.Tracks.Add(Track("3"));
            Model.Instance.Compilation = compilation;
            Model.Instance.SelectedCue = null;
            this.player.State = State.Playing;
            this.player.Volume = 50;
            this.player.Position = TimeSpan.Zero;
        }

        private static TrackAnnotation Track(params string[] shortcuts)
        {
            var track = new TrackAnnotation { TrackInfo = new TrackInfo() };
            foreach (string shortcut in shortcuts)
            {
                track.CuePoints.Add(new CuePoint { Shortcut = shortcut });
            }
            return track;
        }

        private void Press(params Keys[] keys)
        {
            foreach (Keys key in keys)
            {
                this.keyInputHandler.KeyDown(this, new KeyEventArgs(key));
            }
        }

        private string SelectedShortcut
        {
            get { return Model.Instance.SelectedCue == null ? null : Model.Instance.SelectedCue.Shortcut; }
        }

        [Fact]
        public void TypedSequenceSelectsTheMatchingCueAcrossTracks()
        {
            // Trace: "3" then Enter selects cue "3"; a bare Enter leaves it selected; Keys.Return
            // has the same value as Keys.Enter, so "1" is then selected; "12" matches no cue and
            // clears the selection.
            Press(Keys.D3, Keys.Enter);
            Assert.Equal("3", SelectedShortcut);

            Press(Keys.Enter);
            Assert.Equal("3", SelectedShortcut);

            Press(Keys.NumPad1, Keys.Return);
            Assert.Equal("1", SelectedShortcut);

            Press(Keys.D1, Keys.D2, Keys.Enter);
            Assert.Null(Model.Instance.SelectedCue);
        }

        [Fact]
        public void VolumeStepsByFiveWithinZeroToHundred()
        {
            // Add and Oemplus each add 5: 50, 55, 60; the two minus keys then take it back to 50.
            Press(Keys.Add, Keys.Oemplus);
            Assert.Equal(60, this.player.Volume);

            Press(Keys.Subtract, Keys.OemMinus);
            Assert.Equal(50, this.player.Volume);

            // Near the ends the step is clamped: 98 + 5 gives 100 and 3 - 5 gives 0.
            this.player.Volume = 98;
            Press(Keys.Add);
            Assert.Equal(100, this.player.Volume);

            this.player.Volume = 3;
            Press(Keys.Subtract);
            Assert.Equal(0, this.player.Volume);
        }

        [Fact]
        public void SpaceTogglesAndEscapeStops()
        {
            Press(Keys.Space);
            Assert.Equal(State.Paused, this.player.State);

            // Space resumes; three seeks forward and one back, a net two steps, end at one second.
            Press(Keys.Space, Keys.Right, Keys.Right, Keys.Right, Keys.Left);
            Assert.Equal(State.Playing, this.player.State);
            Assert.Equal(TimeSpan.FromSeconds(1), this.player.Position);

            // Escape leaves the player Paused with its position back at zero.
            Press(Keys.Escape);
            Assert.Equal(State.Paused, this.player.State);
            Assert.Equal(TimeSpan.Zero, this.player.Position);
        }

        [Fact]
        public void SkipMovesAcrossTracksAndStaysAtTheEnds()
        {
            // From cue "2", the last cue of the first track, PageDown lands on "3". At the last
            // cue PageDown stays put, and repeated PageUp stops at "1".
            Press(Keys.D2, Keys.Enter, Keys.PageDown);
            Assert.Equal("3", SelectedShortcut);

            Press(Keys.PageDown);
            Assert.Equal("3", SelectedShortcut);

            Press(Keys.PageUp, Keys.PageUp, Keys.PageUp);
            Assert.Equal("1", SelectedShortcut);
        }
    }
}
