using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Events.Object.Slide {
	/// <summary>
	/// Action triggered when a map flow has reached the previous slide, as opposed to OnBeforeSlideIn being called whenever a slide
	/// is navigated to.
	/// </summary>
	public sealed class bwEvtPrevSlide : bwEvent {
		/// <summary>
		/// Constant for the name of the node in an XML document when this object is serialized.
		/// </summary>
		[XmlIgnore]
		public const string XML_NODE_NAME = "onprevslide";
	}
}
