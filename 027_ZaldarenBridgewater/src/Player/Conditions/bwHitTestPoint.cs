/*
 * Condition statement holding a target reference plus x and y position references. Each is
 * serialized as its own child element.
 */
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Player.Objects;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Conditions
{
    public sealed class bwHitTestPoint : bwConditionStatement
    {
        public const string XML_NODE_NAME = "hittestpoint";

        private bwValueRef m_oTarget;
        private bwValueRef m_oXPos;
        private bwValueRef m_oYPos;

        /// <summary>
        /// Leaves all three references null for deserialization or the setters to fill.
        /// </summary>
        public bwHitTestPoint()
            : base()
        {
        }

        /// <summary>
        /// Takes the three references as given; none is checked for null.
        /// </summary>
        public bwHitTestPoint(bwValueRef oTarget, bwValueRef xpos, bwValueRef ypos)
            : base()
        {
            m_oTarget = oTarget;
            m_oXPos = xpos;
            m_oYPos = ypos;
        }

        /// <summary>
        /// The XML element is objref but the JSON property is objRef, so the two formats differ in
        /// case for this member.
        /// </summary>
        [XmlElement("objref")]
        [JsonProperty(PropertyName = "objRef")]
        public bwValueRef Target
        {
            get
            {
                return this.m_oTarget;
            }
            set
            {
                this.m_oTarget = value;
            }
        }

        [XmlElement("xpos")]
        public bwValueRef XPos
        {
            get
            {
                return this.m_oXPos;
            }
            set
            {
                this.m_oXPos = value;
            }
        }

        [XmlElement("ypos")]
        public bwValueRef YPos
        {
            get
            {
                return this.m_oYPos;
            }
            set
            {
                this.m_oYPos = value;
            }
        }
    }
}
