using System.Globalization;
using System.Reflection;
using System.Threading;

namespace Zaldaren.Bridgewater.Serialization.Json
{
    /// <summary>
    /// Ids for the SVG nodes that the player's JSON describes ("path-12", "linearGradient-3") and the
    /// url(#id) references by which one node points at another.
    /// </summary>
    internal static class JsonSerializationIdHelper
    {
        private static long lastId;

        /// <summary>
        /// The next number of a counter shared by all threads; never the same twice in a run.
        /// </summary>
        internal static long GenerateId()
        {
            return Interlocked.Increment(ref lastId);
        }

        /// <summary>
        /// The node type's serialized name and a new number, e.g. "path-12".
        /// </summary>
        internal static string GenerateIdFromNodeType(NodeType nodeType)
        {
            return JsonSerializationEnumHelper.GetSerializedStringForEnumValue(nodeType) + "-" + GenerateId().ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// As <see cref="GenerateIdFromNodeType"/>, for the node type named by the object's
        /// <see cref="JsonNodeTypeAttribute"/> (<see cref="NodeType.None"/> without one).
        /// </summary>
        internal static string GenerateIdFromObjectNodeType(object value)
        {
            var attribute = value.GetType().GetCustomAttribute<JsonNodeTypeAttribute>();
            return GenerateIdFromNodeType(attribute?.NodeType ?? NodeType.None);
        }

        /// <summary>
        /// The reference by which an attribute such as fill, filter or mask points at a node.
        /// </summary>
        internal static string CreateUrlFromId(string id)
        {
            return "url(#" + id + ")";
        }
    }
}
