/*
 * Holds a name, a value type and a value stored as a string. XML writes the raw string in the
 * value attribute, while JSON hides it and writes JsonValue instead, which is built from Type and
 * Value.
 */
#region namespace
using System;
using System.Xml.Serialization;

using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Serialization.Json.Converters;

using Newtonsoft.Json;
#endregion namespace

namespace Zaldaren.Bridgewater.Player.Actions
{
	/// <summary>
	/// Summary description for bwNamedValueRef.
	/// </summary>
	public sealed class bwNamedValueRef : bwInfiniteLifetimeMarshalByRefObject
	{
		private string m_strName = "";
		/// <summary>
		/// Defaults are an empty name and value with type str, so a parameterless instance
		/// serializes empty strings rather than nulls.
		/// </summary>
		private eValueType m_vtType = eValueType.str;
		private string m_strValue = "";

		public bwNamedValueRef()
		{
		}

		public bwNamedValueRef(string strName, eValueType vtType, string strValue)
		{
			m_strName = strName;
			m_vtType = vtType;
			m_strValue = strValue;
		}

		[XmlAttribute("name")]
		public string Name
		{
			get { return m_strName; }
			set { m_strName = value; }
		}

		[XmlAttribute("type")]
		public eValueType Type
		{
			get { return m_vtType; }
			set { m_vtType = value; }
		}

		/// <summary>
		/// The value assigned to the iterable's variable.
		/// </summary>
		[JsonIgnore]
		[XmlAttribute("value")]
		public string Value
		{
			get { return m_strValue; }
			set { m_strValue = value; }
		}

		/// <summary>
        /// The JSON representation of the value.
        /// </summary>
		[XmlIgnore]
		[JsonProperty(PropertyName = "value")]
		[JsonConverter(typeof(JsonDynamicValueConverter))]
		public object JsonValue
		{
			// Read-only and recomputed on each read by eValueTypeJsonSerializer.SerializeForJson
			// from the current Type and Value, then written through JsonDynamicValueConverter.
			get { return eValueTypeJsonSerializer.SerializeForJson(this.Type, this.Value); }
		}
	}
}
