/*
 * Condition statement that pairs a target value reference with a search value reference and a
 * case-sensitivity flag. All three are stored under the same names in XML and JSON.
 */
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Player.Objects;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Conditions
{
    public sealed class bwContainsText : bwConditionStatement
    {
        public const string XML_NODE_NAME = "containstext";

        private bwValueRef m_oTargetRef;
        private bwValueRef m_oSearchRef;
        /// <summary>
        /// Defaults to false, and the two-reference constructor leaves it that way, so a
        /// case-sensitive check must set CaseSensitive explicitly.
        /// </summary>
        private bool m_bCaseSensitive;

        /// <summary>
        /// Leaves both references null until deserialization or the setters fill them.
        /// </summary>
        public bwContainsText()
            : base()
        {
        }

        public bwContainsText(bwValueRef oTargetRef, bwValueRef oSearchRef)
            : base()
        {
            m_oTargetRef = oTargetRef;
            m_oSearchRef = oSearchRef;
        }

        /// <summary>
        /// Compare the case
        /// </summary>
        [XmlAttribute("casesensitive")]
        [JsonProperty("casesensitive")]
        public bool CaseSensitive
        {
            get { return m_bCaseSensitive; }
            set { m_bCaseSensitive = value; }
        }
        
        [XmlElement("targetref")]
        [JsonProperty("targetref")]
        public bwValueRef TargetRef
        {
            get
            {
                return this.m_oTargetRef;
            }
            set
            {
                this.m_oTargetRef = value;
            }
        }

        [XmlElement("searchref")]
        [JsonProperty("searchref")]
        public bwValueRef SearchRef
        {
            get
            {
                return this.m_oSearchRef;
            }
            set
            {
                this.m_oSearchRef = value;
            }
        }
    }
}
