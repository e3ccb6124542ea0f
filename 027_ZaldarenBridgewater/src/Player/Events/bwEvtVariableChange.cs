namespace Zaldaren.Bridgewater.Player.Events {
	using System.Xml.Serialization;
	using Newtonsoft.Json;
	/// <summary>
	/// Action triggered when the value of a variable or a property has been changed.
	/// </summary>
	public sealed class bwEvtVariableChange : bwEvent {
		/// <summary>
		/// Constant for the name of the node in an XML document when this object is serialized.
		/// </summary>
		[XmlIgnore]
		public const string XML_NODE_NAME = "onvarchanged";

		// Store the priority this event is raised and processed as.
		private int m_nPriority;
		// Store the name of the variable this event is associated with.
		private string m_strVarName = "";

		/// <summary>
		/// Public empty constructor.
		/// </summary>
		public bwEvtVariableChange() { }

		/// <summary>
		/// Public constructor.
		/// </summary>
		/// <param name="strVarName">Variable to watch for changes.</param>
		public bwEvtVariableChange(string strVarName) {
			// Priority keeps its default of 0 unless it is set afterwards.
			m_strVarName = strVarName;
		}

		#region Accessors

		/// <summary>
		/// Gets or sets the associated variable name.
		/// </summary>
		[XmlAttribute("varname")]
		[JsonProperty(PropertyName = "varname")]
		public string VarName {
			get { return m_strVarName; }
			set { m_strVarName = value; }
		}

		/// <summary>
		/// Gets or sets the event's processing priority.
		/// </summary>
		[XmlAttribute("priority")]
		public int Priority {
			get { return m_nPriority; }
			set { m_nPriority = value; }
		}

		/// <summary>
		/// Taken from http://msdn.microsoft.com/en-us/library/system.object.equals.aspx
		/// </summary>
		/// <returns>True if objects are the same.</returns>
		public override bool Equals(object obj) {
			bwEvtVariableChange tempEvent = obj as bwEvtVariableChange;
			// Only the variable name is compared, so events on the same variable are equal even
			// when their priorities differ.
			return ((object)tempEvent != null && VarName == tempEvent.VarName);
		}

		/// <summary>
		/// Gets the hash code for this object.
		/// </summary>
		public override int GetHashCode() {
			// VarName must be non-null, or hashing throws. The default value is an empty string.
			return VarName.GetHashCode();
		}

		#endregion Accessors
	}
}
