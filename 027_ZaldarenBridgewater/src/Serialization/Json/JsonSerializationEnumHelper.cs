/*
 * Maps an enum value to the string in its EnumMemberAttribute. Results are cached in a static
 * dictionary per enum type and per boxed value. A miss finds the member name with Enum.GetName,
 * reads that field's attribute, stores it and returns it. Later calls for the same value skip
 * reflection.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;

namespace Zaldaren.Bridgewater.Serialization.Json
{
    internal static class JsonSerializationEnumHelper
    {
        private static readonly Dictionary<Type, Dictionary<object, string>> SerializedFieldNameCache = new Dictionary<Type, Dictionary<object, string>>();

        public static string GetSerializedStringForEnumValue<T>(T value) where T : struct
        {
            var enumType = typeof(T);

            // On a cache hit for the type but not the value, control falls through to the
            // reflection lookup and keeps the existing inner dictionary.
            if (SerializedFieldNameCache.TryGetValue(enumType, out var fieldNames) == true &&
                fieldNames != null)
            {
                if (fieldNames.TryGetValue(value, out var serializedValue) == true)
                {
                    return serializedValue;
                }
            }
            else
            {
                // Adds the inner dictionary on the first call for this enum type, so the store
                // below has a place to go.
                SerializedFieldNameCache[enumType] = new Dictionary<object, string>();
            }

            var serializedFieldName = (Attribute.GetCustomAttribute(enumType.GetField(Enum.GetName(enumType, value)), typeof(EnumMemberAttribute)) as EnumMemberAttribute);
            SerializedFieldNameCache[enumType][value] = serializedFieldName.Value;

            return serializedFieldName.Value;
        }
    }
}
