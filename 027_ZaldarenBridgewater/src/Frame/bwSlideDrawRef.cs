/*
 * An outline entry that refers to a drawing by id, written as slidedrawref with a drawid
 * attribute. The outline AddLink methods create it when group is true, passing the slide id as the
 * draw id.
 */
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Frame
{
    public sealed class bwSlideDrawRef : bwOutlineLink
    {
        public const string XML_NODE_NAME = "slidedrawref";

        private string m_strDrawId = "";

        public bwSlideDrawRef()
        {

        }

        /// <summary>
        /// Stores the id as given; a null replaces the empty default.
        /// </summary>
        public bwSlideDrawRef(string strId)
        {
            m_strDrawId = strId;
        }

        [XmlAttribute("drawid")]
        [JsonProperty(PropertyName = "drawid")]
        public string DrawId
        {
            set { m_strDrawId = value; }
            get { return m_strDrawId; }
        }
    }
}
