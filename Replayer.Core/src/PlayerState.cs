/*
 * Holds a media player's observable state (a State value, a URL, a playback position and a volume)
 * and raises PropertyChanged with the property's name on every set, even when the value is
 * unchanged. TogglePlayPause and the seek methods change state only through these properties. Stop
 * writes the state field directly.
 */
using System;
using System.ComponentModel;

namespace Replayer.Core
{
    public class PlayerState : INotifyPropertyChanged
    {
        #region State

        private State _state;
        public State State
        {
            get
            {
                return _state;
            }
            set
            {
                _state = value;
                OnPropertyChanged(this, "State");
            }
        }

        private string _url;
        public string Url
        {
            get
            {
                return _url;
            }
            set
            {
                _url = value;
                OnPropertyChanged(this, "Url");
            }
        }

        private TimeSpan _position;
        public TimeSpan Position
        {
            get
            {
                return _position;
            }
            set
            {
                _position = value;
                OnPropertyChanged(this, "Position");
            }
        }

        /// <summary>
        /// Starts at 50. The setter clamps any value into 0 to 100, so 150 is stored as 100 and -5
        /// as 0, and the event still fires.
        /// </summary>
        private double _volume = 50;
        public double Volume
        {
            get
            {
                return _volume;
            }
            set
            {
                _volume = value;
                _volume = Math.Max(_volume, 0);
                _volume = Math.Min(_volume, 100);
                OnPropertyChanged(this, "Volume");
            }
        }

        #endregion

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(object sender, string propertyName)
        {
            // Copying the delegate to a local keeps the null check and the call on the same value
            // if subscribers change in between.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(sender, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        public void TogglePlayPause()
        {
            // Only Playing and Paused swap. Any other state is left as it is and raises no event.
            switch (State)
            {
                case State.Playing:
                    State = State.Paused;
                    break;
                case State.Paused:
                    State = State.Playing;
                    break;
                default:
                    return;
            }
        }

        public void SeekForward(double interval)
        {
            // Interval is in seconds: 2.5 becomes 25,000,000 ticks. Anything finer than a tick is
            // cut off.
            Position = Position.Add(new TimeSpan((long)(interval * TimeSpan.TicksPerSecond)));
        }

        public void SeekBackward(double interval)
        {
            // Uses the same seconds-to-ticks conversion as SeekForward, but subtracts the result
            // from the current position.
            Position = Position.Subtract(new TimeSpan((long)(interval * TimeSpan.TicksPerSecond)));
        }

        internal void Stop()
        {
            // Setting the field bypasses the State setter, so listeners hear about the Position
            // change but get no State notification.
            _state = State.Paused;
            // Stopping goes back to the start, unlike a pause.
            Position = TimeSpan.Zero;
        }
    }
}
