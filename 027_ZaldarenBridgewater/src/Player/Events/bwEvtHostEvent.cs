using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Events {
	/// <summary>
	/// Custom event raised by some third party control.
	/// </summary>
	public sealed class bwEvtHostEvent : bwEvent {
		/// <summary>
		/// Constant for the name of the node in an XML document when this object is serialized.
		/// </summary>
		[XmlIgnore]
		public const string XML_NODE_NAME = "onhostevent";

		// Store its name.
		private string m_strEventName = "";

		/// <summary>
		/// Public empty constructor.
		/// </summary>
		public bwEvtHostEvent() { }

		/// <summary>
		/// Public constructor.
		/// </summary>
		/// <param name="strEventName"></param>
		public bwEvtHostEvent(string strEventName) {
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
			bwEvtHostEvent tempEvent = obj as bwEvtHostEvent;
			// Only the event name decides equality, matching GetHashCode below. The actions and
			// Tag play no part.
			return ((object)tempEvent != null && EventName == tempEvent.EventName);
		}

		/// <summary>
		/// Gets the hash code for this object.
		/// </summary>
		public override int GetHashCode() {
			// Assigning null to EventName makes this throw, so the name should stay non-null while
			// the event sits in a hashed collection.
			return EventName.GetHashCode();
		}

		#endregion Accessors
	}
}
