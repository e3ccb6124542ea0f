using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Events.Object.Slide {
	/// <summary>
	/// Action triggered when a map flow is ending and is finishing the demonstration.
	/// </summary>
	public sealed class bwEvtFinishSlide : bwEvent {
		/// <summary>
		/// Constant for the name of the node in an XML document when this object is serialized.
		/// </summary>
		[XmlIgnore]
		public const string XML_NODE_NAME = "onfinishslide";
	}
}
