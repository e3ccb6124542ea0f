using System;
using System.Collections.Generic;

namespace Zaldaren.Bridgewater.Player.Objects.Media.SpanningVideo
{
    /// <summary>
    /// Slide Span Category
    /// </summary>
    public sealed class bwSlideSpan
    {
        #region Constructors

        /// <summary>
        /// XML Node name of the class.
        /// </summary>
        public const string XML_NODE_NAME = "slidespan";

        /// <summary>
        /// ID of the Slide for the span category.
        /// </summary>
        private string m_strSlideId = "";

        /// <summary>
        /// Duration of the Slide.
        /// </summary>
        private uint m_nDuration;

        /// <summary>
        /// List of Slide Span Segments.
        /// </summary>
        private List<bwSpanSegment> m_lSpanSegments;

        /// <summary>
        /// Default constructor to Slide Span.
        /// </summary>
        public bwSlideSpan()
            : base()
        {
            // The list is created up front so AddSegment never needs a null check; a deserialized
            // or assigned list may still replace it.
            m_lSpanSegments = new List<bwSpanSegment>();
        }

        public bwSlideSpan(string strSlideId, uint nDuration)
            : this()
        {
            m_strSlideId = strSlideId;
            m_nDuration = nDuration;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Add slide span segment to the slide span category.
        /// </summary>
        /// <param name="nStartTime">Start time of slide span category.</param>
        /// <param name="nDuration">Duration of slide span category.</param>
        /// <param name="strVideoId">Video id of slide span category.</param>
        public void AddSegment(uint nStartTime, uint nDuration, string strVideoId, uint nVideoTime)
        {
            AddSegment(new bwSpanSegment(nStartTime, nDuration, strVideoId, nVideoTime));
        }

        /// <summary>
        /// Add slide span segment to the slide span category.
        /// </summary>
        /// <param name="oSegment">Segment to add to the slide span category.</param>
        public void AddSegment(bwSpanSegment oSegment)
        {
            // Segments are kept in the order they are added, with no sort or overlap check.
            m_lSpanSegments.Add(oSegment);
        }

        #endregion Methods

        #region Properties

        /// <summary>
        /// Slide ID of the slide span category.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("slideref")]
        public string SlideId
        {
            get
            {
                return m_strSlideId;
            }
            set
            {
                m_strSlideId = value;
            }
        }

        /// <summary>
        /// Duration of the slide span category.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("duration")]
        public uint Duration
        {
            get
            {
                return m_nDuration;
            }
            set
            {
                m_nDuration = value;
            }
        }

        /// <summary>
        /// Actual segment files for the slide span category.
        /// </summary>
        [System.Xml.Serialization.XmlArray("segments"),
        System.Xml.Serialization.XmlArrayItem(typeof(bwSpanSegment), ElementName = bwSpanSegment.XML_NODE_NAME)]
        public List<bwSpanSegment> SpanSegments
        {
            get
            {
                return m_lSpanSegments;
            }
            set
            {
                m_lSpanSegments = value;
            }
        }

        #endregion Properties
    }
}
