/*
 * A single name/value pair written as a property element with name and value attributes. bwOption
 * and bwOptionListItem keep lists of these. Both strings start empty, but the two-argument
 * constructor stores whatever it is given, null included.
 */
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Serialization.Json;
using Newtonsoft.Json.Converters;

namespace Zaldaren.Bridgewater.Frame
{
    public sealed class bwProperty : bwInfiniteLifetimeMarshalByRefObject
    {
        public const string XML_NODE_NAME = "property";

        private string m_strName = "";
        private string m_strValue = "";

        public bwProperty()
        {

        }

        public bwProperty(string strName, string strValue)
            : this()
        {
            m_strName = strName;
            m_strValue = strValue;
        }

        [XmlAttribute("name")]
        public string Name
        {
            set { m_strName = value; }
            get { return m_strName; }
        }

        [XmlAttribute("value")]
        public string Value
        {
            set { m_strValue = value; }
            get { return m_strValue; }
        }
    }
}
