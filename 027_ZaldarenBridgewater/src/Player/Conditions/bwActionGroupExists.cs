namespace Zaldaren.Bridgewater.Player.Conditions {
	using System.Xml.Serialization;
	using Zaldaren.Bridgewater.Player.Objects;
	using Newtonsoft.Json;
	using Zaldaren.Bridgewater.Serialization.Json.Converters;

	/// <summary>
	/// Condition to check if an action group exists.
	/// </summary>
	public sealed class bwActionGroupExists : bwConditionStatement {
		/// <summary>
		/// Constant for the name of the node in an XML document when this object is serialized.
		/// </summary>
		[XmlIgnore]
		public const string XML_NODE_NAME = "actiongroupexists";

		// Store the type.
		private eValueType m_vType = eValueType.str;
		// Store the value.
		private string m_strValue = "";

		/// <summary>
		/// Empty constructor for serialization.
		/// </summary>
		public bwActionGroupExists() { }

		/// <summary>
		/// Public constructor.
		/// </summary>
		/// <param name="strValue">Object variable's value string.</param>
		/// <param name="vType">Object variable's type.</param>
		public bwActionGroupExists(string strValue, eValueType vType) {
			m_strValue = strValue;
			m_vType    = vType;
		}

		/// <summary>
		/// Convert this object into its true value type.
		/// </summary>
		/// <returns>Object value as its variable type cast.</returns>
		public object SerializeAsValue() {
			// Value is held as a string and converted according to Type, so the two must agree or
			// the conversion result depends on the serializer.
			return eValueTypeJsonSerializer.Serialize(Type, Value);
		}

		#region Accessors

		/// <summary>
		/// Gets or sets the object variable's value.
		/// </summary>
		[XmlAttribute("value")]
		[JsonIgnore]
		public string Value {
			get { return m_strValue; }
			set { m_strValue = value; }
		}

		/// <summary>
		/// Gets the object variable's value that can serialize to JSON correctly and is strongly typed.
		/// </summary>
		[XmlIgnore]
		[JsonProperty(PropertyName = "value")]
		[JsonConverter(typeof(JsonDynamicValueConverter))]
		public object JsonValue {
			get {
				// This is worked out on every read and is read-only, so JSON output is always
				// derived from Value and Type and never read back in.
				return eValueTypeJsonSerializer.SerializeForJson(Type, Value);
			}
		}

		/// <summary>
		/// Gets or sets the object variable's type.
		/// </summary>
		[XmlAttribute("type")]
		public eValueType Type {
			get { return m_vType; }
			set { m_vType = value; }
		}

		#endregion Accessors
	}
}
