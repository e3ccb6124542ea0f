/*
 * Holds an HTML5 string and a plain value string. Its JSON form exists only when the HTML5 part is
 * null or empty, and then the plain value goes through JsonUtils.EncodeVarText. Otherwise reading
 * JsonValue throws InvalidOperationException with the HTML5 text in its Data.
 */
using System;

namespace Zaldaren.Bridgewater.Player.Objects.VarText.LanguageStrings
{
    internal sealed class NonJsonLanguageStringValue : ILanguageStringValue
    {
        internal NonJsonLanguageStringValue(string html5Value, string value)
        {
            Html5Value = html5Value;
            Value = value;
        }

        /// <inheritdoc />
        public string Html5Value { get; }

        /// <inheritdoc />
        public string Value { get; }

        /// <inheritdoc />
        public object JsonValue
        {
            get
            {
                if (string.IsNullOrEmpty(Html5Value))
                {
                    return JsonUtils.EncodeVarText(Value);
                }
                throw new InvalidOperationException("Attempting to parse what is probably not a valid json string.") { Data = { ["Html5Value"] = Html5Value } };
            }
        }
    }
}
