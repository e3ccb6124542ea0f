/*
 * Base for option entries. It holds only the name, written as the name attribute, and subclasses
 * set it in their constructors through the protected field.
 */
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Frame
{
    public class bwOptionBase : bwInfiniteLifetimeMarshalByRefObject
    {
        protected string m_strName = "";

        public bwOptionBase()
        {

        }

        [XmlAttribute("name")]
        public string Name
        {
            set { m_strName = value; }
            get { return m_strName; }
        }
    }
}
