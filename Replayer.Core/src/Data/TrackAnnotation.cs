using System;
using System.Collections.Generic;
using Replayer.Core.Compilation;

namespace Replayer.Core.Data
{
    /// <summary>
    /// A track of a compilation with its cue points.
    /// </summary>
    public class TrackAnnotation
    {
        public TrackAnnotation()
        {
            this.CuePoints = new List<CuePoint>();
        }

        public TrackInfo TrackInfo { get; set; }

        public List<CuePoint> CuePoints { get; set; }
    }
}
