namespace Zaldaren.Bridgewater.Player.Events.Object {
	using System.Xml.Serialization;
	using Newtonsoft.Json;

	/// <summary>
	/// Action triggered when an object has animated from one location to the next or the current animation has been finished.
	/// </summary>
	public sealed class bwEvtAnimationComplete : bwEvent {
		/// <summary>
		/// Constant for the name of the node in an XML document when this object is serialized.
		/// </summary>
		[XmlIgnore]
		public const string XML_NODE_NAME = "onanimationcomplete";

		// Store the type of animation has reached its peak.
		private bool m_bReverse;
		// Store the ID of the animation that has finished.
		private string m_strId = "";

		/// <summary>
		/// Public empty constructor.
		/// </summary>
		public bwEvtAnimationComplete() { }

		/// <summary>
		/// Public constructor.
		/// </summary>
		/// <param name="strAnimationId">Id of the animation the match this event.</param>
		public bwEvtAnimationComplete(string strAnimationId, bool bReverse) {
			m_strId     = strAnimationId;
			m_bReverse  = bReverse;
		}

		/// <summary>
		/// Taken from http://msdn.microsoft.com/en-us/library/system.object.equals.aspx
		/// </summary>
		/// <returns>True if objects are the same.</returns>
		public override bool Equals(object obj) {
			// The base check requires the exact same type and the same Tag reference before the ID
			// and direction are compared.
			if (base.Equals(obj)) {
				bwEvtAnimationComplete evt = (bwEvtAnimationComplete)obj;

				// The IDs are compared ordinally, so case matters. AnimationId must not be null on
				// the other event.
				if (evt.AnimationId.Equals(AnimationId, System.StringComparison.Ordinal)) {
					// The same ID with opposite directions gives two distinct events, one watching
					// the way in and one the way out.
					return evt.Reverse.Equals(Reverse);
				} else {
					return false;
				}
			} else {
				return false;
			}
		}

		/// <summary>
		/// Gets the hash code for this object.
		/// </summary>
		public override int GetHashCode() {
			// The base hash is included, so two equal events must also give the same base hash for
			// hashed lookups to find them.
			return base.GetHashCode() + AnimationId.GetHashCode() + Reverse.GetHashCode();
		}

		#region Accessors

		/// <summary>
		/// Gets or sets the ID of the animation that has completed.
		/// </summary>
		[XmlAttribute("id")]
		[JsonProperty(PropertyName = "id")]
		public string AnimationId {
			get { return m_strId; }
			set { m_strId = value; }
		}

		/// <summary>
		/// Gets or sets the type of animation being watched for completion.
		/// True indicates its moving out, false indicates its heading in.
		/// </summary>
		[XmlAttribute("reverse")]
		public bool Reverse {
			get { return m_bReverse; }
			set { m_bReverse = value; }
		}

		#endregion Accessors

	}
}
