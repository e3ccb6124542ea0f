using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Events.Object {
	/// <summary>
	/// Action triggered when an object is colliding with another.
	/// </summary>
	public sealed class bwEvtCollisionStart : bwEvtCollisionBase {
		/// <summary>
		/// Constant for the name of the node in an XML document when this object is serialized.
		/// </summary>
		[XmlIgnore]
		public const string XML_NODE_NAME = "oncollisionstart";

		/// <summary>
		/// Public empty constructor for serialization.
		/// </summary>
		public bwEvtCollisionStart() { }
	}
}
