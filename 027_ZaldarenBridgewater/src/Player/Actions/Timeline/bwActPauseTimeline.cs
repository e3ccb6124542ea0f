/*
 * Serializable action record holding one bwValueRef target. The parameterless constructor leaves
 * the target null for XmlSerializer or Json.NET to fill through ObjectRef. The other constructor
 * builds the reference from a string and a value type, which defaults to str.
 */
using Zaldaren.Bridgewater.Player.Objects;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Actions.Timeline
{
    public sealed class bwActPauseTimeline : bwAction
    {
        public const string XML_NODE_NAME = ("pause_timeline");

        private bwValueRef m_oObjRef = null;

        public bwActPauseTimeline() { } // for serializer

        public bwActPauseTimeline(string strObjRef, eValueType vtType = eValueType.str)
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
        /// The type test rejects null and every other action class, then compares the two
        /// references with the bwValueRef == operator.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is bwActPauseTimeline oOther)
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
