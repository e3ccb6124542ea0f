namespace Zaldaren.Bridgewater.Player.Events.Object.Links {
	using System.Xml.Serialization;

	/// <summary>
	/// Action triggered when a link is being moused off in the slide map.
	/// </summary>
	public sealed class bwEvtLinkRollout : bwEvtLink {
		/// <summary>
		/// Constant for the name of the node in an XML document when this object is serialized.
		/// </summary>
		[XmlIgnore]
		public const string XML_NODE_NAME = "onlinkrollout";

		/// <summary>
		/// Public empty constructor for serialization.
		/// </summary>
		public bwEvtLinkRollout() { }

		/// <summary>
		/// Public constructor.
		/// </summary>
		public bwEvtLinkRollout(string strLinkId) : base(strLinkId) { }

		/// <summary>
		/// Taken from http://msdn.microsoft.com/en-us/library/system.object.equals.aspx
		/// </summary>
		/// <returns>True if objects are the same.</returns>
		public override bool Equals(object obj) {
			bwEvtLinkRollout tempEvent = obj as bwEvtLinkRollout;
			// The cast narrows to this type, so a rollout never equals a press or release with the
			// same ID. Those use the base comparison, which ignores the type.
			return ((object)tempEvent != null && LinkId == tempEvent.LinkId);
		}

		/// <summary>
		/// Gets the hash code for this object.
		/// </summary>
		public override int GetHashCode() { 
			// The hash is kept in step with the type-specific Equals above. Events with the same
			// ID share a hash across link types.
			return LinkId.GetHashCode();
		}
	}
}
