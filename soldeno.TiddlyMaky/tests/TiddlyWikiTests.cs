/*
 * Tests TiddlyWiki as a file-backed collection of Tiddler entries, with each test in its own
 * temporary folder. Opening a missing path creates the file from a template. Add and Remove change
 * only memory until Save or SaveAs writes the file, and reopening the file is how the tests see
 * what was written.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace soldeno.TiddlyMaky.Tests
{
    public class TiddlyWikiTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        public TiddlyWikiTests()
        {
            Directory.CreateDirectory(this.folder);
        }

        public void Dispose()
        {
            Directory.Delete(this.folder, true);
        }

        private string WikiFile(string name)
        {
            return Path.Combine(this.folder, name);
        }

        /// <summary>
        /// Fills every field; the seconds in Created and the two-word tag exercise the
        /// minute-precision dates and bracketed tags checked below.
        /// </summary>
        private static Tiddler NewTiddler(string title, string content)
        {
            return new Tiddler
            {
                Title = title,
                Creator = "ann",
                Modifier = "bob",
                Created = new DateTime(2026, 3, 4, 5, 6, 7),
                Modified = new DateTime(2026, 3, 5, 8, 9, 0),
                Tags = { "news", "two words" },
                UnescapedContent = content
            };
        }

        [Fact]
        public void MissingFileIsCreatedFromTheTemplateWithNoEntries()
        {
            var wiki = new TiddlyWiki(WikiFile("new.html"));

            Assert.True(File.Exists(wiki.Filename));
            // Only the text storeArea is checked, and a cleared, saved wiki keeps it too.
            Assert.Contains("storeArea", File.ReadAllText(wiki.Filename));
            Assert.Equal(0, wiki.Count);
        }

        [Fact]
        public void AddThenSaveWritesTheEntryDiv()
        {
            var wiki = new TiddlyWiki(WikiFile("w.html"));
            wiki.Add(NewTiddler("First", "a < b & \"c\""));
            wiki.Save();

            var html = File.ReadAllText(wiki.Filename);
            // Dates are written as yyyyMMddHHmm, so 2026-03-04 05:06:07 becomes 202603040506. Tags
            // are space-separated, with "two words" wrapped in double brackets, and <, & and " in
            // the content become entities.
            Assert.Contains("<div title=\"First\" creator=\"ann\" modifier=\"bob\" created=\"202603040506\" modified=\"202603050809\" changecount=\"1\" tags=\"news [[two words]]\">"
                + "<pre>a &lt; b &amp; &quot;c&quot;</pre></div>", html);
            Assert.Equal(1, new TiddlyWiki(wiki.Filename).Count);
        }

        [Fact]
        public void SaveAsWritesTheNewFileAndChangesFilename()
        {
            var wiki = new TiddlyWiki(WikiFile("w.html"));
            wiki.Add(NewTiddler("First", "x"));
            var copy = WikiFile("copy.html");

            // w.html was created empty on open and never saved, so after SaveAs moves Filename to
            // the copy it still reads as empty.
            wiki.SaveAs(copy);

            Assert.Equal(copy, wiki.Filename);
            Assert.Equal(1, new TiddlyWiki(copy).Count);
            Assert.Equal(0, new TiddlyWiki(WikiFile("w.html")).Count);
        }

        [Fact]
        public void SavedEntriesAreReadBackInOrderWithTheirContent()
        {
            var wiki = new TiddlyWiki(WikiFile("w.html"));
            // The literal "&lt;" must come back unchanged, so content is escaped once on save and
            // unescaped once on load; the "<html>" text must also survive the round trip.
            wiki.Add(NewTiddler("First", "a < b & \"c\" &lt;"));
            wiki.Add(NewTiddler("Second", "<html>'x'</html>"));
            wiki.Save();

            var entries = new TiddlyWiki(wiki.Filename).ToList();

            Assert.Equal(new[] { "First", "Second" }, entries.Select(t => t.Title));
            Assert.Equal(new[] { "a < b & \"c\" &lt;", "<html>'x'</html>" }, entries.Select(t => t.UnescapedContent));
            Assert.Equal("ann", entries[0].Creator);
            Assert.Equal("bob", entries[0].Modifier);
            // The seven seconds written in Created are lost, since dates are stored to the minute.
            Assert.Equal(new DateTime(2026, 3, 4, 5, 6, 0), entries[0].Created);
            Assert.Equal(1, entries[0].ChangeCount);
            Assert.Equal(new DateTime(2026, 3, 5, 8, 9, 0), entries[0].Modified);
            Assert.Equal(new[] { "news", "two words" }, entries[0].Tags);
        }

        [Fact]
        public void ContainsRemoveAndClearFindEntriesByTitle()
        {
            var wiki = new TiddlyWiki(WikiFile("w.html"));
            wiki.Add(NewTiddler("First", "1"));
            wiki.Add(NewTiddler("Second", "2"));

            // The probe entries carry only a Title, so Contains and Remove match on Title.
            Assert.True(wiki.Contains(new Tiddler { Title = "Second" }));
            Assert.True(wiki.Remove(new Tiddler { Title = "First" }));
            Assert.False(wiki.Remove(new Tiddler { Title = "Unknown" }));
            Assert.False(wiki.Contains(new Tiddler { Title = "First" }));
            wiki.Save();

            var reopened = new TiddlyWiki(wiki.Filename);
            var copy = new Tiddler[2];
            // Index 1 puts the one remaining entry in slot 1, leaving slot 0 null.
            reopened.CopyTo(copy, 1);
            Assert.Equal("Second", copy[1].Title);

            reopened.Clear();
            reopened.Save();
            Assert.Equal(0, new TiddlyWiki(wiki.Filename).Count);
            Assert.Contains("storeArea", File.ReadAllText(wiki.Filename));
        }
    }
}
