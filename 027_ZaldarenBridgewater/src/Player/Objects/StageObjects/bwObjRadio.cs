using System;
using System.Xml.Serialization;

using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Events.Object.Mouse;
using Zaldaren.Bridgewater.Common;
using Zaldaren.Drawing.Theme;

namespace Zaldaren.Bridgewater.Player.Objects.StageObjects
{
    #region "Enums"

    /// <summary>
    /// Chooses between rendering as a radio button or as a checkbox. radio is the default value, 0.
    /// </summary>
    public enum eRadioStyle
    {
        radio,
        checkbox
    }

    #endregion

    #region Radio Object

    /// <summary>
    /// A radio object.
    /// </summary>
    public sealed class bwObjRadio : bwStageObject
    {
        #region "Constants"

        /// <summary>
        /// Element name used for XML serialization of radio and checkbox objects.
        /// </summary>
        public const string XML_NODE_NAME = "radio";

        #endregion

        #region "Fields"

        /// <summary>
        /// Specifies the group of radio buttons this radio button belongs to.
        /// </summary>
        private string m_strRadioGroup = "";

        /// <summary>
        /// Specifies which side of the object the radio button component is created on.
        /// </summary>
        private eObjectAlign m_eBtnAlign = eObjectAlign.left;

        /// <summary>
        /// Specifies the left/right positions for the radio button component.
        /// </summary>
        private int m_nBtnXPos;

        /// <summary>
        /// Specifies the up/down positions for the radio button component.
        /// </summary>
        private int m_nBtnYPos;

        /// <summary>
        /// Specifies checkbox or radio button style.
        /// </summary>
        private eRadioStyle m_eStyle;

        #endregion

        #region "Methods - Public"

        /// <summary>
        /// Create a Radio.
        /// </summary>
        public bwObjRadio() { }
        /// <summary>
        /// Fields are assigned directly, so this constructor does not call UpdateMargins through
        /// the ButtonAlign setter.
        /// </summary>
        public bwObjRadio(string strId, int nXPos, int nYPos, int nWidth, int nHeight, int nDepth, string strRadioGroup,
            eObjectAlign eBtnAlign, int nBtnXPos, int nBtnYPos, eRadioStyle eStyle, bool bResume = true)
            : base(strId, nXPos, nYPos, nWidth, nHeight, nDepth, bResume)
        {
            m_strRadioGroup = strRadioGroup;
            m_eBtnAlign = eBtnAlign;
            m_nBtnXPos = nBtnXPos;
            m_nBtnYPos = nBtnYPos;
            m_eStyle = eStyle;
        }

        /// <summary>
        /// Updates the objects X, Y, Width, Height margins.
        /// </summary>
        public override void UpdateMargins()
        {

            // Starts from the fixed radio margins. Only the side that holds the button is
            // overridden below.
            this.m_nMarginTop = bwMargins.RADIO_MARGIN_TOP;
            this.m_nMarginBottom = bwMargins.RADIO_MARGIN_BOTTOM;
            this.m_nMarginLeft = bwMargins.RADIO_MARGIN_LEFT;
            this.m_nMarginRight = bwMargins.RADIO_MARGIN_RIGHT;

            // The side holding the button reserves the button width plus an adjustment. Any
            // alignment other than left or right keeps the default margins on both sides.
            if (this.m_eBtnAlign == eObjectAlign.left)
            {
                this.m_nMarginLeft = bwMargins.RADIO_WIDTH + bwMargins.RADIO_ALIGN_ADJUST;
            }
            else if (this.m_eBtnAlign == eObjectAlign.right)
            {
                this.m_nMarginRight = bwMargins.RADIO_WIDTH + bwMargins.RADIO_ALIGN_ADJUST;
            }
        }
        #endregion

        #region "Properties"

        /// <summary>
        /// Gets or sets the Radio group ID.
        /// Radio Buttons having the same ID will be grouped together.
        /// </summary>
        [XmlAttribute("radiogroupid")]
        public string RadioGroupId
        {
            get { return m_strRadioGroup; }
            set { m_strRadioGroup = value; }
        }

        /// <summary>
        /// Gets or sets the alignment of the radio button component.
        /// </summary>
        [XmlAttribute("align")]
        public eObjectAlign ButtonAlign
        {
            get { return m_eBtnAlign; }
            set
            {
                m_eBtnAlign = value;
                // Margins are recomputed whenever the alignment changes, including when it is set
                // during deserialization. This keeps the reserved button space on the right side.
                UpdateMargins();
            }
        }

        /// <summary>
        /// Gets or sets the X position of the radio button component.
        /// </summary>
        [XmlAttribute("btnxpos")]
        public int ButtonXPos
        {
            get { return m_nBtnXPos; }
            set { m_nBtnXPos = value; }
        }

        /// <summary>
        /// Gets or sets the Y position of the radio button component.
        /// </summary>
        [XmlAttribute("btnypos")]
        public int ButtonYPos
        {
            get { return m_nBtnYPos; }
            set { m_nBtnYPos = value; }
        }

        /// <summary>
        /// Gets or sets the Radio button or checkbox style.
        /// </summary>
        [XmlAttribute("style")]
        public eRadioStyle Style
        {
            get { return m_eStyle; }
            set { m_eStyle = value; }
        }

        #endregion
    }
    #endregion
}
