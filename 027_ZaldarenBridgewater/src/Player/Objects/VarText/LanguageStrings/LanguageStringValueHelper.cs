/*
 * Factory methods for language string values that have no JSON object behind them. Empty and
 * FromNull are shared instances. FromValueString leaves the HTML5 part empty, and
 * FromNonJsonHtml5ValueString with one argument leaves the value empty.
 */
using Zaldaren.Bridgewater.Player.Objects.VarText.LanguageStrings;

namespace Zaldaren.Bridgewater.Player.Objects.VarText.LanguageStrings
{
    public static class LanguageStringValueHelper
    {
        public static readonly ILanguageStringValue Empty = FromNonJsonHtml5ValueString(string.Empty, string.Empty);

        public static readonly ILanguageStringValue FromNull = FromNonJsonHtml5ValueString(null, null);

        public static ILanguageStringValue FromValueString(string value) => FromNonJsonHtml5ValueString(string.Empty, value);

        public static ILanguageStringValue FromNonJsonHtml5ValueString(string html5Value) => FromNonJsonHtml5ValueString(html5Value, string.Empty);

        public static ILanguageStringValue FromNonJsonHtml5ValueString(string html5Value, string value)
        {
            return new NonJsonLanguageStringValue(html5Value, value);
        }
    }
}
