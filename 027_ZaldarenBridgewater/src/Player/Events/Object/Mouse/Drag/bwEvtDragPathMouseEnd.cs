using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Events.Object.Mouse.Drag {
	/// <summary>
	/// Action triggered when an object has beemn dragged and released.
	/// </summary>
	public sealed class bwEvtDragPathMouseEnd : bwEvent {
		/// <summary>
		/// Constant for the name of the node in an XML document when this object is serialized.
		/// </summary>
		[XmlIgnore]
		public const string XML_NODE_NAME = "ondragpathmouseend";
	}
}
