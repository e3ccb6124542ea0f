using System;

namespace Zaldaren.Bridgewater.Player.Objects.Media.SpanningVideo
{
    /// <summary>
    /// Slide Span Segment
    /// </summary>
    public sealed class bwSpanSegment
    {
        #region Constructors

        /// <summary>
        /// XML Node name of the slide span segment.
        /// </summary>
        public const string XML_NODE_NAME = "segment";

        /// <summary>
        /// Start time to the slide span segment.
        /// </summary>
        private uint m_nStartTime;

        /// <summary>
        /// Duration of the slide span segment.
        /// </summary>
        private uint m_nDuration;

        /// <summary>
        /// Video ID of the slide span segment.
        /// </summary>
        private string m_strVideoId = "";

        /// <summary>
        /// Video time of the slide span segment.
        /// </summary>
        private uint m_nVideoTime;

        /// <summary>
        /// Default constructor of the slide span segment.
        /// </summary>
        public bwSpanSegment()
            : base()
        {
        }

        /// <summary>
        /// Constructor of the slide span segment.
        /// </summary>
        /// <param name="nStartTime">Start time of the slide span segment.</param>
        /// <param name="nDuration">Duration of the slide span segment.</param>
        /// <param name="strVideoId">Video id of the slide span segment.</param>
        public bwSpanSegment(uint nStartTime, uint nDuration, string strVideoId, uint nVideoTime)
        {
            m_nStartTime = nStartTime;
            m_nDuration = nDuration;
            m_strVideoId = strVideoId;
            m_nVideoTime = nVideoTime;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Start time of the segment.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("start")]
        public uint StartTime
        {
            get
            {
                return m_nStartTime;
            }
            set
            {
                m_nStartTime = value;
            }
        }

        /// <summary>
        /// Duration of the segment.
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
        /// Video ID of the segment (reference to the Video ID in the Videos list)
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("id")]
        public string VideoId
        {
            get
            {
                return m_strVideoId;
            }
            set
            {
                m_strVideoId = value;
            }
        }

        /// <summary>
        /// Start time in the video for the segment
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("videotime")]
        public uint VideoTime
        {
            get
            {
                return m_nVideoTime;
            }
            set
            {
                m_nVideoTime = value;
            }
        }

        #endregion Properties
    }
}
