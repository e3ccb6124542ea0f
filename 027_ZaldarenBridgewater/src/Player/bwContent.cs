using System.Collections.Generic;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Zaldaren.Bridgewater.Player.Mobile;
using Zaldaren.Bridgewater.Player.Objects;

namespace Zaldaren.Bridgewater.Player
{
    /// <summary>
    /// The published presentation: its scenes of slides, variables and events, and the asset and
    /// mask libraries its objects register in while it is written. The content made last is the
    /// current one, whose libraries the objects reach through the static members.
    /// </summary>
    [XmlRoot(XML_NODE_NAME)]
    public sealed class bwContent : bwObject
    {
        public const string XML_NODE_NAME = "content";

        private static bwContent current;

        private List<bwScene> m_lScenes;

        public bwContent()
        {
            current = this;
        }

        /// <summary>
        /// The content being published; null before any.
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public static bwContent Content => current;

        /// <summary>
        /// The asset library of the current content; null when there is none (e.g. comparing files).
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public static bwAssetLib AssetLib => current?.Assets;

        [XmlIgnore]
        [JsonIgnore]
        public static bwMaskLib MaskLib => current?.Masks;

        /// <summary>
        /// When set, objects write repeated data (masks) once into the libraries and refer to it.
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public static bool SerializeContentWithPathReferences { get; set; }

        [XmlElement(bwAssetLib.XML_NODE_NAME)]
        [JsonProperty(PropertyName = bwAssetLib.XML_NODE_NAME)]
        public bwAssetLib Assets { get; set; } = new bwAssetLib();

        [XmlElement("masklib")]
        [JsonProperty(PropertyName = "masklib")]
        public bwMaskLib Masks { get; set; } = new bwMaskLib();

        [XmlElement(bwScene.XML_NODE_NAME)]
        [JsonProperty(PropertyName = "scenes")]
        public List<bwScene> Scenes
        {
            get { return m_lScenes; }
            set { m_lScenes = value; }
        }

        /// <summary>
        /// The slides kept outside the scenes (question banks); null when there are none.
        /// </summary>
        [XmlElement(bwSlideBank.XML_NODE_NAME)]
        [JsonProperty(PropertyName = bwSlideBank.XML_NODE_NAME)]
        public bwSlideBank SlideBank { get; set; }

        public void AddScene(bwScene scene)
        {
            if (m_lScenes == null)
            {
                m_lScenes = new List<bwScene>();
            }

            scene.ObjectParent = this;
            m_lScenes.Add(scene);
        }
    }
}
