namespace Zaldaren.Bridgewater.Player.Events.Object.Links {
	using System;
	using System.Xml.Serialization;
	using Newtonsoft.Json;
	/// <summary>
	/// Base for actions triggered by a link in the slide map.
	/// </summary>
	public class bwEvtLink : bwEvent {
		// Store the link's unique ID.
		private string m_strLinkId = "";

		/// <summary>
		/// Public empty constructor for serialization.
		/// </summary>
		public bwEvtLink() { }

		/// <summary>
		/// Public constructor.
		/// </summary>
		public bwEvtLink(string strLinkId) {
			// HTML5 will crash without this check.
			if (string.IsNullOrEmpty(strLinkId)) {
				// Null and empty IDs are both rejected. The parameterless constructor leaves an
				// empty ID for the serializer to fill.
				throw new ArgumentNullException("strLinkId");
			}

			m_strLinkId = strLinkId;
		}

		#region Accessors

		/// <summary>
		/// Gets or sets the link's unique ID.
		/// </summary>
		[XmlAttribute("triggerid")]
		[JsonProperty(PropertyName = "triggerid")]
		public string LinkId {
			get { return m_strLinkId; }
			set {
				if (string.IsNullOrEmpty(value)) {
					// The setter enforces the same rule as the constructor, so deserialized input
					// with an empty triggerid throws.
					throw new ArgumentNullException("LinkId");
				}

				m_strLinkId = value;
			}
		}

		/// <summary>
		/// Taken from http://msdn.microsoft.com/en-us/library/system.object.equals.aspx
		/// </summary>
		/// <returns>True if objects are the same.</returns>
		public override bool Equals(object obj) {
			bwEvtLink tempEvent = obj as bwEvtLink;
			// Any link subclass with the same ID counts as equal here, because the cast is to the
			// base link type.
			return ((object)tempEvent != null && LinkId == tempEvent.LinkId);
		}

		/// <summary>
		/// Gets the hash code for this object.
		/// </summary>
		public override int GetHashCode() {
			// Safe for set IDs, though an instance made with the parameterless constructor hashes
			// its empty default ID.
			return LinkId.GetHashCode();
		}

		#endregion Accessors
	}
}
