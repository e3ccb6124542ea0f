using Zaldaren.Bridgewater.Common;
using System;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Objects.StageObjects
{
    /// <summary>
    /// Represents a checkbox stage object
    /// </summary>
    [Serializable()]
    public sealed class bwObjCheckbox : bwStageObject
    {
        public const string XML_NODE_NAME = "checkbox";     // The Node Name

        /// <summary>
        /// Checkbox offsets default to 0 and its alignment to left, so the left margin widens if
        /// the file gives no align attribute.
        /// </summary>
        private int m_nBtnXPos = 0;                             // btnxpos attribute
        private int m_nBtnYPos = 0;                             // btnypos attribute
        private eObjectAlign m_eBtnAlign = eObjectAlign.left;   // align attribute

        /// <summary>
        /// Default Constructor
        /// </summary>
        public bwObjCheckbox() : base()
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
        /// <param name="eBtnAlign"></param>
        /// <param name="nBtnXPos"></param>
        /// <param name="nBtnYPos"></param>
        /// <param name="bResume"></param>
        public bwObjCheckbox(string strId, int nXPos, int nYPos, int nWidth, int nHeight, int nDepth,
                eObjectAlign eBtnAlign, int nBtnXPos, int nBtnYPos, bool bResume = true)
                : base(strId, nXPos, nYPos, nWidth, nHeight, nDepth, bResume)
        {
            m_eBtnAlign = eBtnAlign;
            m_nBtnXPos = nBtnXPos;
            m_nBtnYPos = nBtnYPos;
        }

        /// <summary>
        /// The Alignment of the checkbox
        /// </summary>
        [XmlAttribute("align")]
        public eObjectAlign ButtonAlign
        {
            get
            {
                return m_eBtnAlign;
            }
            set
            {
                m_eBtnAlign = value;
                // Margins are recomputed on every alignment change, so the space reserved for the
                // box follows the side it sits on.
                UpdateMargins();
            }
        }

        /// <summary>
        /// The X position of the checkbox
        /// </summary>
        [XmlAttribute("btnxpos")]
        public int ButtonXPos
        {
            get
            {
                return m_nBtnXPos;
            }
            set
            {
                m_nBtnXPos = value;
            }
        }

        /// <summary>
        /// The Y Position of the checkbox
        /// </summary>
        [XmlAttribute("btnypos")]
        public int ButtonYPos
        {
            get
            {
                return m_nBtnYPos;
            }
            set
            {
                m_nBtnYPos = value;
            }
        }

        /// <summary>
        /// Updates the margins based on the alignment of the checkbox
        /// </summary>
        public override void UpdateMargins()
        {
            m_nMarginTop = bwMargins.CHECKBOX_MARGIN_TOP;
            m_nMarginBottom = bwMargins.CHECKBOX_MARGIN_BOTTOM;
            m_nMarginLeft = bwMargins.CHECKBOX_MARGIN_LEFT;
            m_nMarginRight = bwMargins.CHECKBOX_MARGIN_RIGHT;

            if (m_eBtnAlign == eObjectAlign.left)
                m_nMarginLeft = bwMargins.CHECKBOX_WIDTH + bwMargins.CHECKBOX_ALIGN_ADJUST;
            else if (m_eBtnAlign == eObjectAlign.right)
                m_nMarginRight = bwMargins.CHECKBOX_WIDTH + bwMargins.CHECKBOX_ALIGN_ADJUST;
        }
    }
}
