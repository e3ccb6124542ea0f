using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Events.Object.Mouse {
	/// <summary>
	/// Action triggered when an object is being released.
	/// </summary>
	public sealed class bwEvtRelease : bwEvent {
		/// <summary>
		/// Constant for the name of the node in an XML document when this object is serialized.
		/// </summary>
		[XmlIgnore]
		public const string XML_NODE_NAME = "onrelease";
	}
}
