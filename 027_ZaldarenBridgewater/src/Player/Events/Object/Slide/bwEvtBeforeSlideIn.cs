using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Events.Object.Slide {
	/// <summary>
	/// Action triggered whenever a slide is navigated to, before it is shown.
	/// </summary>
	public sealed class bwEvtBeforeSlideIn : bwEvent {
		/// <summary>
		/// Constant for the name of the node in an XML document when this object is serialized.
		/// </summary>
		[XmlIgnore]
		public const string XML_NODE_NAME = "onbeforeslidein";
	}
}
