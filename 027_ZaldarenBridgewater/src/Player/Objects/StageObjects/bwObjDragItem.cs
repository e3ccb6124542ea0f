using Zaldaren.Drawing.Theme;
using Newtonsoft.Json;
using System;
using Zaldaren.Bridgewater.Common;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Objects.StageObjects
{
    /// <summary>
    /// Represents a drag item stage object
    /// </summary>
    [Serializable()]    
    public sealed class bwObjDragItem : bwStageObject, Zaldaren.Bridgewater.Player.Objects.StageObjects.bwIHaveReviewColors
    {
        public const string XML_NODE_NAME = "dragitem";     // The node name

        /// <summary>
        /// No initialiser, so a default-constructed item has the enum's default style until Style
        /// or the constructor sets it.
        /// </summary>
        private eDragDropStyle m_eDragDropStyle;              // style attribute
        private string m_strConnectData = "";               // connectdata attribute
        private int m_nReviewData = 0;                      // reviewdata attribute

        /// <summary>
        /// Default Constructor
        /// </summary>
        public bwObjDragItem() : base()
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
        /// <param name="eStyle"></param>
        /// <param name="bResume"></param>
        public bwObjDragItem(string strId, int nXPos, int nYPos, int nWidth, int nHeight, int nDepth, eDragDropStyle eStyle, bool bResume = false ) 
            : base(strId, nXPos, nYPos, nWidth, nHeight, nDepth, bResume)
        {
            m_eDragDropStyle = eStyle;
        }

        /// <summary>
        /// Parameterized Constructor
        /// </summary>
        /// <param name="drawingTheme"></param>
        public bwObjDragItem(Zaldaren.Drawing.Theme.DrawingTheme drawingTheme) : base(drawingTheme)
        {                
        }

        /// <summary>
        /// The style of the drag item
        /// </summary>
        [XmlAttribute("style")]
        public eDragDropStyle Style
        {
            get
            {
                return m_eDragDropStyle;
            }
            set
            {
                m_eDragDropStyle = value;
            }
        }

        /// <summary>
        /// Connect data can be used for evaluating drop areas
        /// </summary>
        [XmlAttribute("connectdata")]
        [JsonProperty(PropertyName = "connectdata")]
        public string ConnectData
        {
            get
            {
                return m_strConnectData;
            }
            set
            {
                m_strConnectData = value;
            }
        }

        /// <summary>
        /// Data for evaluating in review mode
        /// </summary>
        [XmlAttribute("reviewdata")]
        [JsonProperty(PropertyName = "reviewdata")]
        public int ReviewData
        {
            get
            {
                return m_nReviewData;
            }
            set
            {
                m_nReviewData = value;
            }
        }

        /// <summary>
        /// The color of the Background when in Correct Review mode.
        /// </summary>
        [XmlAttribute("reviewCorrectColor")]
        [JsonProperty(PropertyName = "reviewCorrectColor")]
        public string ReviewCorrectColor { get; set; }

        /// <summary>
        /// The color of the Background when in Incorrect Review mode.
        /// </summary>
        [XmlAttribute("reviewIncorrectColor")]
        [JsonProperty(PropertyName = "reviewIncorrectColor")]
        public string ReviewIncorrectColor { get; set; }

        /// <summary>
        /// Updates the margins based on the style
        /// </summary>
        public override void UpdateMargins()
        {
            if (m_eDragDropStyle == eDragDropStyle.word)
            {
                m_nMarginTop = bwMargins.WORD_DRAG_MARGIN_TOP;
                m_nMarginBottom = bwMargins.WORD_DRAG_MARGIN_BOTTOM;

                // The side margin scales with height; for example height 40 gives 40/2-6 = 14,
                // used unless below the word minimum.
                m_nMarginLeft = m_nHeight / 2 - 6;
                // Short items would get a small or negative margin, so the word minimum acts as a
                // floor.
                if (m_nMarginLeft < bwMargins.WORD_DRAG_MARGIN_LEFT)
                    m_nMarginLeft = bwMargins.WORD_DRAG_MARGIN_LEFT;
                // Word items use equal left and right margins.
                m_nMarginRight = m_nMarginLeft;
            }
            else if (m_eDragDropStyle == eDragDropStyle.matching)
            {
                m_nMarginTop = bwMargins.MATCH_DRAG_MARGIN_TOP;
                m_nMarginBottom = bwMargins.MATCH_DRAG_MARGIN_BOTTOM;
                m_nMarginLeft = bwMargins.MATCH_DRAG_MARGIN_LEFT;
                m_nMarginRight = bwMargins.MATCH_DRAG_MARGIN_RIGHT;
            }
        }
    }
}
