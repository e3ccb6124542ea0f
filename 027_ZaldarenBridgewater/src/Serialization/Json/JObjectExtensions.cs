/*
 * Adds className and nodeType properties to a JObject. Their values are the EnumMember strings
 * looked up by JsonSerializationEnumHelper. JObject.Add throws when the object already has a
 * property with that name.
 */
using Newtonsoft.Json.Linq;

namespace Zaldaren.Bridgewater.Serialization.Json
{
    internal static class JObjectExtensions
    {
        public static void AddClassName(this JObject jsonObject, JsonCommandClassName className)
        {
            jsonObject.Add(new JProperty("className", JsonSerializationEnumHelper.GetSerializedStringForEnumValue(className)));
        }

        public static void AddNodeType(this JObject jsonObject, NodeType nodeType)
        {
            jsonObject.Add(new JProperty("nodeType", JsonSerializationEnumHelper.GetSerializedStringForEnumValue(nodeType)));
        }
    }
}
