namespace Zaldaren.Bridgewater.Player.Mobile {
	using System.Collections.Generic;
	using System.Xml.Serialization;
	using Newtonsoft.Json;

	/// <summary>
	/// Used to contain a collection of masks that are used only by this particular player instance.
	/// This is generated from the Publishing engine on the server.
	/// </summary>
	public sealed class bwMaskLib : bwInfiniteLifetimeMarshalByRefObject {

		// Store all the masks.
		private List<bwPngMaskData> m_lMasks;
		System.Threading.ReaderWriterLockSlim cacheLock = new System.Threading.ReaderWriterLockSlim();
		/// <summary>
		/// Public empty constructor.
		/// </summary>
		public bwMaskLib() {
			m_lMasks = new List<bwPngMaskData>();
		}

		/// <summary>
		/// Add a new mask to this library.
		/// </summary>
		/// <param name="strFilename">Relative path of the PNG to render.</param>
		/// <param name="strMask">Base64 encoded mask data.</param>
		public bwPngMaskData AddMask(string strFilename, string strMask) {
			// The upgradeable read lock lets only one caller at a time run lookup-then-add, so two
			// callers adding the same filename cannot both miss and insert it twice. Plain readers
			// can still run alongside it.
			cacheLock.EnterUpgradeableReadLock();
			try
            {
				// Filenames are unique in the library. A repeat call returns the mask already
				// stored, and the new mask string is ignored.
				bwPngMaskData mask = GetMaskByName(strFilename);

				if (mask == null)
				{
					// Upgrading to a write lock is allowed only while the upgradeable read lock is
					// held, so this must stay inside the outer try.
					cacheLock.EnterWriteLock();
					try
					{
						mask = new bwPngMaskData(strFilename, strMask);
						// The index is the list position at insertion time. With three masks
						// stored, the next one gets Index 3, so Index and position stay the same
						// as long as masks are only appended.
						mask.Index = m_lMasks.Count;
						m_lMasks.Add(mask);
					}
					finally
					{
						cacheLock.ExitWriteLock();
					}
				}
				return mask;
			}
			finally
            {
				cacheLock.ExitUpgradeableReadLock();
			}						
		}

		/// <summary>
		/// Get a mask in this library by using its filename as an identifier.
		/// </summary>
		/// <param name="strFilename">Image's filename.</param>
		/// <returns>Returns NULL if no mask data was available.</returns>
		private bwPngMaskData GetMaskByName(string strFilename) {
			// The filename match is an exact, case-sensitive string comparison. Masks loaded
			// through the serializer have no Filename, because it is ignored in XML and JSON, so
			// they never match here.
			return m_lMasks.Find(var => var.Filename == strFilename);
		}
		#region Accessors

		/// <summary>
		/// Gets or sets all the mask data contain within this library.
		/// </summary>
		[XmlElement(typeof(bwPngMaskData), ElementName = bwPngMaskData.XML_NODE_NAME)]
		[JsonProperty(bwPngMaskData.XML_NODE_NAME)]
		public List<bwPngMaskData> Masks {
			get { return m_lMasks; }
			// Setting the list bypasses the lock and the index assignment, so any indexes come
			// from the assigned data as it stands.
			set { m_lMasks = value; }
		}

		#endregion Accessors

	}
}
