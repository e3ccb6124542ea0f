namespace Zaldaren.Bridgewater.Player.Events.Object.Links {
	using System.Xml.Serialization;

	/// <summary>
	/// Action triggered when a link is being moused over in the slide map.
	/// </summary>
	public sealed class bwEvtLinkRollover : bwEvtLink {
		/// <summary>
		/// Constant for the name of the node in an XML document when this object is serialized.
		/// </summary>
		[XmlIgnore]
		public const string XML_NODE_NAME = "onlinkrollover";

		/// <summary>
		/// Public empty constructor for serialization.
		/// </summary>
		public bwEvtLinkRollover() { }

		/// <summary>
		/// Public constructor.
		/// </summary>
		public bwEvtLinkRollover(string strLinkId) : base(strLinkId) { }
		
		/// <summary>
		/// Taken from http://msdn.microsoft.com/en-us/library/system.object.equals.aspx
		/// </summary>
		/// <returns>True if objects are the same.</returns>
		public override bool Equals(object obj) {
			bwEvtLinkRollover tempEvent = obj as bwEvtLinkRollover;
			// Only another rollover with the same link ID is equal, even though the base
			// comparison would accept any link type.
			return ((object)tempEvent != null && LinkId == tempEvent.LinkId);
		}

		/// <summary>
		/// Gets the hash code for this object.
		/// </summary>
		public override int GetHashCode() { 
			// The hash is the link ID alone, consistent with the Equals above.
			return LinkId.GetHashCode();
		}
	}
}
