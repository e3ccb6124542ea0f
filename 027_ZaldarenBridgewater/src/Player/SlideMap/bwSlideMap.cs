using System.Collections.Generic;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.SlideMap
{
    /// <summary>
    /// The map of the published slides: one entry per slide, slide draw and bank slide, in the
    /// order the scenes add them.
    /// </summary>
    public sealed class bwSlideMap : bwInfiniteLifetimeMarshalByRefObject
    {
        public const string XML_NODE_NAME = "slidemap";

        [XmlArray("refs"), XmlArrayItem("ref")]
        [JsonProperty("refs")]
        public List<bwSlideMapRef> Refs { get; set; } = new List<bwSlideMapRef>();

        public void AddSlideMapRef(bwSlideMapRef slideMapRef) => Refs.Add(slideMapRef);
    }
}
