/*
 * Describes, as serializable data, an action that brings one display element to the front. The
 * element is named through a single bwValueRef, and equality and hashing depend only on that
 * reference.
 */
using System;
using Zaldaren.Bridgewater.Player.Objects;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Actions.Object
{
    /// <summary>
    /// Action: Brings an element to the front
    /// </summary>
    public sealed class bwActBringToFront
        : bwAction
    {
         public bwActBringToFront() { }
         /// <summary>
         /// The optional type lets callers tag the reference with another value type; without it
         /// the string is tagged eValueType.str.
         /// </summary>
         public bwActBringToFront(string strObjectRef, eValueType type = eValueType.str)
        {
            m_oObjRef = new bwValueRef(type, strObjectRef);
        }
        
        public const string XML_NODE_NAME = "bringtofront";

        [System.Xml.Serialization.XmlElement("value")]
        [JsonPropertyAttribute("value")]
        public bwValueRef ObjectRef
        {
            get { return m_oObjRef; }
            set { m_oObjRef = value; }
        }
        private bwValueRef m_oObjRef = null;

        public override bool Equals(object obj)
        {
            var act = obj as bwActBringToFront;
            if (act == null)
                return false;

            return this.ObjectRef == act.ObjectRef;
        }
        public override int GetHashCode()
        {
            return this.ObjectRef.GetHashCode();
        }

    } // End class
}
