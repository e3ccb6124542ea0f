/*
 * Class attribute that gives a command its node type and flags. Because of OptIn, serializing the
 * attribute writes only NodeType, as its name. UniqueElement and AlwaysSerialize are read, not
 * written.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace Zaldaren.Bridgewater.Serialization.Json
{
    [AttributeUsage(AttributeTargets.Class)]
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    internal sealed class JsonNodeTypeAttribute : Attribute
    {
        [JsonProperty]
        [JsonConverter(typeof(StringEnumConverter))]
        public NodeType NodeType { get; set; }

        public bool UniqueElement { get; set; }

        public bool AlwaysSerialize { get; set; }
    }
}
