/*
 * Serializable action that names a media object through a bwValueRef, written as objref in XML and
 * objRef in JSON. The string constructor wraps the reference with a value type defaulting to
 * eValueType.str, and the parameterless one leaves it null. Equals and GetHashCode use that
 * reference alone.
 */
using System;
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Common;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Actions.Object;
using Newtonsoft.Json;


namespace Zaldaren.Bridgewater.Player.Actions.Media
{
    /// <summary>
    /// Summary description for bwActMediaToggle.
    /// </summary>
	public sealed class bwActMediaToggle : bwAction
	{
        public const string XML_NODE_NAME = "media_toggle";
        private bwValueRef m_oObjRef;

        public bwActMediaToggle()
            : base()
		{

		}

        public bwActMediaToggle(string strObjectRef,
                                eValueType type = eValueType.str)
            : base()
		{
            m_oObjRef = new bwValueRef(type, strObjectRef);
		}

        [XmlElement("objref")]
        [JsonProperty(PropertyName = "objRef")]
        public bwValueRef ObjectRef
        {
            get { return m_oObjRef;}
            set { m_oObjRef = value; }
        }

        public override bool Equals(object obj)
        {
            var objOther = obj as bwActMediaToggle;
            if (objOther == null)
                return false;

            var bEqual = (ObjectRef == objOther.ObjectRef);

            return bEqual;
        }

        public override int GetHashCode()
        {
            // ObjectRef must be set before this is called.
            return (ObjectRef.GetHashCode());
        }
	}
}
