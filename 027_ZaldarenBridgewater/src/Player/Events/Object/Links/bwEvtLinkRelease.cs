namespace Zaldaren.Bridgewater.Player.Events.Object.Links {
	using System.Xml.Serialization;

	/// <summary>
	/// Action triggered when a link is being released in the slide map.
	/// </summary>
	public sealed class bwEvtLinkRelease : bwEvtLink {
		/// <summary>
		/// Constant for the name of the node in an XML document when this object is serialized.
		/// </summary>
		[XmlIgnore]
		public const string XML_NODE_NAME = "onlinkrelease";

		/// <summary>
		/// Public empty constructor for serialization.
		/// </summary>
		public bwEvtLinkRelease() { }

		/// <summary>
		/// Public constructor.
		/// </summary>
		public bwEvtLinkRelease(string strLinkId) : base(strLinkId) { }
	}
}
