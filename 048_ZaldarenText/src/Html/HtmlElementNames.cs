/*
 * Lowercase HTML element names held as const strings. Being const, each value is compiled into its
 * callers, so changing one needs dependent assemblies rebuilt.
 */
namespace Zaldaren.Text.Html {
    public static class HtmlElementNames {
        public const string Html = "html";

        public const string Head = "head";

        public const string Title = "title";

        public const string Body = "body";

        public const string Div = "div";

        public const string P = "p";

        /// <summary>
        /// Headings are listed one constant per level, h1 through h6.
        /// </summary>
        public const string H1 = "h1";

        public const string H2 = "h2";

        public const string H3 = "h3";

        public const string H4 = "h4";

        public const string H5 = "h5";

        public const string H6 = "h6";

        public const string Ul = "ul";

        public const string Ol = "ol";

        public const string Li = "li";

        public const string A = "a";

        public const string Span = "span";

        public const string Br = "br";

        /// <summary>
        /// This is not a tag: HtmlAgilityPack gives text nodes this name, so it matches text rather
        /// than elements.
        /// </summary>
        public const string Text = "#text";

        public const string B = "b";

        public const string I = "i";

        public const string U = "u";

        public const string Strong = "strong";

        public const string Em = "em";
    }
}
