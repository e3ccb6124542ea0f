using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Events.Object.Slide {
	/// <summary>
	/// Action triggered when the start button of a map flow is starting.
	/// </summary>
	public sealed class bwEvtSlideStart : bwEvent {
		/// <summary>
		/// Constant for the name of the node in an XML document when this object is serialized.
		/// </summary>
		[XmlIgnore]
		public const string XML_NODE_NAME = "onslidestart";
	}
}
