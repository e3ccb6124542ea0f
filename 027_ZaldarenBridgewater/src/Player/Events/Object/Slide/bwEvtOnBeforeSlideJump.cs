using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Events.Object.Slide {
	/// <summary>
	/// Action triggered before jumping to another slide.
	/// </summary>
	public sealed class bwEvtOnBeforeSlideJump : bwEvent {
		/// <summary>
		/// Constant for the name of the node in an XML document when this object is serialized.
		/// </summary>
		[XmlIgnore]
		public const string XML_NODE_NAME = "onbeforeslidejump";
	}
}
