/*
 * Defines a saveable track compilation with a title, URL, media folder and track list. Find
 * resolves a track's media path, and the FileMissing event covers unresolved files.
 */
using System;
using System.Collections.Generic;
using Replayer.Core.Data;

namespace Replayer.Core.Compilation
{
    public interface ICompilation
    {
        event EventHandler<EventArgs<string>> FileMissing;
        
        string Find(TrackInfo trackInfo);
      
        string MediaPath { get; set; }
        void Store();
        void Store(string fileName);
        string Title { get; set; }
        string Url { get; set; }
        List<TrackAnnotation> Tracks { get; set; }
        string DefaultExtension { get;}

    }
}
