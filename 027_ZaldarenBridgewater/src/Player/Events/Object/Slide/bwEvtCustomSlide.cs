namespace Zaldaren.Bridgewater.Player.Events.Object.Slide {
	using System.Xml.Serialization;

	/// <summary>
	/// Custom event raised by some third party control.
	/// </summary>
	public sealed class bwEvtCustomSlide : bwEvent {
		/// <summary>
		/// Constant for the name of the node in an XML document when this object is serialized.
		/// </summary>
		[XmlIgnore]
		public const string XML_NODE_NAME = "oncustomslideevent";

		// Store its unique ID.
		private string m_strId = "";

		/// <summary>
		/// Public empty constructor.
		/// </summary>
		public bwEvtCustomSlide() { }

		/// <summary>
		/// Public constructor.
		/// </summary>
		/// <param name="strEventId"></param>
		public bwEvtCustomSlide(string strEventId) {
			// The ID is stored unchecked. Equality here is the base rule of same type and same
			// Tag, not the ID.
			m_strId = strEventId;
		}

		#region Accessors

		/// <summary>
		/// Gets or sets the event ID.
		/// </summary>
		[XmlAttribute("id")]
		public string Id {
			get { return m_strId; }
			set { m_strId = value; }
		}

		#endregion Accessors
	}
}
