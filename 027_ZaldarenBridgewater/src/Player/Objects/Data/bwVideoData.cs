using System.Xml.Serialization;
using Newtonsoft.Json;
using Zaldaren.Bridgewater.Player.Accessibility;
using Zaldaren.Bridgewater.Player.SlideMap;

namespace Zaldaren.Bridgewater.Player.Objects.Data
{
    /// <summary>
    /// Data record for a video; its asset goes into the asset library and only the asset id is
    /// written.
    /// </summary>
    public sealed class bwVideoData : bwInfiniteLifetimeMarshalByRefObject, bwIAccessibilityData
    {
        public const string XML_NODE_NAME = "videodata";

        private bwAsset asset;

        public bool ShouldSerializeAsset()
        {
            return false;
        }

        [XmlIgnore]
        [JsonIgnore]
        public bwAsset Asset
        {
            get { return asset ?? (asset = new bwAsset(bwAssetType.Video, null)); }
            set { asset = value; }
        }

        /// <summary>
        /// Registers the asset in the asset library when its index differs from AssetId; always
        /// writes the id.
        /// </summary>
        /// <summary>
        /// The video's own asset, for readers that need the asset's full data (url, duration,
        /// captions): the same object as Asset.
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public bwAsset FullAsset => Asset;

        public bool ShouldSerializeAssetId()
        {
            if (asset != null && AssetId != asset.Index)
            {
                var assetLib = bwContent.AssetLib;

                // AssetLib will be null when comparing files.
                if (assetLib != null)
                {
                    asset = assetLib.AddAsset(Asset);
                    AssetId = asset.Index;
                }
            }

            return true;
        }

        [XmlAttribute("assetId")]
        [JsonProperty(PropertyName = "assetId")]
        public int AssetId { get; set; }

        [XmlAttribute("progindex")]
        [JsonProperty(PropertyName = "progindex", NullValueHandling = NullValueHandling.Ignore)]
        public string ProgIndex { get; set; }

        [XmlAttribute("alttext")]
        [JsonIgnore]
        public string AltText { get; set; }

        [XmlIgnore]
        [JsonProperty(PropertyName = "altText")]
        public string JsonAltText => JsonUtils.EncodeVarText(AltText);

        public void AddSlideMapAsset(bwSlideMapRef slideRef)
        {
            if (ShouldSerializeAssetId())
            {
                slideRef.AddSlideAsset(Asset);
            }
        }
    }
}
