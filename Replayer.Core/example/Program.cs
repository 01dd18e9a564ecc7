/*
 * Loads the compilation named on the command line into the shared Model and passes a new
 * KeyInputHandler to a CommandToPlayerTranslator. It then treats each standard-input line as one
 * key press and prints the selected cue and player state after it.
 */
using System;
using System.Windows.Forms;
using Replayer.Core.Compilation;
using Replayer.Core.Input;

namespace Replayer.Core.Example
{
    /// <summary>
    /// ReplayerExample.exe COMPILATION.xml: loads the compilation, then reads key names from
    /// standard input, one a line, and prints the player after each.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: ReplayerExample.exe COMPILATION.xml");
                return 1;
            }

            Model.Instance.Compilation = XmlCompilation.Retrieve(args[0]);
            var keyInputHandler = new KeyInputHandler();
            var translator = new CommandToPlayerTranslator(keyInputHandler);

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                // Names match case-insensitively, so "space" or "d3" both work; a name that is no
                // Keys member makes Enum.Parse throw and ends the run.
                var key = (Keys)Enum.Parse(typeof(Keys), line.Trim(), true);
                keyInputHandler.KeyDown(null, new KeyEventArgs(key));

                var cue = Model.Instance.SelectedCue;
                var player = Model.Instance.PlayerState;
                // Shows "-" until a typed sequence has selected a cue.
                Console.WriteLine("{0}: cue {1}, {2}, volume {3}, position {4}",
                    line.Trim(), cue == null ? "-" : cue.Shortcut, player.State, player.Volume, player.Position);
            }
            return 0;
        }
    }
}
