/*
 * A language string read as HTML5 text, as a plain value, or as an untyped JSON value.
 */
using Zaldaren.Bridgewater.Player.Objects.StageObjects;

namespace Zaldaren.Bridgewater.Player.Objects.VarText.LanguageStrings
{
    public interface ILanguageStringValue
    {
        string Html5Value { get; }
        string Value { get; }
        object JsonValue { get; }
    }
}
