using System;
using System.Xml.Serialization;
using System.Windows.Media;
using System.Windows;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Events.Object.Mouse;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Accessibility;
using Zaldaren.Drawing.Theme;


namespace Zaldaren.Bridgewater.Player.Objects.StageObjects
{
    #region Image Object

    /// <summary>
    /// An image object.
    /// </summary>
    public sealed class bwObjImage : bwStageObject
    {
        #region "Constants"

        /// <summary>
        /// Element name used for XML serialization of images.
        /// </summary>
        public const string XML_NODE_NAME = "image";

        #endregion

        #region "Fields"

        /// <summary>
        /// The x position of the maximize image button.
        /// </summary>
        private int m_nBtnXPos;

        /// <summary>
        /// The y position of the maximize image button.
        /// </summary>
        private int m_nBtnYPos;

        /// <summary>
        /// Whether the image can be maximized to full slide area.
        /// </summary>
        private eImageZoomType m_eZoomType = eImageZoomType.none;

        /// <summary>
        /// Contains the data for the image when expanded to full slide area.
        /// </summary>
        private bwObjectData m_oZoomData;

        /// <summary>
        /// Maps to the "zoomslide" attribute and is exposed as ZoomSlideArea. It defaults to false.
        /// </summary>
        private bool m_bZoomSlide;

        /// <summary>
        /// Holds the zoom icon URL.
        /// </summary>
        private string m_strZoomIconUrl = "";

        /// <summary>
        /// The accesibility type for the image.
        /// </summary>
        eAccType m_eAccType;


        /// <summary>
        /// The default action for the image, i.e. left double click in Voiceover
        /// </summary>
        private string m_strDefaultAction;
        #endregion

        #region "Methods - Public - Constructor"

        /// <summary>
        /// Create an Image.
        /// </summary>
        public bwObjImage()
            : base() { }

        /// <summary>
        /// Create an image with default XML values.
        /// </summary>
        /// <param name="drawingTheme">A drawing theme instance.</param>
        public bwObjImage(Zaldaren.Drawing.Theme.DrawingTheme drawingTheme = null)
            : base(drawingTheme)
        {
        }

        /// <summary>
        /// Creates a bwObjImage with the following properties (parameters).
        /// </summary>
        /// <param name="strId">The unique identifier for the object.</param>
        /// <param name="nXPos">The x position of the object.</param>
        /// <param name="nYPos">The y position of the object.</param>
        /// <param name="nWidth">The width of the object.</param>
        /// <param name="nHeight">The height of the object.</param>
        /// <param name="nDepth">The depth of the object.</param>
        /// <param name="nBtnXPos">The x position of the maximize image button.</param>
        /// <param name="nBtnYPos">The y position of the maximize image button.</param>
        /// <param name="eZoomType">Sets the image zoom type.</param>
        /// <param name="bResume">Whether the object resumes with state or the default state.</param>
        public bwObjImage(string strId, int nXPos, int nYPos, int nWidth, int nHeight, int nDepth,
            int nBtnXPos, int nBtnYPos, eImageZoomType eZoomType = eImageZoomType.none, bool bResume = true)
            : base(strId, nXPos, nYPos, nWidth, nHeight, nDepth, bResume)
        {
            // The button position and zoom type are stored as given. No range check is done
            // against the image bounds.
            m_nBtnXPos = nBtnXPos;
            m_nBtnYPos = nBtnYPos;
            m_eZoomType = eZoomType;
        }

        /// <summary>
        /// Zoom opened and zoom closed events are accepted in addition to everything the base
        /// supports. The base is asked first, and the type check runs only if the base declines.
        /// </summary>
        public override bool IsEventSupported(Player.Events.bwEvent evt)
        {
            bool supported = base.IsEventSupported(evt);
            if (!supported)
            {
                Type type = evt.GetType();
                // An exact type match, so subclasses of the zoom events are not accepted here.
                if (type == typeof(Player.Events.Object.bwEvtZoomClosed) || type == typeof(Player.Events.Object.bwEvtZoomOpened))
                {
                    supported = true;
                }
            }
            return supported;
        }
        #endregion

        #region Slidemap
        /// <summary>
        /// Assets of the zoomed version are reported along with the base image assets, so the slide
        /// map includes the enlarged image. There is no zoom data unless zoom is configured.
        /// </summary>
        public override void AddSlideMapAsset(Player.SlideMap.bwSlideMapRef slideRef)
        {
            base.AddSlideMapAsset(slideRef);

            if (this.ZoomData != null)
            {
                this.ZoomData.AddSlideMapAsset(slideRef);
            }
        }
        #endregion

        #region "Properties"

        /// <summary>
        /// Gets or sets the x position of the maximize image button.
        /// </summary>
        [XmlAttribute("btnxpos")]
        [Newtonsoft.Json.JsonProperty(PropertyName = "btnxpos")]
        public int ButtonXPos
        {
            get { return m_nBtnXPos; }
            set { m_nBtnXPos = value; }
        }

        /// <summary>
        /// Gets or sets the y position of the maximize image button.
        /// </summary>
        [XmlAttribute("btnypos")]
        [Newtonsoft.Json.JsonProperty(PropertyName = "btnypos")]
        public int ButtonYPos
        {
            get { return m_nBtnYPos; }
            set { m_nBtnYPos = value; }
        }

        /// <summary>
        /// Defaults to an empty string rather than null when the attribute is missing.
        /// </summary>
        [XmlAttribute("zoomiconurl")]
        [Newtonsoft.Json.JsonProperty(PropertyName = "zoomiconurl")]
        public string ZoomIconUrl
        {
            get { return m_strZoomIconUrl; }
            set { m_strZoomIconUrl = value; }
        }

        /// <summary>
        /// Gets or sets the images zoom type.
        /// </summary>
        [XmlAttribute("zoomtype")]
        [Newtonsoft.Json.JsonProperty(PropertyName = "zoomtype")]
        public eImageZoomType ZoomType
        {
            get { return m_eZoomType; }
            set { m_eZoomType = value; }
        }

        /// <summary>
        /// Gets or sets whether the image zooms to the full slide area.
        /// </summary>
        [XmlAttribute("zoomslide")]
        [Newtonsoft.Json.JsonProperty(PropertyName = "zoomslide")]
        public bool ZoomSlideArea
        {
            get { return m_bZoomSlide; }
            set { m_bZoomSlide = value; }
        }

        /// <summary>
        /// Gets or sets the images zoom data.
        /// </summary>
        [XmlElement("zoomdata")]
        [Newtonsoft.Json.JsonProperty(PropertyName = "zoomdata")]
        public bwObjectData ZoomData
        {
            get { return m_oZoomData; }
            set { m_oZoomData = value; }
        }

        /// <summary>
        /// accType
        /// </summary>
        [XmlAttribute("acctype")]
        public eAccType AccType
        {
            get { return m_eAccType; }
            set { m_eAccType = value; }
        }

        /// <summary>
        /// Gets or sets the default action for the image.
        /// </summary>
        [XmlAttribute("defaultaction")]
        public string DefaultAction
        {
            get { return m_strDefaultAction; }
            set { m_strDefaultAction = value; }
        }

        #endregion
    }

    #endregion
}
