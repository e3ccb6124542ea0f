using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Events.Object.Mouse {
	/// <summary>
	/// Action triggered when a user mouses over an object.
	/// </summary>
	public sealed class bwEvtRollover : bwEvent {
		/// <summary>
		/// Constant for the name of the node in an XML document when this object is serialized.
		/// </summary>
		[XmlIgnore]
		public const string XML_NODE_NAME = "onrollover";
	}
}
