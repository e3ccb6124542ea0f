using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Player.Accessibility;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Events.Object;
using Zaldaren.Drawing.Theme;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Objects.StageObjects
{
    /// <summary>
    /// Object for embedding an external video into your stage.
    /// Controls how the video is played; auto play, auto rewind, looping and controls.
    /// </summary>
    public sealed class bwObjVideo : bwStageObject, bwIAccType, bwIAccessibility, bwIDefaultAction
    {
        /// <summary>
        /// Element name used for this object in the slide XML.
        /// </summary>
        public const string XML_NODE_NAME = "video";

        /// <summary>
        /// Public static and writable, so a change here affects every video object in the process.
        /// </summary>
        public static int PLAYBAR_HEIGHT = 31;

        // Fields 
        private bool m_bAutoPlay = true;
        /// <summary>
        /// The parameterless constructor leaves this true, but the full constructor defaults
        /// bShowControls to false, so the two ways of creating a video start with different control
        /// visibility.
        /// </summary>
        private bool m_bShowControls = true;
        private bool m_bAutoRewind;
        private bool m_bLoop;
        private bool m_bUseDefaultControls;
        private bool m_bPlayWithAnimation;
        /// <summary>
        /// Zero is the default for both mask sizes; whether zero means no cropping is not decided
        /// here.
        /// </summary>
        private int m_nMaskWidth;
        private int m_nMaskHeight;
        private bool m_bCaptureAnimation;
        /// <summary>
        /// Not initialised, so it holds the enum's zero value until set.
        /// </summary>
        private eAccType m_strAccType;
        private string m_strDefaultAction = "";

        public bwObjVideo()
        {
        }

        public bwObjVideo(DrawingTheme drawingTheme) : base(drawingTheme)
        {
        }

        public bwObjVideo(string strId,
            int nXPos,
            int nYPos,
            int nWidth,
            int nHeight,
            int nDepth,
            bool bResume = false,
            bool bAutoPlay = true,
            bool bShowControls = false,
            bool bAutoRewind = false,
            bool bLoop = false,
            bool bUseDefaultControls = false,
            bool bPlayWithAnimation = false) : base(strId, nXPos, nYPos, nWidth, nHeight, nDepth, bResume)
        {
            m_bAutoPlay = bAutoPlay;
            m_bShowControls = bShowControls;
            m_bAutoRewind = bAutoRewind;
            m_bLoop = bLoop;
            m_bUseDefaultControls = bUseDefaultControls;
            m_bPlayWithAnimation = bPlayWithAnimation;
        }

        /// <summary>
        /// Videos accept every event the base type accepts, plus media-complete; the exact type is
        /// compared, so subclasses of that event are not accepted.
        /// </summary>
        public override bool IsEventSupported(bwEvent evt)
        {
            bool bSupported = base.IsEventSupported(evt);

            if (!bSupported)
            {
                bSupported = evt.GetType() == typeof(bwEvtMediaComplete);
            }

            return bSupported;
        }

        /// <summary>
        /// Should we capture the movie in an animation?
        /// </summary>
        [XmlAttribute("captureanimation")]
        [JsonProperty(PropertyName = "captureanimation")]
        public bool CaptureAnimation
        {
            get => m_bCaptureAnimation;
            set => m_bCaptureAnimation = value;
        }

        /// <summary>
        /// Use this width rather than that of the video (we crop it out)
        /// </summary>
        [XmlAttribute("maskwidth")]
        [JsonProperty(PropertyName = "maskwidth")]
        public int MaskWidth
        {
            get => m_nMaskWidth;
            set => m_nMaskWidth = value;
        }

        /// <summary>
        /// Use this height rather than that of the video (we crop it out)
        /// </summary>
        [XmlAttribute("maskheight")]
        [JsonProperty(PropertyName = "maskheight")]
        public int MaskHeight
        {
            get => m_nMaskHeight;
            set => m_nMaskHeight = value;
        }

        /// <summary>
        /// True/False
        /// Should we capture the html5 video in an animation?
        /// </summary>
        [XmlAttribute("playwithanimation")]
        [JsonProperty(PropertyName = "playwithanimation")]
        public bool PlayWithAnimation
        {
            get => m_bPlayWithAnimation;
            set => m_bPlayWithAnimation = value;
        }

        /// <summary>
        /// Should the video play automatically after load.
        /// </summary>
        [XmlAttribute("autoplay")]
        [JsonProperty(PropertyName = "autoplay")]
        public bool AutoPlay
        {
            get => m_bAutoPlay;
            set => m_bAutoPlay = value;
        }

        /// <summary>
        /// Should the video show player controls.
        /// </summary>
        [XmlAttribute("showcontrols")]
        [JsonProperty(PropertyName = "showcontrols")]
        public bool ShowControls
        {
            get => m_bShowControls;
            set => m_bShowControls = value;
        }

        /// <summary>
        /// Should the video rewind to the start following playback.
        /// </summary>
        [XmlAttribute("autorewind")]
        [JsonProperty(PropertyName = "autorewind")]
        public bool AutoRewind
        {
            get => m_bAutoRewind;
            set => m_bAutoRewind = value;
        }

        /// <summary>
        /// Should the video reset to the start of the video and play again.
        /// </summary>
        [XmlAttribute("loop")]
        public bool Loop
        {
            get => m_bLoop;
            set => m_bLoop = value;
        }

        /// <summary>
        /// True/False
        /// Should GLOBAL video player controls (if present) control this object, rather than the controls
        /// being contained within the object.
        /// </summary>
        [XmlAttribute("usedefaultcontrols")]
        [JsonProperty(PropertyName = "usedefaultcontrols")]
        public bool UseDefaultControls
        {
            get => m_bUseDefaultControls;
            set => m_bUseDefaultControls = value;
        }

        [XmlAttribute("acctype")]
        public eAccType AccType
        {
            get => m_strAccType;
            set => m_strAccType = value;
        }

        [XmlAttribute("defaultaction")]
        public string DefaultAction
        {
            get => m_strDefaultAction;
            set => m_strDefaultAction = value;
        }

        /// <summary>
        /// Sent in JSON only, never in XML; null when not set.
        /// </summary>
        [XmlIgnore]
        [JsonProperty(PropertyName = "controlColors")]
        public IEnumerable<KeyValuePair<string, string>> ControlColors { get; set; }
    }
}
