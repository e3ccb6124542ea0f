namespace Zaldaren.ClosedCaptions
{
    using System.Net;

    public static class ClosedCaptionsHtmlEncoder
    {
        private static readonly char[] HtmlEncodingCharacters = { '&', '<', '>' };
        private const char HtmlEncodingEscapeChar = '&';

        public static string HtmlEncode(string captionText)
        {
            // & is replaced first so the & inside &lt; and &gt; is not escaped again. For example,
            // "a<b&c" becomes "a&lt;b&amp;c".
            return captionText.IndexOfAny(HtmlEncodingCharacters) < 0 ? captionText : captionText.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;");
        }

        public static string HtmlDecode(string encodedText)
        {
            // &amp; is replaced last so "&amp;lt;" decodes to "&lt;", not "<".
            return encodedText.IndexOf(HtmlEncodingEscapeChar) < 0 ? encodedText : encodedText.Replace("&gt;", ">").Replace("&lt;", "<").Replace("&amp;", "&");
        }

        /// <summary>
        /// Decodes every entity, then re-escapes only &amp;, &lt; and &gt;. So "Tom &amp;#38;
        /// Jerry" becomes "Tom &amp;amp; Jerry", and "&amp;quot;" ends as a plain quote.
        /// </summary>
        public static string FixEncoding(string encodedText)
        {
            var decodedText = WebUtility.HtmlDecode(encodedText);
            return HtmlEncode(decodedText);
        }
    }
}
