using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Conditions {
	/// <summary>
	/// Contains a collection of conditions which much all be true. The returned condition is always true.
	/// </summary>
	public sealed class bwAnd : bwConditionGroup {
		/// <summary>
		/// Constant for the name of the node in an XML document when this object is serialized.
		/// </summary>
		[XmlIgnore]
		public const string XML_NODE_NAME = "and";
	}
}
