using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Vector
{
    /// <summary>
    /// One path of a drawing path object, written as its "path" element; the kinds of path derive
    /// from it.
    /// </summary>
    public class bwPath : bwInfiniteLifetimeMarshalByRefObject
    {
        /// <summary>
        /// The path's place in its drawing path's list, which path references name.
        /// </summary>
        [XmlAttribute("index")]
        [JsonProperty("index")]
        public int Index { get; set; }
    }
}
