/*
 * Describes, as serializable data, a pair of response values added to a quiz interaction, each
 * kept as raw text plus an eValueType tag. XML writes the raw text and the types as attributes.
 * JSON skips the raw text and instead emits JsonValueA and JsonValueB, which
 * eValueTypeJsonSerializer derives from each type and text. Equality and hashing cover the
 * interaction id, both values and both types.
 */
using System;
using Zaldaren.Bridgewater.Player.Objects;
using Newtonsoft.Json;
using System.Xml;
using Zaldaren.Bridgewater.Serialization.Json.Converters;

namespace Zaldaren.Bridgewater.Player.Actions.Quizzing
{
    /// <summary>
    /// Action: Adds a response string to match either true/false for choice interactions
    /// </summary>
    public sealed class bwActAddPairResponse
        : bwAction
    {
        public bwActAddPairResponse() { }
        public bwActAddPairResponse(string strInteractionId, string strValueA, string strValueB, eValueType eTypeA = eValueType.str, eValueType eTypeB = eValueType.str)
        {
            m_strInteractionId = strInteractionId;
            m_strValueA = strValueA;
            m_strValueB = strValueB;
            m_eTypeA = eTypeA;
            m_eTypeB = eTypeB;
        }

        public const string XML_NODE_NAME = "addpairresponse";

        /// <summary>
        /// With no JSON attribute here, Json.NET writes this property under its default name
        /// "InteractionId".
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("interactionid")]
        public string InteractionId
        {
            get { return m_strInteractionId; }
            set { m_strInteractionId = value; }
        }
        private string m_strInteractionId = "";

        /// <summary>
        /// Converts ValueA according to TypeA through eValueTypeJsonSerializer.Serialize, which is
        /// a different call from the SerializeForJson call behind JsonValueA.
        /// </summary>
        public object SerializeAsValueA()
        {
            return eValueTypeJsonSerializer.Serialize(TypeA, ValueA);
        }

        [System.Xml.Serialization.XmlAttribute("valuea")]
        [JsonIgnore()]
        public string ValueA
        {
            get { return m_strValueA; }
            set { m_strValueA = value; }
        }
        private string m_strValueA = "";

        /// <summary>
        /// This property has no setter and is excluded from XML, so it only supplies JSON output.
        /// It is recomputed from TypeA and ValueA on every read, so changing either one changes
        /// what is written.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        [JsonPropertyAttribute(PropertyName = "valuea")]
        [JsonConverter(typeof(JsonDynamicValueConverter))]
        public object JsonValueA
        {
            get { return eValueTypeJsonSerializer.SerializeForJson(TypeA, ValueA); }
        }

        [System.Xml.Serialization.XmlAttribute("typea")]
        [JsonPropertyAttribute(PropertyName = "typea")]
        public eValueType TypeA
        {
            get { return m_eTypeA; }
            set { m_eTypeA = value; }
        }
        private eValueType m_eTypeA = eValueType.str;

        /// <summary>
        /// Mirrors SerializeAsValueA for the second value and its type.
        /// </summary>
        public object SerializeAsValueB()
        {
            return eValueTypeJsonSerializer.Serialize(TypeB, ValueB);
        }

        [System.Xml.Serialization.XmlAttribute("valueb")]
        [JsonIgnore()]
        public string ValueB
        {
            get { return m_strValueB; }
            set { m_strValueB = value; }
        }
        private string m_strValueB = "";

        /// <summary>
        /// Same as JsonValueA, but computed from TypeB and ValueB.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        [JsonPropertyAttribute(PropertyName = "valueb")]
        [JsonConverter(typeof(JsonDynamicValueConverter))]
        public object JsonValueB
        {
            get { return eValueTypeJsonSerializer.SerializeForJson(TypeB, ValueB); }
        }

        [System.Xml.Serialization.XmlAttribute("typeb")]
        [JsonPropertyAttribute(PropertyName = "typeb")]
        public eValueType TypeB
        {
            get { return m_eTypeB; }
            set { m_eTypeB = value; }
        }
        private eValueType m_eTypeB = eValueType.str;

        public override bool Equals(object obj)
        {
            var act = obj as bwActAddPairResponse;
            if (act == null)
                return false;
            return this.InteractionId == act.InteractionId && this.TypeA == act.TypeA && this.TypeB == act.TypeB && 
                this.ValueA == act.ValueA && this.ValueB == act.ValueB;
        }
        /// <summary>
        /// XOR makes equal parts cancel. When TypeA equals TypeB their hashes drop out, and
        /// swapping ValueA with ValueB leaves the hash unchanged even though Equals then returns
        /// false.
        /// </summary>
        public override int GetHashCode()
        {
            return this.InteractionId.GetHashCode() ^ this.TypeA.GetHashCode() ^ this.TypeB.GetHashCode() ^
                this.ValueA.GetHashCode() ^ this.ValueB.GetHashCode();
        }

    }
}
