namespace Zaldaren.Bridgewater.Player.Events.Object {
	using System.Collections.Generic;
	using System.Xml.Serialization;
	/// <summary>
	/// Action triggered when an object is colliding with another.
	/// </summary>
	public class bwEvtCollisionBase : bwEvent {

		// Store an ordered list of valid intersection mask targets for this event.
		private List<string> m_lTargets;

		/// <summary>
		/// Public empty constructor for serialization.
		/// </summary>
		public bwEvtCollisionBase() { }

		#region Accessors

		/// <summary>
		/// Gets or sets all targeted object ref strings.
		/// </summary>
		[XmlArray("targets")]
		[XmlArrayItem(typeof(string),ElementName="target")]
		public List<string> Targets {
			get { return m_lTargets; }
			set { m_lTargets = value; }
		}

		/// <summary>
		/// Taken from http://msdn.microsoft.com/en-us/library/system.object.equals.aspx
		/// </summary>
		/// <returns>True if objects are the same.</returns>
		public override bool Equals(object obj) {
			int i;
			bool bResult = false;

			// The base check requires the exact same runtime type and the same Tag reference, so a
			// start event never equals an end event.
			if (base.Equals(obj)) {
				bwEvtCollisionBase tTest = obj as bwEvtCollisionBase;
				List<string> lMine = Targets ?? new List<string>();
				List<string> lTheirs = ((object)tTest != null ? tTest.Targets : null) ?? new List<string>();

				// A null target list is treated as empty, since it is never initialised here.
				if ((object)tTest != null && lMine.Count == lTheirs.Count) {
					bResult = true;

					// Loop through the target list to find a match.
					for (i = 0; i < lMine.Count; i++) {
						// Each target must occur the same number of times in both lists, so
						// order is ignored but duplicates are counted.
						string sTarget = lMine[i];
						if (lTheirs.FindAll(str => str == sTarget).Count != lMine.FindAll(str => str == sTarget).Count) {
							bResult = false;
							break;
						}
					}
				}
			}

			return bResult;
		}

		/// <summary>
		/// Gets the hash code for this object.
		/// </summary>
		public override int GetHashCode() {
			int nHash = base.GetHashCode();

			// XOR with the base hash code and all targets.
			for (int i = 0; Targets != null && i < Targets.Count; i++) {
				// XOR ignores order, and a pair of identical targets cancels out. For example,
				// ["a","a"] hashes the same as [].
				nHash ^= Targets[i].GetHashCode();
			}

			return nHash;
		}
		#endregion Accessors
	}
}
