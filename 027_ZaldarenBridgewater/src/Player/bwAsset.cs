using System.Xml.Serialization;
using Newtonsoft.Json;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Data;

namespace Zaldaren.Bridgewater.Player
{
    /// <summary>
    /// An asset of the published presentation (image, video, audio, Flash or script) with the urls
    /// of its published copies. The asset library keeps one of each: two assets of the same type
    /// and urls are equal.
    /// </summary>
    public sealed class bwAsset : bwAssetBase
    {
        /// <summary>
        /// Required for the xml serializer.
        /// </summary>
        public bwAsset()
        {
        }

        public bwAsset(bwAssetType assetType, string referenceId = null)
        {
            Type = assetType;
            ReferenceId = referenceId;
        }

        [XmlAttribute("type")]
        [JsonProperty(PropertyName = "type")]
        public bwAssetType Type { get; set; }

        [XmlAttribute("refId")]
        [JsonProperty(PropertyName = "refId", NullValueHandling = NullValueHandling.Ignore)]
        public string ReferenceId { get; set; }

        [XmlAttribute("imageType")]
        [JsonProperty(PropertyName = "imageType")]
        public eImageDataType ImageType { get; set; }

        [XmlAttribute("url")]
        [JsonProperty(PropertyName = "url")]
        public string Url { get; set; }

        /// <summary>
        /// The url of the copy the Flash player loads; the same as Url.
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public string FlashUrl
        {
            get { return Url; }
            set { Url = value; }
        }

        [XmlAttribute("mobileUrl")]
        [JsonProperty(PropertyName = "mobileUrl")]
        public string MobileUrl { get; set; }

        /// <summary>The run-length mask of the image's opaque pixels (HTML5 hit testing).</summary>
        [XmlAttribute("mask")]
        [JsonProperty(PropertyName = "mask", NullValueHandling = NullValueHandling.Ignore)]
        public string Mask { get; set; }

        /// <summary>The size in bytes of the published file.</summary>
        [XmlAttribute("fileSize")]
        [JsonProperty(PropertyName = "fileSize")]
        public long FileSize { get; set; }

        [XmlAttribute("html5Url")]
        [JsonProperty(PropertyName = "html5Url")]
        public string Html5Url { get; set; }

        [XmlAttribute("width")]
        [JsonProperty(PropertyName = "width")]
        public int Width { get; set; }

        [XmlAttribute("height")]
        [JsonProperty(PropertyName = "height")]
        public int Height { get; set; }

        [XmlAttribute("localUrl")]
        [JsonIgnore]
        public string LocalUrl { get; set; }

        [XmlAttribute("lowResUrl")]
        [JsonProperty(PropertyName = "lowResUrl", NullValueHandling = NullValueHandling.Ignore)]
        public string LowResUrl { get; set; }

        [XmlAttribute("duration")]
        [JsonProperty(PropertyName = "duration")]
        public int Duration { get; set; }

        [XmlAttribute("frameRate")]
        [JsonProperty(PropertyName = "frameRate")]
        public int FrameRate { get; set; }

        [XmlAttribute("videoType")]
        [JsonProperty(PropertyName = "videoType")]
        public eVideoType VideoType { get; set; }

        [XmlAttribute("mobiledx")]
        [JsonProperty(PropertyName = "mobiledx")]
        public int MobileXOffset { get; set; }

        [XmlAttribute("mobiledy")]
        [JsonProperty(PropertyName = "mobiledy")]
        public int MobileYOffset { get; set; }

        /// <summary>
        /// How the player loads a script asset (jssvg for an SVG drawn by script); Unknown for the others.
        /// </summary>
        [XmlAttribute("jsType")]
        [JsonProperty(PropertyName = "jsType")]
        public eJsType JsType { get; set; }

        /// <summary>
        /// The id the script asset's data is found under.
        /// </summary>
        [XmlAttribute("dataId")]
        [JsonProperty(PropertyName = "dataId", NullValueHandling = NullValueHandling.Ignore)]
        public string DataId { get; set; }

        /// <summary>
        /// True when the asset has these three urls.
        /// </summary>
        [XmlAttribute("ccHtml5Url")]
        [JsonProperty(PropertyName = "ccHtml5Url", NullValueHandling = NullValueHandling.Ignore)]
        public string CaptionsHtml5Url { get; set; }

        [XmlAttribute("ccUrl")]
        [JsonProperty(PropertyName = "ccUrl", NullValueHandling = NullValueHandling.Ignore)]
        public string CaptionsFlashUrl { get; set; }

        [XmlAttribute("ccAmpUrl")]
        [JsonProperty(PropertyName = "ccAmpUrl", NullValueHandling = NullValueHandling.Ignore)]
        public string CaptionsAmpUrl { get; set; }

        /// <summary>
        /// The captions file as the author gave it; read by the video (MP4) publish, not written
        /// into the player's data.
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public string OriginalCaptionsFile { get; set; }

        public bool Matches(string url, string mobileUrl, string html5Url)
        {
            return Url == url && MobileUrl == mobileUrl && Html5Url == html5Url;
        }

        public override bool Equals(object obj)
        {
            return obj is bwAsset other
                && other.Type == Type
                && other.ImageType == ImageType
                && other.ReferenceId == ReferenceId
                && other.Matches(Url, MobileUrl, Html5Url);
        }

        public override int GetHashCode()
        {
            return ((int)Type * 397) ^ (Url?.GetHashCode() ?? 0) ^ (Html5Url?.GetHashCode() ?? 0);
        }
    }
}
