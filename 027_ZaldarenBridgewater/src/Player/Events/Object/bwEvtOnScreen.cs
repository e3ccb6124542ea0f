using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Events.Object {
	/// <summary>
	/// Action triggered when an object is being shown on or off the stage.
	/// </summary>
	public sealed class bwEvtOnScreen : bwEvent {
		/// <summary>
		/// Constant for the name of the node in an XML document when this object is serialized.
		/// </summary>
		[XmlIgnore]
		public const string XML_NODE_NAME = "ononscreen";
	}
}
