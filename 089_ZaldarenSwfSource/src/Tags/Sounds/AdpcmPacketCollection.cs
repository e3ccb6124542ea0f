/*
 * Typed wrapper over CollectionBase that keeps ADPCM packets in insertion order; the indexer casts
 * back to AdpcmPacket, and AdpcmSoundData writes the packets in this order.
 */
using System.Collections;

namespace Zaldaren.SwfSource.Tags.Sounds
{
	public sealed class AdpcmPacketCollection : CollectionBase
	{
		public int Add(AdpcmPacket r)
		{
			return List.Add(r);
		}

		public void Insert(int i, AdpcmPacket r)
		{
			List.Insert(i,r);
		}

		public void Remove(AdpcmPacket r)
		{
			List.Remove(r);
		}

		public int IndexOf(AdpcmPacket r)
		{
			return List.IndexOf(r);
		}

		public bool Contains(AdpcmPacket r)
		{
			return List.Contains(r);
		}

		public AdpcmPacket this[int i]
		{
			get { return (AdpcmPacket) List[i]; }
			set { List[i] = value; }
		}
	}
}
