using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.SlideMap
{
    /// <summary>
    /// A link from a slide map entry to a slide, slide draw or action, by its absolute id; the
    /// action id names the action that follows the link, when there is one.
    /// </summary>
    public sealed class bwSlideMapLink : bwInfiniteLifetimeMarshalByRefObject
    {
        public bwSlideMapLink()
        {
        }

        public bwSlideMapLink(string id, eSlideMapLinkType type, string actionId)
        {
            Id = id;
            Type = type;
            ActionId = actionId;
        }

        [XmlAttribute("id")]
        [JsonProperty("id")]
        public string Id { get; set; }

        [XmlAttribute("type")]
        [JsonProperty("type")]
        public eSlideMapLinkType Type { get; set; }

        [XmlAttribute("actionid")]
        [JsonProperty("actionid", NullValueHandling = NullValueHandling.Ignore)]
        public string ActionId { get; set; }
    }
}
