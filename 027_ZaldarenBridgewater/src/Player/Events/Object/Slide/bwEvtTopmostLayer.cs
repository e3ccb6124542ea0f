using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Events.Object.Slide {
	/// <summary>
	/// Attached to an object (in most cases a button) and is raised when the object appears OVER another as you put the cursor between
	/// one to the other, including moving it in front of another in Z-Order.
	/// </summary>
	public sealed class bwEvtTopmostLayer : bwEvent {
		/// <summary>
		/// Constant for the name of the node in an XML document when this object is serialized.
		/// </summary>
		[XmlIgnore]
		public const string XML_NODE_NAME = "ontopmostlayer";
	}
}
