using System.Linq;

namespace Zaldaren.Bridgewater.Player.Objects.Media.SpanningVideo
{
    /// <summary>
    /// Video Ref category.
    /// This object supplies Video data that the level and slide players can identify a given level video and the data
    /// pertinent to it.
    /// </summary>
    public sealed class bwVideoRef
    {
        #region Constructors

        /// <summary>
        /// XML Node name of the class
        /// </summary>
        public const string XML_NODE_NAME = "video";

        /// <summary>
        /// Id of the video.
        /// </summary>
        private string m_strId = "";

        /// <summary>
        /// El - data from that video.
        /// </summary>
        private Zaldaren.Bridgewater.Player.Objects.Data.bwVideoData m_oVideoData;

        /// <summary>
        /// Default constructor to level video ref.
        /// </summary>
        public bwVideoRef() : base()
        {
        }

        /// <summary>
        /// Constructor to level video ref.
        /// </summary>
        /// <param name="strId">Id to associate to the video.</param>
        /// <param name="oVideoData">Video data to use for the video.</param>
        public bwVideoRef(string strId, Zaldaren.Bridgewater.Player.Objects.Data.bwVideoData oVideoData)
            : base()
        {
            m_strId = strId;
            m_oVideoData = oVideoData;
        }

        /// <summary>
        /// Constructor to Video Ref
        /// </summary>
        /// <param name="strId">Id to associate to the video.</param>
        /// <param name="strMediaFolder">Folder of the media.</param>
        /// <param name="nWidth">Width of the video</param>
        /// <param name="nHeight">Height of the video</param>
        /// <param name="nDuration">Duration of the video</param>
        public bwVideoRef(string strId, string strMediaFolder, int nWidth, int nHeight, int nDuration, string strProgIndex = "prog_index.m3u8")
            : base()
        {
            m_strId = strId;

            m_oVideoData = new Zaldaren.Bridgewater.Player.Objects.Data.bwVideoData();
            m_oVideoData.Asset = new bwAsset(bwAssetType.Video, null);
            m_oVideoData.FullAsset.Url = strMediaFolder;
            m_oVideoData.FullAsset.Width = nWidth;
            m_oVideoData.FullAsset.Height = nHeight;
            m_oVideoData.FullAsset.Duration = nDuration;
            m_oVideoData.FullAsset.FrameRate = 30;
            m_oVideoData.FullAsset.VideoType = Data.eVideoType.hls;
            m_oVideoData.ProgIndex = strProgIndex;
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Id of the video.
        /// (reference id)
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("id")]
        public string Id
        {
            get
            {
                return m_strId;
            }
            set
            {
                m_strId = value;
            }
        }

        /// <summary>
        /// El - data of video
        /// </summary>
        [System.Xml.Serialization.XmlElement("videodata")]
        public Zaldaren.Bridgewater.Player.Objects.Data.bwVideoData VideoData
        {
            get
            {
                return m_oVideoData;
            }
            set
            {
                m_oVideoData = value;
            }
        }

        #endregion Properties
    }
}
