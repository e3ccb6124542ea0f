using System.Web;

namespace Zaldaren.Globalization.Internal.Xliff.Legacy
{
    /// <summary>
    /// Create a string that looks like this: "<x id=\"{0}\" ctype=\"x-{1}\"/>"
    /// </summary>
    static class XliffXNodeStringBuilder
    {
        /// <summary>
        /// The ctype is HTML-encoded so quotes and angle brackets in the wrapped markup cannot
        /// break the attribute.
        /// </summary>
        public static string CreateXNode(int id, string ctype)
            => $"<x id=\"{id}\" ctype=\"x-{HttpUtility.HtmlEncode(ctype)}\"/>";
    }
}
