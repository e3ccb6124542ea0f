/*
 * Describes a sequence-control stage object as serializable data. On top of the base object's
 * position, size and depth, it adds a right-to-left flag and two review colour strings. Each value
 * is read and written through an XML attribute, and the two review colours also carry explicit
 * JSON names.
 */
using Newtonsoft.Json;
using System.Xml;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Objects.StageObjects
{
    /// <summary>
    /// Control object for stepping through a sequence of items.
    /// </summary>
    public sealed class bwObjSequenceControl : bwStageObject, bwIHaveReviewColors
    {
        public const string XML_NODE_NAME = "sequencectrl";

        private bool m_bRTL;

        public bwObjSequenceControl()
        {
        }

        public bwObjSequenceControl(string strId,
            int nXPos,
            int nYPos,
            int nWidth,
            int nHeight,
            int nDepth,
            bool bResume = false) : base(strId, nXPos, nYPos, nWidth, nHeight, nDepth, bResume)
        {
        }

        /// <summary>
        /// If true then it sequences RTL instead of LTR.
        /// </summary>
        [XmlAttribute("rtl")]
        public bool RTL
        {
            get => m_bRTL;
            set => m_bRTL = value;
        }

        /// <summary>
        /// These two auto-properties satisfy bwIHaveReviewColors. They hold plain strings with no
        /// format check and stay null unless something sets them.
        /// </summary>
        [XmlAttribute("reviewCorrectColor")]
        [JsonProperty(PropertyName = "reviewCorrectColor")]
        public string ReviewCorrectColor { get; set; }

        [XmlAttribute("reviewIncorrectColor")]
        [JsonProperty(PropertyName = "reviewIncorrectColor")]
        public string ReviewIncorrectColor { get; set; }
    }
}
