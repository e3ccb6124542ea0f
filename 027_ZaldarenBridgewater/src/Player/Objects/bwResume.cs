using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Objects
{
    /// <summary>
    /// Resume settings for a course; Prompt defaults to true and every other flag to false.
    /// </summary>
    public sealed class bwResume : bwInfiniteLifetimeMarshalByRefObject
    {
        public bwResume()
        {
        }

        /// <summary>
        /// EverySlide and Prompt are not set here and keep their defaults of false and true.
        /// </summary>
        public bwResume(string strId, string strSlideId, string strTargetWindow, bool bLMSResume, bool bFlashResume)
        {
            m_strId = strId;
            m_strSlideId = strSlideId;
            m_strWindowId = strTargetWindow;
            m_bLMSResume = bLMSResume;
            m_bFlashResume = bFlashResume;
        }

        #region Member Variables

        private bool m_bLMSResume;
        private bool m_bFlashResume;
        private bool m_bEverySlide;
        private string m_strId = "";
        private string m_strWindowId = "";
        private string m_strSlideId = "";
        private bool m_bPrompt = true;

        #endregion

        #region Public Static Data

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
        /// Gets or sets the target window.
        /// </summary>
        /// <value>The target window.</value>
        [XmlAttribute("window")]
        [JsonProperty(PropertyName ="window")]
        public string TargetWindow
        {
            get { return m_strWindowId; }
            set { m_strWindowId = value; }
        }

        /// <summary>
        /// Gets or sets the target slide id.
        /// </summary>
        /// <value>The target slide id.</value>
        [XmlAttribute("slideid")]
        public string SlideId
        {
            get { return m_strSlideId; }
            set { m_strSlideId = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [LMS resume].
        /// </summary>
        /// <value><c>true</c> if [LMS resume]; otherwise, <c>false</c>.</value>
        [XmlAttribute("lmsresume")]
        [JsonProperty(PropertyName = "lmsresume")]
        public bool LMSResume
        {
            get { return m_bLMSResume; }
            set { m_bLMSResume = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [flash resume].
        /// </summary>
        /// <value><c>true</c> if [flash resume]; otherwise, <c>false</c>.</value>
        [XmlAttribute("flashresume")]
        [JsonProperty(PropertyName = "flashresume")]
        public bool FlashResume
        {
            get { return m_bFlashResume; }
            set { m_bFlashResume = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [prompt].
        /// </summary>
        /// <value><c>true</c> if [prompt]; otherwise, <c>false</c>.</value>
        [XmlAttribute("prompt")]
        public bool Prompt
        {
            get { return m_bPrompt; }
            set { m_bPrompt = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [every slide].
        /// </summary>
        /// <value><c>true</c> if [every slide]; otherwise, <c>false</c>.</value>
        [XmlAttribute("everyslide")]
        public bool EverySlide
        {
            get { return m_bEverySlide; }
            set { m_bEverySlide = value; }
        }

        #endregion
    }
}
