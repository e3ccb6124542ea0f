using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Events.Object.Slide {
	/// <summary>
	/// Action triggered when a slide is being swiped right on a mobile device.
	/// </summary>
	public sealed class bwEvtSwipeRight : bwEvent {
		/// <summary>
		/// Constant for the name of the node in an XML document when this object is serialized.
		/// </summary>
		[XmlIgnore]
		public const string XML_NODE_NAME = "onswiperight";
	}
}
