/*
 * Describes, as serializable data, a request to move focus to an object named by a bwValueRef, and
 * the string constructor always tags that reference as eValueType.str. Equality and hashing depend
 * only on ObjectRef.
 */
using System;
using Zaldaren.Bridgewater.Player.Objects;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Actions.Object
{
    /// <summary>
    /// Unlike the other action classes here, it is not sealed and keeps ObjectRef in an
    /// auto-property.
    /// </summary>
    public class bwActExeSetFocus : bwAction
    {
        public bwActExeSetFocus(){}

        public bwActExeSetFocus(string objectReference) 
        {
            this.ObjectRef = new bwValueRef(eValueType.str, objectReference);
        }

        public const string XML_NODE_NAME = "exe_focus";

        [System.Xml.Serialization.XmlElement("objref")]
        [JsonPropertyAttribute(PropertyName = "objRef")]
        public bwValueRef ObjectRef { get; set; }

        public override bool Equals(object obj)
        {
            var other = (obj as bwActExeSetFocus);

            if (other == null)
            {
                return false;
            }

            return ObjectRef == other.ObjectRef;
        }

        public override int GetHashCode()
        {
            return ObjectRef.GetHashCode();
        }
    }
}
