using System;
using Replayer.Core.Compilation;

namespace Replayer.Core
{
    /// <summary>
    /// The state shared by the player's parts: the loaded compilation, the selected cue and the
    /// player.
    /// </summary>
    public class Model
    {
        #region Singleton

        private static readonly Model instance = new Model();

        public static Model Instance
        {
            get { return instance; }
        }

        private Model()
        {
            this.Compilation = new XmlCompilation();
            this.PlayerState = new PlayerState();
        }

        #endregion

        #region Public Properties

        public ICompilation Compilation { get; set; }

        public CuePoint SelectedCue { get; set; }

        public PlayerState PlayerState { get; private set; }

        #endregion
    }
}
