/*
 * Holds the outline's display settings, each written as an attribute of the nav_properties
 * element. The fields start with defaults that a new or deserialized object keeps unless they are
 * assigned or the XML supplies the attribute. Tooltip starts at 500, auto-collapse and
 * auto-numbering start on, and title layout starts at truncate. Flow starts at the default value
 * of eFlow.
 */
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Serialization.Json;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Zaldaren.Bridgewater.Frame
{
    public sealed class bwNavProperties : bwInfiniteLifetimeMarshalByRefObject
    {
        public const string XML_NODE_NAME = "nav_properties";

        private eFlow m_eFlow;
        /// <summary>
        /// The code gives no unit for this number; it is written to XML as is.
        /// </summary>
        private int m_nTooltip = 500;
        private bool m_bAutoCollapse = true;
        private eTitleLayout m_eTitleLayout = eTitleLayout.truncate;
        private bool m_bAutoNumber = true;
        
        public bwNavProperties()
        {

        }

        [XmlAttribute("titlelayout")]
        public eTitleLayout TitleLayout
        {
            set { m_eTitleLayout = value; }
            get { return m_eTitleLayout; }
        }

        [XmlAttribute("tooltip")]
        public int Tooltip
        {
            set { m_nTooltip = value; }
            get { return m_nTooltip; }
        }

        [XmlAttribute("flow")]
        public eFlow Flow
        {
            set { m_eFlow = value; }
            get { return m_eFlow; }
        }

        [XmlAttribute("autocollapse")]
        public bool AutoCollapse
        {
            set { m_bAutoCollapse = value; }
            get { return m_bAutoCollapse; }
        }

        [XmlAttribute("autonumber")]
        public bool AutoNumber
        {
            set { m_bAutoNumber = value; }
            get { return m_bAutoNumber; }
        }
    }
}
