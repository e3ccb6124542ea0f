/*
 * Attribute names carrying the foreground and background colour of text.
 */
namespace Zaldaren.Text.TextConversion
{
    public static class TextColors
    {
        public const string ForegroundColorAttribute = "data-sl-foreground-color";
        public const string BackgroundColorAttribute = "data-sl-background-color";
    }
}
