/*
 * Lists the player commands that keyboard input can issue. CommandToPlayerTranslator maps every
 * one to a player action.
 */
using System.Windows.Forms;

namespace Replayer.Core.Input
{
    public enum InputCommand
    {
        IncreaseVolume,
        DecreaseVolume,
        PlayPauseToggled,
        SkipForward,
        SkipBackward,
        SeekForward,
        SeekBackward,
        Stop
    }
}
