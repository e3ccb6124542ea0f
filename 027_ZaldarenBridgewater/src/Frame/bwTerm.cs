/*
 * A glossary term with a title attribute, body text as element content ("content" in JSON) and a
 * translation id attribute. Its constructor takes the same three values, in the same order, as
 * IFrame.AddGlossaryTerm.
 */
namespace Zaldaren.Bridgewater.Frame
{
    public sealed class bwTerm : bwInfiniteLifetimeMarshalByRefObject
    {
        private string m_strTitle = "";
        private string m_strText = "";
        /// <summary>
        /// All three fields start as empty strings, but the constructor stores what it is given,
        /// null included.
        /// </summary>
        private string m_translationID = "";

        public bwTerm()
            : base()
        {

        }
        public bwTerm(string strTitle, string strText, string translationId)
            : base()
        {
            m_strTitle = strTitle;
            m_strText = strText;
            m_translationID = translationId;
        }

        [System.Xml.Serialization.XmlAttribute("title")]
        public string Title
        {
            get { return m_strTitle; }
            set { m_strTitle = value; }
        }

        [System.Xml.Serialization.XmlText]
        [Newtonsoft.Json.JsonProperty(PropertyName = "content")]
        public string Text
        {
            get { return m_strText; }
            set { m_strText = value; }
        }

        [System.Xml.Serialization.XmlAttribute("translationId")]
        [Newtonsoft.Json.JsonProperty(PropertyName = "translationId")]
        public string TranslationId
        {
            get { return m_translationID; }
            set { m_translationID = value; }
        }


    }
}
