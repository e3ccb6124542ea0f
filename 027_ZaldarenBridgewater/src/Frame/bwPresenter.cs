/*
 * Describes a presenter for the presenter element: id, photo and mobile photo, name, title, email
 * and biography in HTML and plain-text forms. Every field is a string that starts empty. Each is
 * written as an attribute, except BioHtml, which is written as a bioHtml child element. The class
 * also declares id and size constants for use by other code.
 */
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Frame
{
    public sealed class bwPresenter : bwInfiniteLifetimeMarshalByRefObject
    {
        public const string XML_NODE_NAME = "presenter";
        /// <summary>
        /// Named id values that other code can compare against Id.
        /// </summary>
        public const string DefaultId = "default";
        public const string NoneId = "none";
        /// <summary>
        /// Size limits given as plain integers; the code states no unit.
        /// </summary>
        public const int MaxPresenterImageWidth = 90;
        public const int MaxPresenterImageHeight = 120;
        public const int MaxPresenterVideoWidth = 270;

        private string m_strId = "";
        private string m_strPhoto = "";
        private string m_strMobilePhoto = "";
        private string m_strName = "";
        private string m_strTitle = "";
        private string m_strEmail = "";
        private string m_strBioHtml = "";
        private string m_strBioText = "";
        
        public bwPresenter()
        {

        }

        /// <summary>
        /// All eight parameters are strings, so passing two of them in the wrong order still
        /// compiles and silently stores wrong fields. The order is id, photo, mobile photo, name,
        /// title, email, bio HTML, bio text.
        /// </summary>
        public bwPresenter(string strId, string strPhoto, string strMobilePhoto, string strName, string strTitle, 
            string strEmail, string strBioHtml, string strBioText)
        {
            // Values are stored as given, so a null replaces the empty default and XmlSerializer
            // leaves that attribute or element out.
            m_strId = strId;
            m_strPhoto = strPhoto;
            m_strMobilePhoto = strMobilePhoto;
            m_strName = strName;
            m_strTitle = strTitle;
            m_strEmail = strEmail;
            m_strBioHtml = strBioHtml;
            m_strBioText = strBioText;
        }

        [XmlAttribute("id")]
        public string Id
        {
            set { m_strId = value; }
            get { return m_strId; }
        }

        [XmlAttribute("photo")]
        public string Photo
        {
            set { m_strPhoto = value; }
            get { return m_strPhoto; }
        }

        [XmlAttribute("mobilephoto")]
        public string MobilePhoto
        {
            set { m_strMobilePhoto = value; }
            get { return m_strMobilePhoto; }
        }

        [XmlAttribute("name")]
        public string Name
        {
            set { m_strName = value; }
            get { return m_strName; }
        }

        [XmlAttribute("title")]
        public string Title
        {
            set { m_strTitle = value; }
            get { return m_strTitle; }
        }

        [XmlAttribute("email")]
        public string Email
        {
            set { m_strEmail = value; }
            get { return m_strEmail; }
        }

        /// <summary>
        /// Written as the bioHtml child element of the presenter.
        /// </summary>
        [XmlElement("bioHtml")]
        public string BioHtml
        {
            set { m_strBioHtml = value; }
            get { return m_strBioHtml; }
        }

        /// <summary>
        /// Unlike BioHtml, the plain-text biography is written as an attribute.
        /// </summary>
        [XmlAttribute("biotext")]
        public string BioText
        {
            set { m_strBioText = value; }
            get { return m_strBioText; }
        }
    }
}
