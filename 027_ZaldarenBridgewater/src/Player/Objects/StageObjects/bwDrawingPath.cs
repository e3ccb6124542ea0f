using Zaldaren.Bridgewater.Player.Vector;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Objects.StageObjects {

    /// <summary>
    /// Represents a stage object used to draw paths.
    /// </summary>
    [Serializable()]
    public sealed class bwDrawingPath : bwStageObject
    {
        public const string XML_NODE_NAME = "drawingpath";      // Node name
        private int m_nColor;                                         // rgb attribute
        /// <summary>
        /// Thickness defaults to 1 so a path loaded without a thickness attribute still draws a
        /// visible line.
        /// </summary>
        private int m_nThickness = 1;                               // thickness attribute

        /// <summary>
        /// Left null until the first AddPath, so Paths returns null for an object with no paths.
        /// </summary>
        private List<bwPath> m_lPaths;                              // <path> list

        /// <summary>
        /// Default Constructor
        /// </summary>
        public bwDrawingPath() : base() {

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
        /// <param name="strColor"></param>
        /// <param name="nThickness"></param>
        /// <param name="bResume"></param>
        public bwDrawingPath(string strId, int nXPos, int nYPos, int nWidth, int nHeight, int nDepth,
            string strColor, int nThickness, bool bResume = false) : base(strId, nXPos, nYPos, nWidth, nHeight,
                nDepth, bResume) {
            m_nThickness = nThickness;
            Rgb = strColor;
        }

        /// <summary>
        /// Adds a path to the paths collection.
        /// </summary>
        /// <param name="path">Any class inheriting from bwPath</param>
        public void AddPath(bwPath path) {
            if(m_lPaths == null) {
                m_lPaths = new List<bwPath>();
            }
            // Index is the path's position in the list at the time it is added, so the first path
            // gets 0, the next 1 and so on.
            path.Index = m_lPaths.Count;
            m_lPaths.Add(path);
        }

        /// <summary>
        /// The Thickness of the Path
        /// </summary>
        [XmlAttribute("thickness")]
        public int Thickness {
            get { return m_nThickness; }
            set { m_nThickness = value; }
        }

        /// <summary>
        /// The Fill Color of the Path
        /// </summary>
        [XmlAttribute("rgb")]
        public string Rgb {
            // Written as "0x" plus six upper-case hex digits; for example 255 becomes "0x0000FF".
            get { return "0x" + m_nColor.ToString("X6"); }
            // Drops the first two characters without checking them, so the value must be in "0x"
            // form like "0x00FF00"; null or shorter text throws, and invalid hex throws
            // FormatException.
            set { m_nColor = int.Parse(value.Substring(2), System.Globalization.NumberStyles.HexNumber); }
        }

        /// <summary>
        /// A path object
        /// </summary>
        [XmlElement(typeof(bwPath), ElementName = "path")]
        public List<bwPath> Paths {
            get { return m_lPaths; }
            set { m_lPaths = value; }
        }
    }
}
