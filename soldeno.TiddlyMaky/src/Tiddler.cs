/*
 * Holds one wiki entry as plain data: title, authorship, timestamps, tags, change count and
 * content.
 */
using System;
using System.Collections.Generic;

namespace soldeno.TiddlyMaky
{
    public class Tiddler
    {
        public Tiddler()
        {
            Tags = new List<string>();
            ChangeCount = 1;
        }

        public string Title { get; set; }
        public string Modifier { get; set; }
        public DateTime Created { get; set; }
        public DateTime Modified { get; set; }
        public IList<string> Tags { get; set; }
        public string UnescapedContent { get; set; }
        /// <summary>
        /// Computed from UnescapedContent on every read, so it has no stored value of its own.
        /// </summary>
        public string EscapedContent { get { return UnescapedContent.ToEscapedXmlString(); } }
        public string Creator { get; set; }
        public int ChangeCount { get; set; }
    }
}
