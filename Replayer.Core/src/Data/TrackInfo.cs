using System;

namespace Replayer.Core.Data
{
    /// <summary>
    /// The media file of a track.
    /// </summary>
    public class TrackInfo
    {
        /// <summary>
        /// Path of the media file; ICompilation.Find rewrites it when the file has moved.
        /// </summary>
        public string LocalPath { get; set; }

        public string Name { get; set; }
    }
}
