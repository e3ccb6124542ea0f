using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Events.Object {
	/// <summary>
	/// Action triggered when an object is focused, for example a text field.
	/// </summary>
	public sealed class bwEvtReceiveFocus : bwEvent {
		/// <summary>
		/// Constant for the name of the node in an XML document when this object is serialized.
		/// </summary>
		[XmlIgnore]
		public const string XML_NODE_NAME = "onreceivefocus";
	}
}
