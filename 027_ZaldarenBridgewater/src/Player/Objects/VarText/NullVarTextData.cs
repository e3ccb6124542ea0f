/*
 * Var text with no content: the text, object and decoded members return null, the rich flag is
 * false, and the language value is the shared FromNull instance.
 */
using Zaldaren.Bridgewater.Player.Objects.VarText.LanguageStrings;
using Newtonsoft.Json.Linq;

namespace Zaldaren.Bridgewater.Player.Objects.VarText
{
    internal sealed class NullVarTextData : IVarTextData
    {
        public string Html5VarText => null;

        public JObject OriginalObject => null;

        public bool IsRichHtml5VarText => false;

        public ILanguageStringValue AsLanguageStringValue => LanguageStringValueHelper.FromNull;

        public object DeserializedData => null;
    }
}
