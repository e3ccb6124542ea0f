namespace Zaldaren.Bridgewater.Player.Events.Object {
	using System.Xml.Serialization;

	/// <summary>
	/// Custom event raised by some third party control.
	/// </summary>
	public sealed class bwEvtCustomObject : bwEvent {
		/// <summary>
		/// Constant for the name of the node in an XML document when this object is serialized.
		/// </summary>
		[XmlIgnore]
		public const string XML_NODE_NAME = "onobjectevent";

		// Store its name.
		private string m_strEventName = "";

		/// <summary>
		/// Public empty constructor.
		/// </summary>
		public bwEvtCustomObject() { }

		/// <summary>
		/// Public constructor.
		/// </summary>
		/// <param name="strEventName"></param>
		public bwEvtCustomObject(string strEventName) {
			m_strEventName = strEventName;
		}

		#region Accessors

		/// <summary>
		/// Gets or sets the event name.
		/// </summary>
		[XmlAttribute("eventname")]
		public string EventName {
			get { return m_strEventName; }
			set { m_strEventName = value; }
		}

		/// <summary>
		/// Taken from http://msdn.microsoft.com/en-us/library/system.object.equals.aspx
		/// </summary>
		/// <returns>True if objects are the same.</returns>
		public override bool Equals(object obj) {
			bwEvtCustomObject tempEvent = obj as bwEvtCustomObject;
			// Only the event name is compared, so custom object events with the same name are
			// interchangeable as keys.
			return ((object)tempEvent != null && EventName == tempEvent.EventName);
		}

		/// <summary>
		/// Gets the hash code for this object.
		/// </summary>
		public override int GetHashCode() {
			// EventName must not be null. The constructor argument is stored unchecked.
			return EventName.GetHashCode();
		}

		#endregion Accessors
	}
}
