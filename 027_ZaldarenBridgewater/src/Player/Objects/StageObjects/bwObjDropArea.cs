using Newtonsoft.Json;
using System;
using Zaldaren.Bridgewater.Common;
using System.Xml.Serialization;
using Zaldaren.Drawing.Theme;

namespace Zaldaren.Bridgewater.Player.Objects.StageObjects
{
    /// <summary>
    /// Represents a drop area stage object
    /// </summary>
    [Serializable()]
    public sealed class bwObjDropArea : bwStageObject, Zaldaren.Bridgewater.Player.Objects.StageObjects.bwIHaveReviewColors
    {
        /// <summary>
        /// Fixed element name for drop areas used by the loader.
        /// </summary>
        public const string XML_NODE_NAME = "droparea";     // The node name
        /// <summary>
        /// No initialiser; a default-constructed drop area keeps the enum default until Style is
        /// set.
        /// </summary>
        private eDragDropStyle m_eDragDropStyle;              // style attribute
        private int m_nReviewData = 0;                      // reviewdata attribute

        /// <summary>
        /// Default Constructor
        /// </summary>
        public bwObjDropArea() : base()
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
        public bwObjDropArea(string strId, int nXPos, int nYPos, int nWidth, int nHeight, int nDepth, eDragDropStyle eStyle, bool bResume = false) 
            : base(strId, nXPos, nYPos, nWidth, nHeight, nDepth, bResume)
        {
            m_eDragDropStyle = eStyle;
        }              

        /// <summary>
        /// Parameterized Constructor
        /// </summary>
        /// <param name="drawingTheme"></param>
        public bwObjDropArea(Zaldaren.Drawing.Theme.DrawingTheme drawingTheme) : base(drawingTheme)
        {                
        }     

        /// <summary>
        /// Drop area style. 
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
        /// data for evaluating against drag items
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
                m_nMarginTop = bwMargins.WORD_DROP_MARGIN_TOP;
                m_nMarginBottom = bwMargins.WORD_DROP_MARGIN_BOTTOM;

                // Half the height minus 6, floored at the word minimum; for example height 30
                // gives 9, used only if not below that floor.
                m_nMarginLeft = m_nHeight / 2 - 6;
                if (m_nMarginLeft < bwMargins.WORD_DROP_MARGIN_LEFT)
                    m_nMarginLeft = bwMargins.WORD_DROP_MARGIN_LEFT;
                // Right margin mirrors the left so the word sits centred.
                m_nMarginRight = m_nMarginLeft;
            }
            else if (m_eDragDropStyle == eDragDropStyle.matching)
            {
                m_nMarginTop = bwMargins.MATCH_DROP_MARGIN_TOP;
                m_nMarginBottom = bwMargins.MATCH_DROP_MARGIN_BOTTOM;
                m_nMarginLeft = bwMargins.MATCH_DROP_MARGIN_LEFT;
                m_nMarginRight = bwMargins.MATCH_DROP_MARGIN_RIGHT;
            }
        }
    }
}
