/*
 * Serializable action record under the element name resume_timeline, carrying one bwValueRef
 * target that the XML and JSON serializers set through ObjectRef.
 */
using Zaldaren.Bridgewater.Player.Objects;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Actions.Timeline
{
    public sealed class bwActPlayTimeline : bwAction
    {
        public const string XML_NODE_NAME = ("resume_timeline");

        private bwValueRef m_oObjRef = null;

        public bwActPlayTimeline() { } // for serializer

        /// <summary>
        /// Wraps the raw string in a bwValueRef tagged with vtType; callers that pass only a string
        /// get eValueType.str.
        /// </summary>
        public bwActPlayTimeline(string strObjRef, eValueType vtType = eValueType.str)
        {
            m_oObjRef = new bwValueRef(vtType, strObjRef);
        }

        [XmlElement("objref")]
        [JsonProperty(PropertyName = "objRef")]
        public bwValueRef ObjectRef
        {
            get => m_oObjRef;
            set => m_oObjRef = value;
        }

        /// <summary>
        /// Instances of the same class compare by their target reference only.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is bwActPlayTimeline oOther)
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
