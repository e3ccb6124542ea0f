/*
 * Lowercase HTML attribute names shared as compile-time string constants.
 */
namespace Zaldaren.Text.Html {
    public static class HtmlAttributeNames {
        public const string Class = "class";

        public const string Style = "style";

        public const string Type = "type";
    }
}
