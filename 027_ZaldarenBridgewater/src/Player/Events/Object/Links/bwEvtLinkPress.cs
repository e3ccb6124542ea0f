namespace Zaldaren.Bridgewater.Player.Events.Object.Links {
	using System.Xml.Serialization;

	/// <summary>
	/// Action triggered when a link is being pressed in the slide map.
	/// </summary>
	public sealed class bwEvtLinkPress : bwEvtLink {
		/// <summary>
		/// Constant for the name of the node in an XML document when this object is serialized.
		/// </summary>
		[XmlIgnore]
		public const string XML_NODE_NAME = "onlinkpress";

		/// <summary>
		/// Public empty constructor for serialization.
		/// </summary>
		public bwEvtLinkPress() { }

		/// <summary>
		/// Public constructor.
		/// </summary>
		public bwEvtLinkPress(string strLinkId) : base(strLinkId) { }
	}
}
