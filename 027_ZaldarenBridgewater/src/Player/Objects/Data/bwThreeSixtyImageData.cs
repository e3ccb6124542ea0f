using System.Xml.Serialization;
using Newtonsoft.Json;
using Zaldaren.Bridgewater.Player.SlideMap;

namespace Zaldaren.Bridgewater.Player.Objects.Data
{
    /// <summary>
    /// Data record for a 360° image; its panorama asset goes into the asset library and only the
    /// asset id is written.
    /// </summary>
    public sealed class bwThreeSixtyImageData : bwInfiniteLifetimeMarshalByRefObject
    {
        private bwAsset asset;

        [XmlIgnore]
        [JsonIgnore]
        public bwAsset Asset
        {
            get { return asset ?? (asset = new bwAsset(bwAssetType.Image, null)); }
            set { asset = value; }
        }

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

        public void AddSlideMapAsset(bwSlideMapRef slideRef)
        {
            if (ShouldSerializeAssetId())
            {
                slideRef.AddSlideAsset(Asset);
            }
        }
    }
}
