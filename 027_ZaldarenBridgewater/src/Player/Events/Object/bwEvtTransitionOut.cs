using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Events.Object {
	/// <summary>
	/// Action triggered when a state transition has been initiated and is starting.
	/// </summary>
	public sealed class bwEvtTransitionOut : bwEvent {
		/// <summary>
		/// Constant for the name of the node in an XML document when this object is serialized.
		/// </summary>
		[XmlIgnore]
		public const string XML_NODE_NAME = "ontransitionout";
	}
}
