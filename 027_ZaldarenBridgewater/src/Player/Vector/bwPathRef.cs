using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Vector
{
    /// <summary>
    /// Points at one path of a path library: the library's id and the path's index in it.
    /// </summary>
    public sealed class bwPathRef : bwInfiniteLifetimeMarshalByRefObject
    {
        [XmlAttribute("pathlib")]
        [JsonProperty("pathlib")]
        public string PathLibId { get; set; }

        [XmlAttribute("pathindex")]
        [JsonProperty("pathindex")]
        public int Index { get; set; }
    }
}
