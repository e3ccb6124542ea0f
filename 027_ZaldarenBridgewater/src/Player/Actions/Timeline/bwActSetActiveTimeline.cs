/*
 * Serializable action record, element name setactivetimeline, holding one bwValueRef target. Apart
 * from its class and node name, its fields match the other single-target timeline actions exactly.
 */
using Zaldaren.Bridgewater.Player.Objects;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Actions.Timeline
{
    public sealed class bwActSetActiveTimeline : bwAction
    {
        public const string XML_NODE_NAME = ("setactivetimeline");

        private bwValueRef m_oObjRef = null;

        public bwActSetActiveTimeline() { } // for serializer

        /// <summary>
        /// strValue becomes the reference text and vtType its value type, which defaults to str.
        /// </summary>
        public bwActSetActiveTimeline(string strValue, eValueType vtType = eValueType.str)
        {
            m_oObjRef = new bwValueRef(vtType, strValue);
        }

        [XmlElement("objref")]
        [JsonProperty(PropertyName = "objRef")]
        public bwValueRef ObjectRef
        {
            get => m_oObjRef;
            set => m_oObjRef = value;
        }

        public override bool Equals(object obj)
        {
            if (obj is bwActSetActiveTimeline oOther)
            {
                return (ObjectRef == oOther.ObjectRef);
            }
            return false;
        }

        /// <summary>
        /// The hash is taken wholly from ObjectRef, the only field that Equals compares.
        /// </summary>
        public override int GetHashCode()
        {
            return ObjectRef.GetHashCode();
        }
    }
}
