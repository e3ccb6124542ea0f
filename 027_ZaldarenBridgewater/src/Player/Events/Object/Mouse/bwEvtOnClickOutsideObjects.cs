namespace Zaldaren.Bridgewater.Player.Events.Object.Mouse {
	using System.Collections.Generic;
	using System.Xml.Serialization;
	using Zaldaren.Bridgewater.Player.Objects;

	/// <summary>
	/// Action triggered when an object is being clicked and released, but outside of the collection of objects for this action.
	/// </summary>
	public sealed class bwEvtOnClickOutsideObjects : bwEvent {
		/// <summary>
		/// Constant for the name of the node in an XML document when this object is serialized.
		/// </summary>
		[XmlIgnore]
		public const string XML_NODE_NAME = "onclickoutsideobjects";

		/// <summary>
		/// Contains the tag which contains objects.
		/// </summary>
		[XmlIgnore]
		public const string XML_CHILD_NAME = "objref";

		// Store the collection of objects to detect.
		private List<bwValueRef> m_lObjects;

		/// <summary>
		/// Public constructor.
		/// </summary>
		public bwEvtOnClickOutsideObjects() {
			m_lObjects = new List<bwValueRef>();
		}

		#region Accessors

		/// <summary>
		/// Gets or sets the objects to detect clicks outside of.
		/// </summary>
		[XmlArray("objects")]
		[XmlArrayItem(typeof(bwValueRef), ElementName = XML_CHILD_NAME)]
		public List<bwValueRef> Objects {
			get { return m_lObjects; }
			set { m_lObjects = value; }
		}

		/// <summary>
		/// Taken from http://msdn.microsoft.com/en-us/library/system.object.equals.aspx
		/// </summary>
		/// <returns>True if objects are the same.</returns>
		public override bool Equals(object obj) {
			int i;
			bool bResult = false;
			bwEvtOnClickOutsideObjects tTest = obj as bwEvtOnClickOutsideObjects;

			// Objects must be non-null on both sides. The constructor creates an empty list, but
			// the setter accepts null.
			if (tTest != null && Objects.Count == tTest.Objects.Count) {
				bResult = true;

				// Loop through the target list to find a match.
				for (i = 0; i < Objects.Count; i++) {
					// Each reference is looked up by its own Equals, in any order. Duplicates are
					// not counted, the same as in the collision events.
					if (tTest.Objects.Find(valueref => valueref.Equals(Objects[i])) == null
						|| Objects.Find(valueref => valueref.Equals(tTest.Objects[i])) == null) {
						bResult = false;
						break;
					}
				}
			}

			return bResult;
		}


		/// <summary>
		/// Gets the hash code for this object.
		/// </summary>
		public override int GetHashCode() {
			// Only the count and the objects take part, the same as in Equals.
			int nHash = Objects.Count;

			// XOR with the hash code of each distinct target.
			for (int i = 0; i < Objects.Count; i++) {
				if (Objects.FindIndex(valueref => valueref.Equals(Objects[i])) == i) {
					nHash ^= Objects[i].GetHashCode();
				}
			}

			return nHash;
		}
		#endregion Accessors
	}
}
