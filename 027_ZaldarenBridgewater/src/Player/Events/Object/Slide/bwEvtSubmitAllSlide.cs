using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Events.Object.Slide {
	/// <summary>
	/// Action triggered when an illustrate project is using SCORM and a slide is being closed.
	/// Allows this event to provide SubmitAll interactions capabilities during closing.
	/// </summary>
	public sealed class bwEvtSubmitAllSlide : bwEvent {
		/// <summary>
		/// Constant for the name of the node in an XML document when this object is serialized.
		/// </summary>
		[XmlIgnore]
		public const string XML_NODE_NAME = "onsubmitallslide";
	}
}
