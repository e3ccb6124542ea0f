/*
 * A read-only view of variable text: HTML5 text and a rich flag, the source JObject, a
 * language-string form and an untyped deserialized object.
 */
using Zaldaren.Translation;
using Zaldaren.Bridgewater.Player.Objects.VarText.LanguageStrings;
using Newtonsoft.Json.Linq;

namespace Zaldaren.Bridgewater.Player.Objects.VarText
{
    public interface IVarTextData
    {
        string Html5VarText { get; }
        JObject OriginalObject { get;}

        bool IsRichHtml5VarText { get; }

        ILanguageStringValue AsLanguageStringValue { get; }

        object DeserializedData { get; }
    }
}
