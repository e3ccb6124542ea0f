using System.Xml.Serialization;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.SlideMap;

namespace Zaldaren.Bridgewater.Player.Objects
{
    /// <summary>
    /// Links a presenter id to at most one video; AddVideo replaces any video already set.
    /// </summary>
    public sealed class bwPresenterRef : bwInfiniteLifetimeMarshalByRefObject
    {
        public bwPresenterRef()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="bwPresenterRef"/> class.
        /// </summary>
        /// <param name="strId">The string id.</param>
        public bwPresenterRef(string strId)
        {
            m_strId = strId;
        }

        #region Member Variables

        private string m_strId = "";
        private bwVideoData m_oVideoData;

        #endregion

        #region Public Methods

        public void AddVideo(bwVideoData videoData)
        {
            m_oVideoData = videoData;
        }

        #endregion

        #region Public Static Data

        public const string XML_NODE_NAME = "presenterref";

        #endregion

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>The id.</value>
        [XmlAttribute("id")]
        public string Id
        {
            get { return m_strId; }
            set { m_strId = value; }
        }

        /// <summary>
        /// Gets or sets the video data.
        /// </summary>
        /// <value>The video data.</value>
        [XmlElement("videodata")]
        public bwVideoData VideoData
        {
            get { return m_oVideoData; }
            set { m_oVideoData = value; }
        }

        public void AddSlideMapAsset(bwSlideMapRef slideRef)
        {
            // Does nothing when no video is attached.
            m_oVideoData?.AddSlideMapAsset(slideRef);
        }
    }

}
