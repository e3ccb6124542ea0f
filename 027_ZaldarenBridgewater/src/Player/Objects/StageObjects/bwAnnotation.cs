/*
 * Describes an annotation placed on the stage. It extends the base stage object's id, position,
 * size, depth and resume flag with a style, arrow style, animation type, loop count, border width
 * and box radius. Every setting is a plain property mapped to an XML attribute, so the serializer
 * reads and writes them on the element named by XML_NODE_NAME. Two color attribute names are kept
 * as constants beside it.
 */
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Objects.StageObjects
{
    public sealed class bwAnnotation : bwStageObject
    {
        public const string XML_NODE_NAME = "annotation";
        public const string FILL_COLOR = "fillcolor";
        public const string BORDER_COLOR = "bordercolor";

        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to create the object before it
        /// fills in the attributes.
        /// </summary>
        public bwAnnotation() { }

        /// <summary>
        /// Position, size, depth and resume go to the base constructor. The optional counts default
        /// to 0, and so do the fields when the parameterless constructor is used instead.
        /// </summary>
        public bwAnnotation(
            string strId,
            int nXPos,
            int nYPos,
            int nWidth,
            int nHeight,
            int nDepth,
            eAnnotationStyle eStyle,
            eAnnotationArrowStyle eArrowStyle,
            eAnnotationAnimationType eAnimationType,
            bool bResume = false,
            int nLoopCount = 0,
            int nBorderWidth = 0,
            int nBoxRadius = 0)
            : base(strId, nXPos, nYPos, nWidth, nHeight, nDepth, bResume)
        {
            m_eAnnotationStyle = eStyle;
            m_eAnnotationAnimationType = eAnimationType;
            m_eAnnotationArrowStyle = eArrowStyle;

            m_nLoopCount = nLoopCount;
            m_nBorderWidth = nBorderWidth;
            m_nBoxRadius = nBoxRadius;
        }


        /// <summary>
        /// The three enum settings map to the attributes style, arrowstyle and animationtype.
        /// </summary>
        [XmlAttribute("style")]
        public eAnnotationStyle AnnotationStyle
        {
            get { return m_eAnnotationStyle; }
            set { m_eAnnotationStyle = value; }
        }

        [XmlAttribute("arrowstyle")]
        public eAnnotationArrowStyle AnnotationArrowStyle
        {
            get { return m_eAnnotationArrowStyle; }
            set { m_eAnnotationArrowStyle = value; }
        }

        [XmlAttribute("animationtype")]
        public eAnnotationAnimationType AnnotationAnimationType
        {
            get { return m_eAnnotationAnimationType; }
            set { m_eAnnotationAnimationType = value; }
        }

        /// <summary>
        /// The integer settings map to loopcount, borderwidth and boxradius. No range is checked,
        /// so negative values are stored and written as given.
        /// </summary>
        [XmlAttribute("loopcount")]
        public int LoopCount
        {
            get { return m_nLoopCount; }
            set { m_nLoopCount = value; }
        }

        [XmlAttribute("borderwidth")]
        public int BorderWidth
        {
            get { return m_nBorderWidth; }
            set { m_nBorderWidth = value; }
        }

        [XmlAttribute("boxradius")]
        public int BoxRadius
        {
            get { return m_nBoxRadius; }
            set { m_nBoxRadius = value; }
        }

        eAnnotationStyle m_eAnnotationStyle;
        eAnnotationArrowStyle m_eAnnotationArrowStyle;
        eAnnotationAnimationType m_eAnnotationAnimationType;
        int m_nLoopCount;
        int m_nBorderWidth;
        int m_nBoxRadius;
    }
}
