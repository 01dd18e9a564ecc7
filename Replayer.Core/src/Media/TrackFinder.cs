using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Replayer.Core.Media
{
    /// <summary>
    /// Looks for a media file that is no longer where it was stored.
    /// </summary>
    public static class TrackFinder
    {
        /// <summary>
        /// Returns localPath when that file exists; else the first file of the same name under
        /// the search paths, subfolders included; else localPath unchanged, for the caller's check.
        /// </summary>
        public static string Find(string localPath, List<string> searchPaths)
        {
            if (File.Exists(localPath)) return localPath;

            string fileName = Path.GetFileName(localPath);

            foreach (string searchPath in searchPaths)
            {
                // A null or absent folder is skipped.
                if (!Directory.Exists(searchPath)) continue;

                string found = Directory.GetFiles(searchPath, fileName, SearchOption.AllDirectories).FirstOrDefault();
                if (found != null) return found;
            }

            return localPath;
        }
    }
}
