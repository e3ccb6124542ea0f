using Zaldaren.Bridgewater.Common;
using Newtonsoft.Json;
using System;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Objects.StageObjects
{
    /// <summary>
    /// Represents a droplist stage object
    /// </summary>
    [Serializable()]
    public sealed class bwObjDroplist : bwStageObject
    {
        /// <summary>
        /// Fixed element name for droplists.
        /// </summary>
        public const string XML_NODE_NAME = "droplist";             // The node name
        /// <summary>
        /// No initialiser, so the accessibility label is null until set or loaded.
        /// </summary>
        private string m_strAccLabel;                               // acclabel attribute
        /// <summary>
        /// Shuffle defaults to true, so options are shuffled unless the file sets shuffle to false.
        /// </summary>
        private bool m_bShuffle = true;                             // shuffle attribute
        /// <summary>
        /// Review width and index both default to -1, which is outside any valid width or option
        /// index and so marks them as not set.
        /// </summary>
        private int m_nReviewWidth = -1;                            // reviewwidth attribute
        private int m_nReviewIndex = -1;                            // reviewindex attribute
        /// <summary>
        /// Default Constructor
        /// </summary>
        public bwObjDroplist() : base()
        {

        }

        /// <summary>
        /// Parameterized Constructor
        /// </summary>
        /// <param name="strId"></param>
        /// <param name="nXPos"></param>
        /// <param name="nYPos"></param>
        /// <param name="nWidth"></param>
        /// <param name="nHeight"></param>
        /// <param name="nDepth"></param>
        /// <param name="bShuffle"></param>
        /// <param name="bResume"></param>
        public bwObjDroplist(string strId, int nXPos, int nYPos, int nWidth, int nHeight, int nDepth,
                bool bShuffle,  bool bResume = false )
                : base(strId, nXPos, nYPos, nWidth, nHeight, nDepth, bResume)
        {
            m_bShuffle = bShuffle;
        }

        /// <summary>
        /// Parameterized Constructor
        /// </summary>
        /// <param name="drawingTheme"></param>
        public bwObjDroplist(Zaldaren.Drawing.Theme.DrawingTheme drawingTheme) : base(drawingTheme)
        {                
        }

        /// <summary>
        /// If droplist shuffles options on each enter frame
        /// </summary>
        [XmlAttribute("shuffle")]
        public bool Shuffle
        {
            get
            {
                return m_bShuffle;
            }
            set
            {
                m_bShuffle = value;
            }
        }

        /// <summary>
        /// The width for the review mode of the droplist 
        /// </summary>
        [XmlAttribute("reviewwidth")]
        [JsonProperty(PropertyName = "reviewwidth")]
        public int ReviewWidth
        {
            get
            {
                return m_nReviewWidth;
            }
            set
            {
                m_nReviewWidth = value;
            }
        }

        /// <summary>
        /// The index for the review mode of the droplist
        /// </summary>
        [XmlAttribute("reviewindex")]
        [JsonProperty(PropertyName = "reviewindex")]
        public int ReviewIndex
        {
            get
            {
                return m_nReviewIndex;
            }
            set
            {
                m_nReviewIndex = value;
            }
        }

        /// <summary>
        /// The ACC Label of the droplist
        /// </summary>
        [XmlAttribute("acclabel")]
        [JsonProperty(PropertyName = "acclabel")]
        public string AccLabel
        {
            get
            {
                return m_strAccLabel;
            }
            set
            {
                m_strAccLabel = value;
            }
        }

        /// <summary>
        /// Updates the margins to the droplist margins.
        /// </summary>
        public override void UpdateMargins()
        {
            m_nMarginTop = bwMargins.DROPLIST_MARGIN_TOP;
            m_nMarginBottom = bwMargins.DROPLIST_MARGIN_BOTTOM;
            m_nMarginLeft = bwMargins.DROPLIST_MARGIN_LEFT;
            m_nMarginRight = bwMargins.DROPLIST_MARGIN_RIGHT;
        }
    }
}
