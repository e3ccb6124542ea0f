using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Events {
	/// <summary>
	/// Custom event raised by some third party control.
	/// </summary>
	public sealed class bwEvtClientEvent : bwEvent {
		/// <summary>
		/// Constant for the name of the node in an XML document when this object is serialized.
		/// </summary>
		[XmlIgnore]
		public const string XML_NODE_NAME = "onclientevent";

		// Store its name.
		private string m_strEventName = "";

		/// <summary>
		/// Public empty constructor.
		/// </summary>
		public bwEvtClientEvent() { }

		/// <summary>
		/// Public constructor.
		/// </summary>
		/// <param name="strEventName"></param>
		public bwEvtClientEvent(string strEventName) {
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
			bwEvtClientEvent tempEvent = obj as bwEvtClientEvent;
			// Equality and hashing use only the event name. The actions and Tag are ignored, so
			// two client events with the same name collide in sets and dictionaries.
			return ((object)tempEvent != null && EventName == tempEvent.EventName);
		}

		/// <summary>
		/// Gets the hash code for this object.
		/// </summary>
		public override int GetHashCode() {
			// EventName must not be null, or hashing throws. The default value is an empty string.
			return EventName.GetHashCode();
		}

		#endregion Accessors
	}
}
