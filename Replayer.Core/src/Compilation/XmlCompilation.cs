using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using System.Windows.Forms;

using ICSharpCode.SharpZipLib.Zip;
using Replayer.Core.Media;
using Replayer.Core.Data;

namespace Replayer.Core.Compilation
{
    /// <summary>
    /// Serialized with XmlSerializer, which needs the public parameterless constructor and writes
    /// only public read/write properties.
    /// </summary>
    [Serializable]
	public class XmlCompilation : ICompilation
	{
        #region Public Properties

        public string MediaPath { get; set; }

        public string Url { get; set; }

        public List<TrackAnnotation> Tracks { get; set; }

        public string Title { get; set; }


       
       
        #endregion
        #region Public Methods
        public string Find(TrackInfo trackInfo)
        {
            // MediaPath is the only search root handed to TrackFinder.
            List<string> list = new List<string> { MediaPath };

            string file = TrackFinder.Find(trackInfo.LocalPath, list);
            // When the finder's result is not an existing file, subscribers to FileMissing get one
            // chance to supply a path; without a handler the answer is null and the file counts
            // as missing.
            if (!File.Exists(file))
            {
                file = this.OnFileMissing(trackInfo.Name);
                if (!File.Exists(file))
                    throw new FileNotFoundException("Media file not found");
            }
            // Writing the resolved path back means later lookups start from the file actually
            // found.
            if (!trackInfo.LocalPath.Equals(file))
                trackInfo.LocalPath = file;
            return file;
        }

        /// <summary>
        /// Compress inputfiles in a NEW zip file go (overwrite if existant)
        /// </summary>
        /// <param name="InputFiles">files you want to compress</param>
        /// <param name="OutputDir">directory in which the destination zip will be created</param>
        public void CompressFiles(IEnumerable<string> InputFiles, string FileName, string OutputDir)
        {


            // FileMode.Create overwrites any earlier zip of the same name; the zip takes the base
            // name of FileName, so "songs.xml" in "C:\out" becomes "C:\out\songs.zip".
            // The using blocks close the zip and the files even when a file is missing or a read
            // throws.
            using (FileStream fsout = new FileStream(OutputDir + "\\" + System.IO.Path.GetFileNameWithoutExtension(FileName) + ".zip", FileMode.Create))
            using (ZipOutputStream zipout = new ZipOutputStream(fsout))
            {
                // Level 6 trades speed against size on SharpZipLib's 0 to 9 scale.
                zipout.SetLevel(6);

                Byte[] buffer = new Byte[4097];
                Int32 bytesRead = 0;
                foreach (string file in InputFiles) 
                {
                    // Only the file name is stored, so two inputs with the same name in different
                    // folders give duplicate entries.
                    ZipEntry entry = new ZipEntry(Path.GetFileName(file));
                    entry.DateTime = DateTime.Now;
                    zipout.PutNextEntry(entry);

                    using (FileStream dest = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        // The loop ends on the first zero-byte read; that final Write of zero bytes
                        // adds nothing.
                        do
                        {
                            bytesRead = dest.Read(buffer, 0, buffer.Length);
                            zipout.Write(buffer, 0, bytesRead);

                        } while (bytesRead > 0);
                    }
                }
                // Finish writes the zip central directory; without it the archive cannot be read.
                zipout.Finish();
            }
        }
        /// <summary>
        /// Stores the compilation into its file.
        /// </summary>
        public void Store()
        {
            Store(this.Url);
        }
        /// <summary>
        /// Stores the compilation into its file.
        /// </summary>
        public void Store(string url)
        {
            // Url is updated before writing, so a later Store() without arguments saves to this
            // same path.
            this.Url = url;
            XmlSerializer serializer = new XmlSerializer( typeof( XmlCompilation));
            using (TextWriter writer = new StreamWriter(this.Url))
                serializer.Serialize(writer, this);
        }
        /// <summary>
        /// Creates a new Compilation instance and initializes it with the data stored in the file.
        /// </summary>
        /// <param name="fileName">Path of the compilation file.</param>
        /// <returns>The 'Compilation' instance.</returns>
        public static XmlCompilation Retrieve(string fileName)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(XmlCompilation));

            using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                XmlCompilation c = (XmlCompilation)serializer.Deserialize(fs);
                // fs.Name holds the full path of the opened file, so Url stays usable when
                // fileName was relative.
                c.Url = fs.Name;
                return c;
            }
        }
        #endregion
        #region Events
        /// <summary>
        /// NonSerialized has no effect on XmlSerializer; the field is private, so it is skipped
        /// anyway.
        /// </summary>
        [NonSerialized]
        private EventHandler<EventArgs<string>> fileMissing;

        public event EventHandler<EventArgs<string>> FileMissing
        {
            add { this.fileMissing += value; }
            remove { this.fileMissing -= value; }
        }

        /// <summary>
        /// Returns the name the handler left in args.Data, or null when nobody is subscribed.
        /// </summary>
        private string OnFileMissing(string fileName)
        {
            EventArgs<string> args = new EventArgs<string>();
            if (this.fileMissing != null)
            {
                args.Data = fileName;
                this.fileMissing(this, args);
            }
            return args.Data;
        }
        #endregion
        #region Constructors
        public XmlCompilation()
        {
            // Starts with an empty list so Find callers and serialization never see a null Tracks.
            this.Tracks = new List<TrackAnnotation>();
        }
        #endregion



        public string DefaultExtension
        {
            get { return ".xml"; }
        }
    }
}
