/*
 * Converts strings to and from XML-escaped form, and separately escapes or restores only the
 * literal <html> and </html> tags. Null or empty input is returned unchanged by every method
 * except ToEscapedXmlString, which passes it straight to SecurityElement.Escape.
 */
using System;

namespace soldeno.TiddlyMaky
{
    public static class XmlStringExtensions
    {
        public static string ToEscapedXmlString( this string s )
        {
            // Replaces the five XML special characters < > " ' & with entities, and
            // ToUnescapedXmlString reverses exactly these five.
            return System.Security.SecurityElement.Escape( s );
        }

        public static string ToUnescapedXmlString( this string s )
        {
            var result = s;

            if (!String.IsNullOrEmpty(result))
            {
                result = result.Replace( "&apos;", "'" );
                result = result.Replace( "&quot;", "\"" );
                result = result.Replace( "&gt;", ">" );
                result = result.Replace( "&lt;", "<" );
                // &amp; has to be decoded last. If it came first, "&amp;lt;" would become "&lt;"
                // and then "<", which decodes twice.
                result = result.Replace( "&amp;", "&" );
            }

            return result;
        }

        public static string ToEscapedHtmlBlockDelimiters( this string s )
        {
            var result = s;

            if (!String.IsNullOrEmpty(result))
            {
                // Only the exact lowercase tags are matched; <HTML> or an html tag with attributes
                // is left as it is.
                result = result.Replace("<html>", "&lt;html&gt;");
                result = result.Replace("</html>", "&lt;/html&gt;");
            }

            return result;
        }

        public static string ToUnescapedHtmlBlockDelimiters(this string s)
        {
            var result = s;

            if (!String.IsNullOrEmpty(result))
            {
                result = result.Replace("&lt;html&gt;", "<html>");
                result = result.Replace("&lt;/html&gt;", "</html>");
            }

            return result;
        }
    }
}
