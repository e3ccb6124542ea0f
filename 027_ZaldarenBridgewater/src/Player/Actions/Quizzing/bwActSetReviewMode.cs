using System;
using Zaldaren.Bridgewater.Player.Objects;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Actions.Quizzing
{
    /// <summary>
    /// Action: Sets if the IObject should be in review mode or normal
    /// </summary>
    public sealed class bwActSetReviewMode
        : bwAction
    {
        /// <summary>
        /// Parameterless constructor for deserialization. Both references stay null until they are
        /// set.
        /// </summary>
        public bwActSetReviewMode() { }
        public bwActSetReviewMode(eValueType typeObjectRef, string strObjectRef, eValueType typeEnabled, string strEnabled)
        {
            m_oObjRef = new bwValueRef(typeObjectRef, strObjectRef);
            // The enabled flag is given as a string plus a type, for example "true" with a boolean
            // type, or a variable reference.
            m_oEnabled = new bwValueRef(typeEnabled, strEnabled);
        }

        public const string XML_NODE_NAME = "set_review";

        [System.Xml.Serialization.XmlElement("objref")]
        [JsonPropertyAttribute(PropertyName = "objRef")]
        public bwValueRef ObjectRef
        {
            get { return m_oObjRef; }
            set { m_oObjRef = value; }
        }
        private bwValueRef m_oObjRef = null;

        /// <summary>
        /// holds the boolean value bwValueRef. Cannot be stored as a direct boolean since
        /// it might at times be a variable reference instead.
        /// </summary>
        [System.Xml.Serialization.XmlElement("enabled")]
        public bwValueRef Enabled
        {
            get { return m_oEnabled; }
            set { m_oEnabled = value; }
        }
        private bwValueRef m_oEnabled = null;

        public override bool Equals(object obj)
        {
            var act = obj as bwActSetReviewMode;
            if (act == null)
                return false;
            // Both the target and the flag must match.
            return this.ObjectRef == act.ObjectRef && this.Enabled == act.Enabled;
        }
        public override int GetHashCode()
        {
            // Both references must be non-null for hashing.
            return this.ObjectRef.GetHashCode() ^ this.Enabled.GetHashCode();
        }
    }
}
