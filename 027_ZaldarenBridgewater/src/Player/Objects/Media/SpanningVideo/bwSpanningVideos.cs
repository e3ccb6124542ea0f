using System.Collections.Generic;

namespace Zaldaren.Bridgewater.Player.Objects.Media.SpanningVideo
{
    /// <summary>
    /// Spanning videos project file
    /// </summary>
    public sealed class bwSpanningVideos
    {
        #region Constructors

        /// <summary>
        /// XML Node name of spanning videos project file.
        /// </summary>
        public const string XML_NODE_NAME = "spanningvideos";

        /// <summary>
        /// List of videos
        /// </summary>
        private List<bwVideoRef> m_lVideos;

        /// <summary>
        /// List of the Slide Spans
        /// </summary>
        private List<bwSlideSpan> m_lSlideSpans;

        /// <summary>
        /// Constructor to the spanning videos project file.
        /// </summary>
        public bwSpanningVideos()
            : base()
        {
            m_lSlideSpans = new List<bwSlideSpan>();
            m_lVideos = new List<bwVideoRef>();
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Add to level video to the video list
        /// </summary>
        /// <param name="strId">Id to associate to the level video</param>
        /// <param name="strMediaFolder">Folder of the media.</param>
        /// <param name="nWidth">Width of the level video</param>
        /// <param name="nHeight">Height of the level video</param>
        /// <param name="nDuration">Duration of the level video</param>
        public void AddVideo(string strId, string strMediaFolder, int nWidth, int nHeight, int nDuration, string strProgIndex = "prog_index.m3u8")
        {
            m_lVideos.Add(new bwVideoRef(strId, strMediaFolder, nWidth, nHeight, nDuration, strProgIndex));
        }

        /// <summary>
        /// Add slide span to the spanning videos project file.
        /// </summary>
        /// <param name="strSlideId">Id of the slidespan</param>
        /// <param name="nDuration">Duration of the slidespan</param>
        public bwSlideSpan AddSlideSpan(string strSlideId, uint nDuration)
        {
            bwSlideSpan oSlideSpan = new bwSlideSpan(strSlideId, nDuration);
            m_lSlideSpans.Add(oSlideSpan);
            return oSlideSpan;
        }

        #endregion Methods

        #region Properties

        /// <summary>
        /// El - list of video spanning videos project file
        /// </summary>
        [System.Xml.Serialization.XmlArray("videos"),
        System.Xml.Serialization.XmlArrayItem(typeof(bwVideoRef), ElementName = bwVideoRef.XML_NODE_NAME)]
        public List<bwVideoRef> Videos
        {
            get
            {
                return m_lVideos;
            }
            set
            {
                m_lVideos = value;
            }
        }

        /// <summary>
        /// El - List of slide spans for a spanning videos project file
        /// </summary>
        [System.Xml.Serialization.XmlArray("slidespans"),
        System.Xml.Serialization.XmlArrayItem(typeof(bwSlideSpan), ElementName = bwSlideSpan.XML_NODE_NAME)]
        public List<bwSlideSpan> SlideSpans
        {
            get
            {
                return m_lSlideSpans;
            }
            set
            {
                m_lSlideSpans = value;
            }
        }

        #endregion Properties
    }
}
