/*
 * Defines the two playback states, playing and paused.
 */
using System.Timers;


namespace Replayer.Core
{
    public enum State { Playing, Paused }
}
