/*
 * Condition statement holding a slide reference and a search reference. In XML, both are read and
 * written as the slideref and searchref child elements.
 */
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Player.Objects;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Conditions
{
    public sealed class bwHasSlideText : bwConditionStatement
    {
        public const string XML_NODE_NAME = "hasslidetext";

        private bwValueRef m_oSlideRef;
        private bwValueRef m_oSearchRef;

        /// <summary>
        /// Leaves both references null until deserialization or the setters fill them.
        /// </summary>
        public bwHasSlideText()
            : base()
        {
        }

        public bwHasSlideText(bwValueRef oSlideRef, bwValueRef oSearchRef)
            : base()
        {
            m_oSlideRef = oSlideRef;
            m_oSearchRef = oSearchRef;
        }

        /// <summary>
        /// Unlike bwContainsText, neither reference here has a JsonProperty name.
        /// </summary>
        [XmlElement("slideref")]
        public bwValueRef SlideRef
        {
            get
            {
                return this.m_oSlideRef;
            }
            set
            {
                this.m_oSlideRef = value;
            }
        }

        [XmlElement("searchref")]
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
