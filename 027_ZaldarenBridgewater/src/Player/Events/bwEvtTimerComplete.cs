using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Events {
	/// <summary>
	/// Action triggered when the inbuilt millisecond timer has reached its limit.
	/// </summary>
	public sealed class bwEvtTimerComplete : bwEvent {
		/// <summary>
		/// Constant for the name of the node in an XML document when this object is serialized.
		/// </summary>
		[XmlIgnore]
		public const string XML_NODE_NAME = "timercomplete";
	}
}
