namespace Zaldaren.Bridgewater.Player.Events {
	using System.Xml.Serialization;
	using Newtonsoft.Json;

	/// <summary>
	/// Event raised when an object's property has been changed.
	/// </summary>
	public sealed class bwEvtPropertyChange : bwEvent {
		/// <summary>
		/// Constant for the name of the node in an XML document when this object is serialized.
		/// </summary>
		[XmlIgnore]
		public const string XML_NODE_NAME = "onpropchanged";

		// Store which property
		private string m_strPropName = "";
		// Store the object this affects.
		private string m_strObjRef = "";

		/// <summary>
		/// Public empty constructor for serialization.
		/// </summary>
		public bwEvtPropertyChange() { }

		/// <summary>
		/// Public constructor.
		/// </summary>
		/// <param name="strObjRef">Object where property has been changed on it.</param>
		/// <param name="strProperyName">Name of the property.</param>
		public bwEvtPropertyChange(string strObjRef, string strProperyName) {
			m_strPropName = strProperyName;
			m_strObjRef = strObjRef;
		}

		#region Accessors

		/// <summary>
		/// Gets or sets the object reference.
		/// </summary>
		[XmlAttribute("objref")]
		[JsonProperty(PropertyName = "objRef")]
		public string ObjectRef {
			get { return m_strObjRef; }
			set { m_strObjRef = value; }
		}

		/// <summary>
		/// Gets or sets the property which was changed.
		/// </summary>
		[XmlAttribute("propname")]
		[JsonProperty(PropertyName = "propname")]
		public string PropertyName {
			get { return m_strPropName; }
			set { m_strPropName = value; }
		}

		/// <summary>
		/// Taken from http://msdn.microsoft.com/en-us/library/system.object.equals.aspx
		/// </summary>
		/// <returns>True if objects are the same.</returns>
		public override bool Equals(object obj) {
			bwEvtPropertyChange tempEvent = obj as bwEvtPropertyChange;
			// Both the object reference and the property name must match. Tag and the actions are
			// not compared.
			return ((object)tempEvent != null && (ObjectRef == tempEvent.ObjectRef && PropertyName == tempEvent.PropertyName));
		}

		/// <summary>
		/// Gets the hash code for this object.
		/// </summary>
		public override int GetHashCode() {
			// Both strings must be non-null. The hashes are added, so overflow wraps silently in
			// an unchecked context, which is harmless for a hash.
			return ObjectRef.GetHashCode() + PropertyName.GetHashCode();
		}

		#endregion Accessors
	}
}
