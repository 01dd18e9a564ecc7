using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using HtmlAgilityPack;

namespace soldeno.TiddlyMaky
{
    /// <summary>
    /// The entries live as element children of the first div with id "storeArea" in the HTML page.
    /// </summary>
    public class TiddlyWiki : ICollection<Tiddler>
    {
        public string Filename { get; set; }
        private HtmlDocument Doc { get; set; }

        public void SaveAs(string filename)
        {
            Filename = filename;

            // FileMode.Create truncates an existing file.
            using (var stream = new FileStream(filename, FileMode.Create))
            {
                Doc.Save(stream);
            }
        }

        public TiddlyWiki(string filename)
        {
            Filename = filename;
            Doc = new HtmlDocument();
            // These options keep tag case and empty elements as written when the page is saved
            // again.
            Doc.OptionAutoCloseOnEnd = true;
            Doc.OptionOutputOriginalCase = true;
            Doc.OptionWriteEmptyNodes = true;

            try
            {
                Doc.Load(Filename);
            }
            catch (FileNotFoundException)
            {
                // A missing file is created at once from the embedded empty.html template. Any
                // other load error propagates.
                CreateNewEmptyTiddlyWiki();
            }
        }

        private void CreateNewEmptyTiddlyWiki()
        {
            var stream = Resourcing.GetEmbeddedFile(Assembly.GetExecutingAssembly().GetName().Name, "empty.html");

            Doc.Load(stream);
            Doc.Save(Filename);
        }

        public void Save()
        {
            Doc.Save(Filename);
        }
        public void Add(Tiddler tiddler)
        {
            var divNode = Doc.CreateElement("div");
            divNode.SetAttributeValue("title", tiddler.Title);
            divNode.SetAttributeValue("creator", tiddler.Creator);
            divNode.SetAttributeValue("modifier", tiddler.Modifier);
            // Twelve digits give minute precision, so seconds are dropped.
            divNode.SetAttributeValue("created", tiddler.Created.ToString("yyyyMMddHHmm"));
            divNode.SetAttributeValue("changecount", tiddler.ChangeCount.ToString());

            var preNode = Doc.CreateElement("pre");

            divNode.AppendChild(preNode);

            var preTextNode = Doc.CreateTextNode();
            // Content is XML-escaped so that text like "<b>" stays literal inside the pre.
            preTextNode.Text = tiddler.EscapedContent;
            preNode.AppendChild(preTextNode);

            var nodes = GetStoreAreaNodes();
            // This is the live child list of storeArea, so adding to it changes the document. The
            // page must contain a storeArea div for this step.
            nodes.Add(divNode);
        }

        public void Clear()
        {
            throw new System.NotImplementedException();
        }

        public bool Contains(Tiddler item)
        {
            throw new System.NotImplementedException();
        }

        public void CopyTo(Tiddler[] array, int arrayIndex)
        {
            throw new System.NotImplementedException();
        }

        public int Count
        {
            // Only element nodes are counted, so whitespace text between the divs is ignored.
            get { return GetTiddlerNodes().Count(); }
        }

        private IEnumerable<HtmlNode> GetTiddlerNodes()
        {
            var tiddlerNodes = GetStoreAreaNodes();

            if (tiddlerNodes != null)
            {
                // The query is deferred, so it reflects the current children each time it is
                // enumerated.
                return from node in tiddlerNodes where node.NodeType == HtmlNodeType.Element select node;
            }

            return null;
        }

        private HtmlNodeCollection GetStoreAreaNodes()
        {
            var nodes = Doc.DocumentNode.SelectNodes("//div[@id='storeArea']");

            if (nodes != null)
            {
                // If several divs have the id storeArea, only the first one is used.
                var root = nodes.FirstOrDefault();
                if (root != null) return root.ChildNodes;
            }

            return null;
        }

        public bool IsReadOnly
        {
            get { throw new System.NotImplementedException(); }
        }

        public bool Remove(Tiddler item)
        {
            throw new System.NotImplementedException();
        }

        public IEnumerator<Tiddler> GetEnumerator()
        {
            throw new System.NotImplementedException();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            throw new System.NotImplementedException();
        }

    }
}
