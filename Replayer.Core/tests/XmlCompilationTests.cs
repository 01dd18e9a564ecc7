/*
 * Tests XmlCompilation's file work inside a temporary folder unique to each test instance and
 * deleted on Dispose. The cases cover a Store and Retrieve round trip and Find relocating a moved
 * media file or falling back to a FileMissing handler. They also cover CompressFiles zipping
 * inputs flat and XmlFont surviving XmlSerializer.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using ICSharpCode.SharpZipLib.Zip;
using Replayer.Core.Compilation;
using Replayer.Core.Data;
using RePlayer.Core;
using Xunit;

namespace Replayer.Core.Tests
{
    public class XmlCompilationTests : IDisposable
    {
        /// <summary>
        /// A Guid in "N" format, 32 hex digits without hyphens, keeps parallel or repeated runs
        /// from sharing a folder.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        public XmlCompilationTests()
        {
            Directory.CreateDirectory(this.folder);
        }

        public void Dispose()
        {
            // Recursive, so files that Write puts in subfolders are removed too.
            Directory.Delete(this.folder, true);
        }

        private string Write(string relativePath, string text)
        {
            string path = Path.Combine(this.folder, relativePath);
            // Creates missing parent folders so nested paths such as media/sub/a.mp3 can be
            // written directly.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void StoreAndRetrieveRoundTripTracksAndCues()
        {
            var compilation = new XmlCompilation { Title = "Show", MediaPath = "media" };
            var track = new TrackAnnotation { TrackInfo = new TrackInfo { LocalPath = "a.mp3", Name = "A" } };
            track.CuePoints.Add(new CuePoint { Shortcut = "1" });
            track.CuePoints.Add(new CuePoint { Shortcut = "2" });
            compilation.Tracks.Add(track);
            // Store writes to Url, and Retrieve is expected to set Url to the path it read from.
            compilation.Url = Path.Combine(this.folder, "show.xml");

            compilation.Store();
            var retrieved = XmlCompilation.Retrieve(compilation.Url);

            Assert.Equal("Show", retrieved.Title);
            Assert.Equal("media", retrieved.MediaPath);
            Assert.Equal(compilation.Url, retrieved.Url);
            var retrievedTrack = Assert.Single(retrieved.Tracks);
            Assert.Equal("a.mp3", retrievedTrack.TrackInfo.LocalPath);
            Assert.Equal("A", retrievedTrack.TrackInfo.Name);
            Assert.Equal(new[] { "1", "2" }, retrievedTrack.CuePoints.Select(c => c.Shortcut));
        }

        [Fact]
        public void FindLooksUnderMediaPathThenAsksFileMissing()
        {
            string moved = Write(Path.Combine("media", "sub", "a.mp3"), "a");
            var compilation = new XmlCompilation { MediaPath = Path.Combine(this.folder, "media") };
            var trackInfo = new TrackInfo { LocalPath = Path.Combine(this.folder, "old", "a.mp3"), Name = "A" };

            // The stored path's "old" folder does not exist, so the file is found only by
            // searching MediaPath and its subfolders; Find also rewrites LocalPath to the found
            // path.
            Assert.Equal(moved, compilation.Find(trackInfo));
            Assert.Equal(moved, trackInfo.LocalPath);

            var missing = new TrackInfo { LocalPath = Path.Combine(this.folder, "b.mp3"), Name = "B" };
            // With nothing found and no FileMissing handler, Find throws.
            Assert.Throws<FileNotFoundException>(() => compilation.Find(missing));

            string supplied = Write("elsewhere.mp3", "b");
            string asked = null;
            // The handler gets the track's Name in e.Data and replaces it with a path, which Find
            // then returns and stores in LocalPath.
            compilation.FileMissing += (sender, e) => { asked = e.Data; e.Data = supplied; };
            Assert.Equal(supplied, compilation.Find(missing));
            Assert.Equal("B", asked);
            Assert.Equal(supplied, missing.LocalPath);
        }

        [Fact]
        public void CompressFilesWritesTheInputsIntoNameDotZip()
        {
            string first = Write("one.txt", "first file");
            string second = Write(Path.Combine("sub", "two.txt"), "second file");

            // The inputs come from two folders, yet the entries are looked up by bare file name.
            // The archive name is "show.xml" with its extension swapped for .zip.
            new XmlCompilation().CompressFiles(new[] { first, second }, "show.xml", this.folder);

            using (var zip = new ZipFile(Path.Combine(this.folder, "show.zip")))
            {
                Assert.Equal(2, zip.Count);
                foreach (var pair in new[] { Tuple.Create("one.txt", "first file"), Tuple.Create("two.txt", "second file") })
                {
                    using (var reader = new StreamReader(zip.GetInputStream(zip.GetEntry(pair.Item1))))
                    {
                        Assert.Equal(pair.Item2, reader.ReadToEnd());
                    }
                }
            }
        }

        [Fact]
        public void XmlFontRoundTripsThroughXmlSerializer()
        {
            // A fractional size, combined style flags and a non-default unit check that each part
            // survives serialization.
            var font = new XmlFont(new Font(FontFamily.GenericSansSerif, 13.5f, FontStyle.Bold | FontStyle.Italic, GraphicsUnit.Pixel));
            var serializer = new XmlSerializer(typeof(XmlFont));
            var writer = new StringWriter();

            serializer.Serialize(writer, font);
            var read = ((XmlFont)serializer.Deserialize(new StringReader(writer.ToString()))).ToFont();

            Assert.Equal(font.FontFamily, read.FontFamily.Name);
            Assert.Equal(13.5f, read.Size);
            Assert.Equal(FontStyle.Bold | FontStyle.Italic, read.Style);
            Assert.Equal(GraphicsUnit.Pixel, read.Unit);
        }
    }
}
