/*
 * Serializable action record that names one target object through a bwValueRef. The target is
 * written as an objref XML element or an objRef JSON property. On reading, the serializer uses the
 * parameterless constructor and then sets the target through the ObjectRef setter.
 */
using Zaldaren.Bridgewater.Player.Objects;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Actions.Timeline
{
    public sealed class bwActPauseAnimations : bwAction
    {
        public const string XML_NODE_NAME = ("pause_animations");

        private bwValueRef m_oObjRef = null;

        public bwActPauseAnimations() { } // for serializer

        public bwActPauseAnimations(string strObjectRef, eValueType type = eValueType.str)
        {
            m_oObjRef = new bwValueRef(type, strObjectRef);
        }

        [XmlElement("objref")]
        [JsonProperty(PropertyName = "objRef")]
        public bwValueRef ObjectRef
        {
            get => m_oObjRef;
            set => m_oObjRef = value;
        }

        /// <summary>
        /// Only another bwActPauseAnimations can be equal, so a bwActPauseTimeline with the same
        /// reference is not; null also returns false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is bwActPauseAnimations oOther)
            {
                return (ObjectRef == oOther.ObjectRef);
            }
            return false;
        }

        public override int GetHashCode()
        {
            return ObjectRef.GetHashCode();
        }
    }
}
