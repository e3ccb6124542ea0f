/*
 * Converts a typed string value into the object written to JSON. Serialize turns numbers and
 * booleans into CLR values and returns other types unchanged. SerializeForJson also adds a marker
 * to property and variable references that do not end in .Value.
 */
using Zaldaren.Bridgewater.Player.Objects.VarText;
using Zaldaren.Bridgewater.Player.Objects.VarText.LanguageStrings;
using Newtonsoft.Json.Linq;
using System;
using System.Globalization;

namespace Zaldaren.Bridgewater.Player.Objects
{
    internal class eValueTypeJsonSerializer
    {
        private const string ValueSuffix = ".Value";

        public static object Serialize(eValueType valueType, string value)
        {
            switch (valueType)
            {
                case eValueType.num:
                {
                    // An int parse is tried first, then an invariant-culture double parse with
                    // NumberStyles.Any. So 7 gives int 7, 2.5 gives double 2.5, and text that
                    // parses as neither is returned as the string.
                    if (int.TryParse(value, out int result1))
                    {
                        return result1;
                    }
                    return double.TryParse(
                        value,
                        NumberStyles.Any,
                        CultureInfo.InvariantCulture,
                        out double result2)
                            ? result2
                            : (object) value;
                }
                case eValueType.boolean:
                    return value.ToLower() == "true";
                default:
                    return value;
            }
        }

        public static object SerializeForJson(eValueType valueType, string value)
        {
            object obj = Serialize(valueType, value);

            if (obj is string s1 && !s1.EndsWith(ValueSuffix, StringComparison.Ordinal))
            {
                if (valueType == eValueType.property || valueType == eValueType.var)
                {
                    return FormatPropVarString(s1, valueType);
                }
            }

            return obj;
        }

        /// <summary>
        /// The marker goes right after the last dot, or in front when there is no dot. A property
        /// stage.box.x becomes stage.box.$x, and a variable count becomes #count.
        /// </summary>
        private static string FormatPropVarString(string propVarString, eValueType valueType)
        {
            var separatorIndex = propVarString.LastIndexOf(".", StringComparison.Ordinal);
            var valueKeyChar = valueType == eValueType.property ? "$" : "#";

            return separatorIndex <= -1
                ? valueKeyChar + propVarString
                : propVarString.Substring(0, separatorIndex + 1) + valueKeyChar + propVarString.Substring(separatorIndex + 1);
        }
    }
}
