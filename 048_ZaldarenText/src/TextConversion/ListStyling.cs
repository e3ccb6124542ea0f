/*
 * Attribute names carrying a list bullet's font and its bullet character.
 */
namespace Zaldaren.Text.TextConversion
{
    public static class ListStyling
    {
        public const string BulletFontAttribute = "data-sl-bullet-font";
        public const string BulletCharAttribute = "data-sl-bullet-char";
    }
}
