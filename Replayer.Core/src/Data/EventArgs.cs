using System;

namespace Replayer.Core.Data
{
    /// <summary>
    /// Event data of one value, which a handler may replace.
    /// </summary>
    public class EventArgs<T> : System.EventArgs
    {
        public EventArgs()
        {
        }

        public T Data { get; set; }
    }
}
