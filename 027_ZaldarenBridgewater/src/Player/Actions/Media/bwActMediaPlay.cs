/*
 * Serializable action referencing a media object by bwValueRef, named objref in XML and objRef in
 * JSON. The reference is built from a string and a value type defaulting to eValueType.str, or
 * left null by the parameterless constructor. Equals and GetHashCode depend only on that
 * reference.
 */
using System;
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Common;
using Zaldaren.Bridgewater.Player.Objects;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Actions.Media
{
    /// <summary>
    /// Summary description for bwActMediaPlay.
    /// </summary>
	public sealed class bwActMediaPlay : bwAction
	{
        public const string XML_NODE_NAME = "media_play";
        private bwValueRef m_oObjRef;

        public bwActMediaPlay()
            : base()
		{

		}

        public bwActMediaPlay(string strObjRef,
                              eValueType vtType = eValueType.str)
            : base()
		{
            m_oObjRef = new bwValueRef(vtType, strObjRef);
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
            var objOther = obj as bwActMediaPlay;
            if (objOther == null)
                return false;

            var bEqual = (ObjectRef == objOther.ObjectRef);

            return bEqual;
        }

        public override int GetHashCode()
        {
            // Needs ObjectRef set; the parameterless constructor leaves it null.
            return (ObjectRef.GetHashCode());
        }
	}
}
