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

        private bwAssetBase asset;
        private bwAssetBase posterFrameAsset;
        private bwAssetBase transcriptAsset;

        public bool ShouldSerializeAsset()
        {
            return false;
        }

        /// <summary>
        /// The video's asset, or a language reference to it (combined multi-language output).
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public bwAssetBase Asset
        {
            get { return asset ?? (asset = new bwAsset(bwAssetType.Video, null)); }
            set { asset = value; }
        }

        /// <summary>
        /// The video's own asset, for readers that need the asset's full data (url, duration,
        /// captions): Asset itself, or the asset a language reference points at.
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public bwAsset FullAsset => Asset switch
        {
            bwAsset bwAsset => bwAsset,
            bwLanguageAssetReference assetReference => assetReference.Asset,
            _ => null
        };

        /// <summary>
        /// Registers the asset in the asset library when its index differs from AssetId; always
        /// writes the id.
        /// </summary>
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

        /// <summary>
        /// The poster frame shown before the video plays (an image asset, or a language reference
        /// to one); null when the video has none. Only its id is written.
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public bwAssetBase PosterFrameAsset
        {
            get { return posterFrameAsset; }
            set { posterFrameAsset = value; }
        }

        /// <summary>
        /// The poster frame's own asset: a language reference gives the asset it points at.
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public bwAsset FullPosterFrameAsset => PosterFrameAsset switch
        {
            bwAsset bwAsset => bwAsset,
            bwLanguageAssetReference assetReference => assetReference.Asset,
            _ => null
        };

        /// <summary>
        /// The transcript of the video (or a language reference to one); null when it has none.
        /// Only its id is written.
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public bwAssetBase TranscriptAsset
        {
            get { return transcriptAsset; }
            set { transcriptAsset = value; }
        }

        /// <summary>
        /// The poster frame's id in the asset library (registered there when written); not written
        /// when there is no poster frame.
        /// </summary>
        [XmlIgnore]
        [JsonProperty(PropertyName = "posterAssetId", NullValueHandling = NullValueHandling.Ignore)]
        public int? PosterFrameAssetId => RegisterAsset(ref posterFrameAsset);

        /// <summary>
        /// The transcript's id in the asset library (registered there when written); not written
        /// when there is no transcript.
        /// </summary>
        [XmlIgnore]
        [JsonProperty(PropertyName = "transcriptAssetId", NullValueHandling = NullValueHandling.Ignore)]
        public int? TranscriptAssetId => RegisterAsset(ref transcriptAsset);

        private static int? RegisterAsset(ref bwAssetBase asset)
        {
            if (asset == null)
            {
                return null;
            }

            // AssetLib will be null when comparing files.
            var assetLib = bwContent.AssetLib;
            if (assetLib != null)
            {
                asset = assetLib.AddAsset(asset);
            }

            return asset.Index;
        }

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
