using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Mobile;
using Zaldaren.Drawing.Theme;
using Newtonsoft.Json;
using System.Xml.Serialization;

using Zaldaren.Bridgewater.Frame;
namespace Zaldaren.Bridgewater.Player.Objects.StageObjects
{
    /// <summary>
    /// Stage object that embeds web content from a url; it also supports client events.
    /// </summary>
    public sealed class bwWebObject : bwStageObject
    {
        #region Constructors

        public const string XML_NODE_NAME = "webobject";
        #region Declarations
        private string m_strUrl = "";
        private string m_strHtml5Url = "";
        private eLoadType m_eLoadType;
        private bwAsset thumbAsset;

        private eWebObjectType m_eObjectType;

        #endregion // Declarations

        /// <summary>
        /// Default constructor.
        /// </summary>
        public bwWebObject()
            : base()
        {
        }
        public bwWebObject(DrawingTheme drawingTheme)
            : base(drawingTheme)
        {
        }
        /// <summary>
        /// WebObject Constructor.
        /// </summary>
        /// <param name="strId">Id of the webobject.</param>
        /// <param name="nXPos">X position of the webobject.</param>
        /// <param name="nYPos">Y position of the webobject.</param>
        /// <param name="nWidth">Width of the webobject.</param>
        /// <param name="nHeight">Height of the webobject.</param>
        /// <param name="strUrl">Url of the webobject.</param>
        /// <param name="bResume">Indicator to process resume data.</param>
        public bwWebObject(string strId, int nXPos, int nYPos, int nWidth, int nHeight, int nDepth, string strUrl, eLoadType eLoadType, bool bResume = false)
            : base(strId, nXPos, nYPos, nWidth, nHeight, nDepth, bResume)
        {
            m_strUrl = strUrl;
            m_eLoadType = eLoadType;
        }

        #endregion // Constructors

        #region Methods

        /// <summary>
        /// Return a boolean indicating if the event is supported on the object.
        /// </summary>
        /// <param name="evt">Event to be checked</param>
        /// <returns>Boolean indicating if event is supported.</returns>
        public override bool IsEventSupported(bwEvent evt)
        {
            if (evt.GetType() == typeof(bwEvtClientEvent))
                return true;

            return base.IsEventSupported(evt);
        }


        #endregion // Methods

        #region Properties
        [XmlAttribute("shouldScale")]
        public bool ShouldScale { get; set; }

        /// <summary>
        /// Url of the webobject.
        /// </summary>
        [XmlAttribute("url")]
        public string Url
        {
            get
            {
                return m_strUrl;
            }
            set
            {
                m_strUrl = value;
            }
        }

        /// <summary>
        /// Url of the html5 version of the webobject.
        /// </summary>
        [XmlAttribute("html5Url"), XmlIgnore]
        public string Html5Url
        {
            get
            {
                return m_strHtml5Url;
            }
            set
            {
                m_strHtml5Url = value;
            }
        }

        [XmlIgnore, JsonIgnore]
        public bwAsset ThumbAsset
        {
            // Reading the property creates an empty image asset on first access, so it is never
            // null when read.
            get { return thumbAsset ?? (thumbAsset = new bwAsset(bwAssetType.Image, null)); }
            set { thumbAsset = value; }
        }

        /// <summary>
        /// Registers the thumbnail in the shared asset library the first time, or whenever its
        /// index differs from the stored id, and copies the index into ThumbAssetId; it always
        /// returns true, so the id is always written.
        /// </summary>
        public bool ShouldSerializeThumbAssetId()
        {
            if (thumbAsset != null && ThumbAssetId != thumbAsset.Index)
            {
                bwAssetLib assetLib = bwContent.AssetLib;

                if (assetLib != null)
                {
                    // The library may return a different instance; that instance is kept so the
                    // stored id and asset stay together.
                    thumbAsset = assetLib.AddAsset(ThumbAsset);
                    ThumbAssetId = thumbAsset.Index;
                }
            }
            return true;
        }

        [XmlAttribute("thumbAssetId")]
        public int ThumbAssetId { get; set; }

        /// <summary>
        /// Indicator to load the webobject.  False indicates that the data should be loaded
        /// into memory when the slide is loaded (upfront).  True means the data will be loaded
        /// on the first show.
        /// </summary>
        [XmlAttribute("loadtype"),
         JsonProperty(PropertyName = "loadtype")]
        public eLoadType LoadType
        {
            get
            {
                return m_eLoadType;
            }
            set
            {
                m_eLoadType = value;
            }
        }

        #region Accessibility
        
        /// <summary>
        /// Type of web object.
        /// </summary>
        [XmlAttribute("objtype"),
         JsonProperty(PropertyName = "objtype")]
        public eWebObjectType ObjectType
        {
            get
            {
                return m_eObjectType;
            }
            set
            {
                m_eObjectType = value;
            }
        }

        /// <summary>
        /// Alternate text for a web image.
        /// </summary>
        [XmlAttribute("altText"),
         JsonProperty(PropertyName = "altText")]
        public string AltText { get; set; }

        #endregion // Accessibility

        #endregion // Properties

    }
}
