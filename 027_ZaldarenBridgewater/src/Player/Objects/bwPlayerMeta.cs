/*
 * Holds one flag, written as the hasMultiLanguageSource attribute of the meta element and as a
 * JSON property.
 */
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Objects
{
    public sealed class bwPlayerMeta : bwInfiniteLifetimeMarshalByRefObject
    {
        public const string XML_NODE_NAME = "meta";

        public bwPlayerMeta()
        {
        }

        [XmlAttribute("hasMultiLanguageSource")]
        [JsonProperty()]
        public bool HasMultiLanguageSource { get; set; }
    }
}
