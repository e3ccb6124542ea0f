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

        public bwThreeSixtyImageData()
        {
        }

        /// <summary>
        /// The colours are HTML colour strings; the latitude and longitude are where the view
        /// starts, in degrees.
        /// </summary>
        public bwThreeSixtyImageData(bwAsset asset, double initialLatitude, double initialLongitude, bool pulseMarkers,
            bool pulseHotspots, string markerColor, string hotspotColor, bool hotspotReveal)
        {
            this.asset = asset;
            InitialLatitude = initialLatitude;
            InitialLongitude = initialLongitude;
            PulseMarkers = pulseMarkers;
            PulseHotspots = pulseHotspots;
            MarkerColor = markerColor;
            HotspotColor = hotspotColor;
            HotspotReveal = hotspotReveal;
        }

        [XmlIgnore]
        [JsonProperty(PropertyName = "initialLatitude")]
        public double InitialLatitude { get; set; }

        [XmlIgnore]
        [JsonProperty(PropertyName = "initialLongitude")]
        public double InitialLongitude { get; set; }

        [XmlIgnore]
        [JsonProperty(PropertyName = "pulseMarkers")]
        public bool PulseMarkers { get; set; }

        [XmlIgnore]
        [JsonProperty(PropertyName = "pulseHotspots")]
        public bool PulseHotspots { get; set; }

        [XmlIgnore]
        [JsonProperty(PropertyName = "markerColor")]
        public string MarkerColor { get; set; }

        [XmlIgnore]
        [JsonProperty(PropertyName = "hotspotColor")]
        public string HotspotColor { get; set; }

        [XmlIgnore]
        [JsonProperty(PropertyName = "hotspotReveal")]
        public bool HotspotReveal { get; set; }

        /// <summary>
        /// The player's accent colour (an HTML colour string); set for previews only.
        /// </summary>
        [XmlIgnore]
        [JsonProperty(PropertyName = "playerAccentColor", NullValueHandling = NullValueHandling.Ignore)]
        public string PlayerAccentColor { get; set; }

        [XmlIgnore]
        [JsonProperty(PropertyName = "variableBinding", NullValueHandling = NullValueHandling.Ignore)]
        public bwThreeSixtyImageVariableBinding VariableBinding { get; set; }

        [XmlIgnore]
        [JsonProperty(PropertyName = "navigation", NullValueHandling = NullValueHandling.Ignore)]
        public bwThreeSixtyImageNavigation Navigation { get; set; }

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
