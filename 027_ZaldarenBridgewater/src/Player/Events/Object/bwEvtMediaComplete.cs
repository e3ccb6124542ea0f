using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Events.Object {
	/// <summary>
	/// Media (audio, video or animation) marker.
	/// </summary>
	public sealed class bwEvtMediaComplete : bwEvent {
		/// <summary>
		/// Constant for the name of the node in an XML document when this object is serialized.
		/// </summary>
		[XmlIgnore]
		public const string XML_NODE_NAME = "onmediacomplete";
	}
}
