using System;
using System.Xml.Serialization;
using System.Windows;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Actions.Timeline;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Drawing.Theme;

namespace Zaldaren.Bridgewater.Player.Objects.StageObjects
{
    #region Image Hotspot Object

    /// <summary>
    /// An image hotspot object.
    /// </summary>
    public sealed class bwObjImageHotspot : bwStageObject
    {
        #region "Constants"

        /// <summary>
        /// Element name used for XML serialization of image hotspots.
        /// </summary>
        public const string XML_NODE_NAME = "imagehotspot";

        #endregion

        #region "Fields"

        /// <summary>
        /// Whether the object is selected by right click.
        /// </summary>
        private bool m_bRightClickSelect;

        /// <summary>
        /// The marker is shown by default. Only an explicit false attribute hides it.
        /// </summary>
        private bool m_bShowMarker = true;
        #endregion

        #region "Methods - Public"

        /// <summary>
        /// Create a ImageHotspot.
        /// </summary>
        public bwObjImageHotspot() { }

        /// <summary>
        /// Creates a bwObjImageHotspot.
        /// </summary>
        /// <param name="strId">The unique identifier for the object.</param>
        /// <param name="nXPos">The x position of the object.</param>
        /// <param name="nYPos">The y position of the object.</param>
        /// <param name="nWidth">The width of the object.</param>
        /// <param name="nHeight">The height of the object.</param>
        /// <param name="nDepth">The depth of the object.</param>
        /// <param name="bResume">Whether the object resumes with state or the default state.</param>
        public bwObjImageHotspot(string strId, int nXPos, int nYPos, int nWidth, int nHeight, int nDepth, bool bResume = false)
            : base(strId, nXPos, nYPos, nWidth, nHeight, nDepth, bResume)
        {
        }
        #endregion

        #region "Properties"

        /// <summary>
        /// Gets or sets whether or not the object shows its marker.
        /// </summary>
        [XmlAttribute("showmarker")]
        public bool ShowMarker
        {
            get { return m_bShowMarker; }
            set { m_bShowMarker = value; }
        }

        /// <summary>
        /// Gets or sets whether or not the object sets its state to selected when right clicked. False = tab key selection instead.
        /// </summary>
        [XmlAttribute("rightclick")]
        public bool RightClickSelect
        {
            get { return m_bRightClickSelect; }
            set { m_bRightClickSelect = value; }
        }
        #endregion
    }
    #endregion
}
