/*
 * Condition statement holding an object reference and a state reference, each serialized as a
 * child element.
 */
using System;
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Player.Objects;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Conditions
{
    public sealed class bwStateExists : bwConditionStatement
    {
        public const string XML_NODE_NAME = "stateexists";

        /// <summary>
        /// The object reference is written as objref in XML and as objRef in JSON, so the two
        /// differ only in case.
        /// </summary>
        private bwValueRef m_oObjectRef;
        /// <summary>
        /// StateRef has an XmlElement name but no JsonProperty name.
        /// </summary>
        private bwValueRef m_oStateRef;

        /// <summary>
        /// Leaves both references null for deserialization or the setters to fill.
        /// </summary>
        public bwStateExists()
            : base()
        {
        }

        public bwStateExists(bwValueRef oObjectRef, bwValueRef oStateRef)
            : base()
        {
            m_oObjectRef = oObjectRef;
            m_oStateRef = oStateRef;
        }

        /// <summary>
        /// Object reference
        /// </summary>
        [XmlElement("objref")]
        [JsonProperty(PropertyName = "objRef")]
        public bwValueRef ObjectRef
        {
            get
            {
                return this.m_oObjectRef;
            }
            set
            {
                this.m_oObjectRef = value;
            }
        }

        /// <summary>
        /// State to check for
        /// </summary>
        [XmlElement("stateref")]
        public bwValueRef StateRef
        {
            get
            {
                return this.m_oStateRef;
            }
            set
            {
                this.m_oStateRef = value;
            }
        }
    }
}
