/*
 * Treats a TiddlyWiki HTML page as a collection of entries, stored as element children of its
 * storeArea div and read and edited through HtmlAgilityPack. The constructor loads the file; when
 * the file does not exist, it first writes the embedded empty page to that path. Add, Remove and
 * Clear change only the in-memory document, and Save or SaveAs must be called to write them out.
 * Each read walks the storeArea children again and builds new Tiddler objects from their
 * attributes, so editing a returned entry does not change the page.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using HtmlAgilityPack;

namespace soldeno.TiddlyMaky
{
    public class TiddlyWiki : ICollection<Tiddler>
    {
        public string Filename { get; set; }
        private HtmlDocument Doc { get; set; }

        public void SaveAs(string filename)
        {
            // Later calls to Save also write to this new path.
            Filename = filename;

            using (var stream = new FileStream(filename, FileMode.Create))
            {
                Doc.Save(stream);
            }
        }

        public TiddlyWiki(string filename)
        {
            Filename = filename;
            Doc = new HtmlDocument();
            // These options are set before Load, so they govern both how the page is parsed and
            // how it is written back.
            Doc.OptionAutoCloseOnEnd = true;
            Doc.OptionOutputOriginalCase = true;
            Doc.OptionWriteEmptyNodes = true;

            try
            {
                Doc.Load(Filename);
            }
            catch (FileNotFoundException)
            {
                CreateNewEmptyTiddlyWiki();
            }
        }

        private void CreateNewEmptyTiddlyWiki()
        {
            // The blank page is a resource named empty.html embedded in this same assembly.
            using (var stream = Resourcing.GetEmbeddedFile(Assembly.GetExecutingAssembly().GetName().Name, "empty.html"))
            {
                Doc.Load(stream);
            }
            // The new page is written to disk at once, so the file exists after construction even
            // if Save is never called.
            Doc.Save(Filename);
        }

        public void Save()
        {
            Doc.Save(Filename);
        }
        public void Add(Tiddler tiddler)
        {
            // No check is made for an existing title, so adding the same title twice gives two
            // divs, and title lookups then see only the first one.
            var divNode = Doc.CreateElement("div");
            divNode.SetAttributeValue("title", tiddler.Title);
            divNode.SetAttributeValue("creator", tiddler.Creator);
            divNode.SetAttributeValue("modifier", tiddler.Modifier);
            // Timestamps are stored to the minute, so seconds are lost; for example, 14:05:30 is
            // stored ending in 1405 and reads back as 14:05:00.
            divNode.SetAttributeValue("created", tiddler.Created.ToString("yyyyMMddHHmm"));
            divNode.SetAttributeValue("modified", tiddler.Modified.ToString("yyyyMMddHHmm"));
            divNode.SetAttributeValue("changecount", tiddler.ChangeCount.ToString());
            // Tags are separated by spaces; a tag that holds a space is bracketed as [[two words]].
            divNode.SetAttributeValue("tags", String.Join(" ", tiddler.Tags.Select(tag => tag.Contains(" ") ? "[[" + tag + "]]" : tag)));

            var preNode = Doc.CreateElement("pre");

            divNode.AppendChild(preNode);

            var preTextNode = Doc.CreateTextNode();
            // Content goes in as escaped text, so markup in it is not parsed as HTML; ToTiddler
            // unescapes it on read.
            preTextNode.Text = tiddler.EscapedContent;
            preNode.AppendChild(preTextNode);

            var nodes = GetStoreAreaNodes();
            // This needs a storeArea div in the page; without one, nodes is null and this call
            // throws.
            nodes.Add(divNode);
        }

        public void Clear()
        {
            // ToList takes the nodes first, since removing them changes the live child list.
            foreach (var node in GetTiddlerNodes().ToList())
            {
                node.Remove();
            }
        }

        public bool Contains(Tiddler item)
        {
            // Matches by title alone; the item's other fields are ignored.
            return FindTiddlerNode(item.Title) != null;
        }

        public void CopyTo(Tiddler[] array, int arrayIndex)
        {
            // Not this.ToList(): List's constructor copies an ICollection through CopyTo itself.
            GetTiddlerNodes().Select(ToTiddler).ToList().CopyTo(array, arrayIndex);
        }

        public int Count
        {
            // Enumerates the store each time it is called, counting element children only.
            get { return GetTiddlerNodes().Count(); }
        }

        private IEnumerable<HtmlNode> GetTiddlerNodes()
        {
            var storeAreaNodes = GetStoreAreaNodes();

            if (storeAreaNodes != null)
            {
                // Text nodes, such as whitespace between entry divs, are skipped. The query is
                // lazy, so it sees the document as it is when it is enumerated.
                return from node in storeAreaNodes where node.NodeType == HtmlNodeType.Element select node;
            }

            // A page without a storeArea div holds no entries.
            return Enumerable.Empty<HtmlNode>();
        }

        private HtmlNodeCollection GetStoreAreaNodes()
        {
            // The XPath expression searches the whole page, and only the first matching div is
            // used.
            var nodes = Doc.DocumentNode.SelectNodes("//div[@id='storeArea']");

            if (nodes != null)
            {
                var root = nodes.FirstOrDefault();
                if (root != null) return root.ChildNodes;
            }

            return null;
        }

        /// <summary>
        /// A wiki holds one entry a title, so the entry div is found by its title attribute.
        /// </summary>
        private HtmlNode FindTiddlerNode(string title)
        {
            // Returns null when no entry has the title; when titles repeat, it returns the first
            // in document order.
            return GetTiddlerNodes().FirstOrDefault(node => node.GetAttributeValue("title", null) == title);
        }

        /// <summary>
        /// Reads back what Add writes into an entry div.
        /// </summary>
        private static Tiddler ToTiddler(HtmlNode node)
        {
            return new Tiddler
            {
                Title = node.GetAttributeValue("title", null),
                Creator = node.GetAttributeValue("creator", null),
                Modifier = node.GetAttributeValue("modifier", null),
                Created = DateTime.ParseExact(node.GetAttributeValue("created", null), "yyyyMMddHHmm", CultureInfo.InvariantCulture),
                // An entry that was never modified may carry no modified attribute; it counts as created.
                Modified = DateTime.ParseExact(node.GetAttributeValue("modified", node.GetAttributeValue("created", null)), "yyyyMMddHHmm", CultureInfo.InvariantCulture),
                ChangeCount = node.GetAttributeValue("changecount", 1),
                Tags = Regex.Matches(node.GetAttributeValue("tags", ""), @"\[\[(.*?)\]\]|(\S+)").Cast<Match>()
                    .Select(match => match.Groups[1].Success ? match.Groups[1].Value : match.Groups[2].Value).ToList(),
                UnescapedContent = node.SelectSingleNode("pre").InnerHtml.ToUnescapedXmlString()
            };
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(Tiddler item)
        {
            var node = FindTiddlerNode(item.Title);

            // Returns false when no entry has that title; when titles repeat, only the first is
            // removed.
            if (node == null) return false;

            node.Remove();
            return true;
        }

        public IEnumerator<Tiddler> GetEnumerator()
        {
            // Each entry is rebuilt from its div as enumeration reaches it.
            return GetTiddlerNodes().Select(ToTiddler).GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

    }
}
