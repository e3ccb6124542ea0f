/*
 * Describes, as serializable data, a single response value added to a choice interaction, kept as
 * raw text plus an eValueType tag. XML stores the text and the type as attributes. JSON ignores
 * the raw text and writes JsonValue, which eValueTypeJsonSerializer computes from the type and
 * text on each read.
 */
using System;
using Zaldaren.Bridgewater.Player.Objects;
using Newtonsoft.Json;
using System.Xml;
using Zaldaren.Bridgewater.Serialization.Json.Converters;

namespace Zaldaren.Bridgewater.Player.Actions.Quizzing
{
    /// <summary>
    /// Action: Manually Adds a response string to match either true/false for choice interactions
    /// </summary>
    public sealed class bwActAddResponse
        : bwAction
    {
        public bwActAddResponse() { }
        public bwActAddResponse(string strInteractionId, string strValue, eValueType eType = eValueType.str)
        {
            m_strInteractionId = strInteractionId;
            m_strValue = strValue;
            m_eType = eType;
        }

        public const string XML_NODE_NAME = "addchoiceresponse";

        [System.Xml.Serialization.XmlAttribute("interactionid")]
        public string InteractionId
        {
            get { return m_strInteractionId; }
            set { m_strInteractionId = value; }
        }
        private string m_strInteractionId = "";

        /// <summary>
        /// Converts Value according to Type with eValueTypeJsonSerializer.Serialize, not the
        /// SerializeForJson call behind JsonValue.
        /// </summary>
        public object SerializeAsValue()
        {
            return eValueTypeJsonSerializer.Serialize(Type, Value);
        }

        [System.Xml.Serialization.XmlAttribute("value")]
        [JsonIgnore()]
        public string Value
        {
            get { return m_strValue; }
            set { m_strValue = value; }
        }
        private string m_strValue = "";

        /// <summary>
        /// This property is get-only and excluded from XML, so it only contributes JSON output
        /// through JsonDynamicValueConverter.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        [JsonPropertyAttribute(PropertyName = "value")]
        [JsonConverter(typeof(JsonDynamicValueConverter))]
        public object JsonValue
        {
            get { return eValueTypeJsonSerializer.SerializeForJson(Type, Value); }
        }

        /// <summary>
        /// Without a JSON attribute, Json.NET writes this property as "Type", and it writes
        /// InteractionId under its own name the same way.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("type")]
        public eValueType Type
        {
            get { return m_eType; }
            set { m_eType = value; }
        }
        private eValueType m_eType = eValueType.str;

        public override bool Equals(object obj)
        {
            var act = obj as bwActAddResponse;
            if (act == null)
                return false;
            return this.InteractionId == act.InteractionId && this.Value == act.Value && this.Type == act.Type;
        }
        /// <summary>
        /// Equal parts give equal hashes, so two actions that pass Equals also share this XOR of
        /// the three hashes.
        /// </summary>
        public override int GetHashCode()
        {
            return this.InteractionId.GetHashCode() ^ this.Value.GetHashCode() ^ this.Type.GetHashCode();
        }

    }
}
