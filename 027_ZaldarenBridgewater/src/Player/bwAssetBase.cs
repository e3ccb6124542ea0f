using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player
{
    /// <summary>
    /// An asset base class
    /// </summary>
    public abstract class bwAssetBase : bwInfiniteLifetimeMarshalByRefObject
    {
        // This value gets set with the asset lib.
        [XmlAttribute("id")]
        [JsonProperty(PropertyName = "id")]
        public int Index { get; set; } = -1;
    }
}
