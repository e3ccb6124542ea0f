/*
 * Serializable action that targets a media object by bwValueRef and carries an integer position as
 * an XML attribute. The constructor wraps the string reference with a value type defaulting to
 * eValueType.str. Equality requires both the reference and the position to match, and the hash
 * XORs their hashes.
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
    /// Summary description for bwActMediaSeek.
    /// </summary>
	public sealed class bwActMediaSeek : bwAction
	{
        public const string XML_NODE_NAME = "media_seek";
        private bwValueRef m_oObjRef;
        /// <summary>
        /// Stored as given with no range check; it stays 0 when the position attribute is missing.
        /// </summary>
        private int m_nPosition = 0;

        public bwActMediaSeek()
            : base()
		{

		}

        public bwActMediaSeek(string strObjectRef,
                              int nPosition,
                              eValueType type = eValueType.str)
            : base()
		{
            m_oObjRef = new bwValueRef(type, strObjectRef);
			m_nPosition = nPosition;
		}

        [XmlAttribute("position")]
        public int Position
        {
            get { return m_nPosition; }
            set { m_nPosition = value; }
        }

        [XmlElement("objref")]
        [JsonProperty(PropertyName = "objRef")]
        public bwValueRef ObjectRef
        {
            get { return m_oObjRef; }
            set { m_oObjRef = value; }
        }

        public override bool Equals(object obj)
        {
            var objOther = obj as bwActMediaSeek;
            if (objOther == null)
                return false;

            var bEqual = ((ObjectRef == objOther.ObjectRef) && 
                            (Position == objOther.Position));

            return bEqual;
        }

        public override int GetHashCode()
        {
            // An int hashes to its own value, so the position is XORed straight into the
            // reference's hash.
            return (ObjectRef.GetHashCode() ^ Position.GetHashCode());
        }
	}
}
