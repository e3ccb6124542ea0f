/*
 * Describes a stage object that embeds another slide, holding which slide it starts on and whether
 * its contents are scaled, on top of the base position, size and depth. Both values travel under
 * the same lower-case names in XML attributes and in JSON.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Objects.StageObjects
{
    /// <summary>
    /// Object for embedding a slide inside another.
    /// </summary>
    public sealed class bwObjSlideFrame : bwStageObject
    {
        public const string XML_NODE_NAME = "slideframe";

        /// <summary>
        /// Defaults to an empty string, as does the constructor parameter, so a frame built without
        /// a starting slide holds "" rather than null.
        /// </summary>
        private string m_strStartingSlide = "";
        private bool m_bScaleContents;

        public bwObjSlideFrame()
        {
        }

        public bwObjSlideFrame(string strId,
            int nXPos,
            int nYPos,
            int nWidth,
            int nHeight,
            int nDepth,
            string strStartingSlide = "",
            bool bResume = false) : base(strId, nXPos, nYPos, nWidth, nHeight, nDepth, bResume)
        {
            m_strStartingSlide = strStartingSlide;
        }

        [XmlAttribute("startingslide")]
        [JsonProperty("startingslide")]
        public string StartingSlide
        {
            get => m_strStartingSlide;
            set => m_strStartingSlide = value;
        }

        [XmlAttribute("scalecontents")]
        [JsonProperty("scalecontents")]
        public bool ScaleContents
        {
            get => m_bScaleContents;
            set => m_bScaleContents = value;
        }
    }
}
