/*
 * Wraps rich var text held as a JSON object. The HTML5 text is the original object serialized with
 * NumericValueConverter. DeserializedData is a deep copy that the caller's encoder changes, so
 * encoding leaves the original object as it was. Both are computed through Lazy on first use, and
 * the nested language string value reads them back through this instance.
 */
using Zaldaren.Bridgewater.Player.Objects.VarText.LanguageStrings;
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace Zaldaren.Bridgewater.Player.Objects.VarText
{
    internal sealed class JObjectVarTextData : IVarTextData
    {
        private readonly JObject originalData;
        private readonly Lazy<string> serializedData;
        private readonly Lazy<JObject> encodedData;

        internal JObjectVarTextData(JObject originalData, Action<JObject> encoder)
        {
            this.originalData = originalData;
            serializedData = new Lazy<string>(()=> JsonConvert.SerializeObject(this.originalData,
                                                        new NumericValueConverter()));
            encodedData = new Lazy<JObject>(() =>
            {
                // Cloning first keeps the encoder's in-place changes away from originalData, which
                // Html5VarText and OriginalObject still expose unchanged.
                JObject copy = originalData.DeepClone() as JObject;

                encoder(copy);

                return copy;
            });
        }

        /// <inheritdoc />
        public string Html5VarText => serializedData.Value;

        public JObject OriginalObject => originalData;

        public bool IsRichHtml5VarText => true;

        private ILanguageStringValue asLanguageStringValue;
        public ILanguageStringValue AsLanguageStringValue => asLanguageStringValue ?? (asLanguageStringValue = new JObjectLanguageStringValue(this));

        public object DeserializedData =>  encodedData.Value;

        /// <inheritdoc />
        private sealed class JObjectLanguageStringValue : ILanguageStringValue
        {
            /// <summary>
            /// Value is always empty here, while Html5Value and JsonValue forward to the outer
            /// object's lazy results.
            /// </summary>
            private readonly JObjectVarTextData varTextData;

            public JObjectLanguageStringValue(JObjectVarTextData varTextData)
            {
                this.varTextData = varTextData;
            }

            /// <inheritdoc />
            public string Html5Value => varTextData.Html5VarText;

            /// <inheritdoc />
            public string Value => string.Empty;

            /// <inheritdoc />
            public object JsonValue => varTextData.DeserializedData;
        }
    }
}
