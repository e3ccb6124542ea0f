using System.Collections.Generic;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.SlideMap
{
    /// <summary>
    /// One slide map entry: a slide, slide draw or bank slide by its absolute id, with the links
    /// leaving it and the assets it needs. Links and assets keep the order they were added in.
    /// </summary>
    public sealed class bwSlideMapRef : bwInfiniteLifetimeMarshalByRefObject
    {
        public bwSlideMapRef()
        {
        }

        public bwSlideMapRef(string id, eSlideMapRefType type)
        {
            Id = id;
            Type = type;
        }

        [XmlAttribute("id")]
        [JsonProperty("id")]
        public string Id { get; set; }

        [XmlAttribute("type")]
        [JsonProperty("type")]
        public eSlideMapRefType Type { get; set; }

        [XmlArray("links"), XmlArrayItem("link")]
        [JsonProperty("links")]
        public List<bwSlideMapLink> Links { get; set; } = new List<bwSlideMapLink>();

        [XmlArray("assets"), XmlArrayItem("asset")]
        [JsonProperty("assets")]
        public List<bwAssetBase> Assets { get; set; } = new List<bwAssetBase>();

        public void AddSlideLink(bwSlideMapLink link) => Links.Add(link);

        /// <summary>
        /// An asset that is already listed is not added again.
        /// </summary>
        public void AddSlideAsset(bwAssetBase asset)
        {
            if (asset != null && !Assets.Contains(asset))
            {
                Assets.Add(asset);
            }
        }
    }
}
