/*
 * Wraps plain HTML5 var text that has no JSON object behind it, so OriginalObject is null and the
 * text is not marked rich. The language string value and the encoded form are each built on first
 * access and then kept once they are non-null.
 */
using Zaldaren.Bridgewater.Player.Objects.VarText.LanguageStrings;
using Newtonsoft.Json.Linq;

namespace Zaldaren.Bridgewater.Player.Objects.VarText
{
    internal sealed class Html5VarTextData : IVarTextData
    {
        public Html5VarTextData(string html5VarText)
        {
            Html5VarText = html5VarText;
        }

        private ILanguageStringValue asLanguageStringValue;

        private object deserializedData;

        public string Html5VarText { get; }

        public JObject OriginalObject => null;

        public bool IsRichHtml5VarText => false;

        public ILanguageStringValue AsLanguageStringValue =>
            asLanguageStringValue
            ?? (asLanguageStringValue = LanguageStringValueHelper.FromNonJsonHtml5ValueString(Html5VarText));

        public object DeserializedData => deserializedData ?? (deserializedData = JsonUtils.EncodeVarText(Html5VarText));
    }
}
