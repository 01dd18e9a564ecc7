/*
 * Checks the string helpers' escaping in both directions and the error raised for an absent
 * embedded resource.
 */
using System;
using Xunit;

namespace soldeno.TiddlyMaky.Tests
{
    public class XmlStringExtensionsTests
    {
        [Fact]
        public void EscapeRulesGoBothWays()
        {
            Assert.Equal("&amp;&lt;&gt;&quot;&apos;", "&<>\"'".ToEscapedXmlString());
            Assert.Equal("&<>\"'", "&amp;&lt;&gt;&quot;&apos;".ToUnescapedXmlString());
            // Unescaping is one pass: "&amp;lt;" yields "&lt;", not "<".
            Assert.Equal("&lt;", "&amp;lt;".ToUnescapedXmlString());
            Assert.Null(((string)null).ToUnescapedXmlString());
        }

        [Fact]
        public void HtmlBlockDelimitersGoBothWays()
        {
            // Only lower-case <html> and </html> are escaped; "<HTML>" stays as it is.
            Assert.Equal("&lt;html&gt;x&lt;/html&gt; <HTML>", "<html>x</html> <HTML>".ToEscapedHtmlBlockDelimiters());
            Assert.Equal("<html>x</html>", "&lt;html&gt;x&lt;/html&gt;".ToUnescapedHtmlBlockDelimiters());
        }

        [Fact]
        public void MissingResourceThrowsWithTheAssemblyNameInFront()
        {
            // The error is a plain Exception whose message starts with the assembly name and a
            // colon.
            var ex = Assert.Throws<Exception>(() => Resourcing.GetEmbeddedFile("soldeno.TiddlyMaky", "missing.html"));

            Assert.StartsWith("soldeno.TiddlyMaky: ", ex.Message);
        }
    }
}
