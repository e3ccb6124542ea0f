using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player
{
    /// <summary>
    /// How the player offers to resume: the prompt slide and the window it opens in, whether the
    /// resume state is kept in a cookie only, and whether resuming and restarting are allowed.
    /// </summary>
    public sealed class bwResumeInfo : bwInfiniteLifetimeMarshalByRefObject
    {
        public const string XML_NODE_NAME = "resume";

        [XmlAttribute("id")]
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [XmlAttribute("slideid")]
        [JsonProperty(PropertyName = "slideid")]
        public string SlideId { get; set; }

        [XmlAttribute("window")]
        [JsonProperty(PropertyName = "window")]
        public string TargetWindow { get; set; }

        [XmlAttribute("cookieonly")]
        [JsonProperty(PropertyName = "cookieonly")]
        public bool CookieOnly { get; set; }

        [XmlAttribute("allowresume")]
        [JsonProperty(PropertyName = "allowresume")]
        public bool AllowResume { get; set; }

        [XmlAttribute("allowrestart")]
        [JsonProperty(PropertyName = "allowrestart")]
        public bool AllowRestart { get; set; }
    }
}
