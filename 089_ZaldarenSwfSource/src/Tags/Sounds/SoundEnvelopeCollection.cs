/*
 * Typed CollectionBase wrapper holding the envelope points of a SoundInfo in order; SoundInfo
 * writes their count and then each point in the order stored here.
 */
using System.Collections;

namespace Zaldaren.SwfSource.Tags.Sounds
{
	public sealed class SoundEnvelopeCollection : CollectionBase
	{
		public int Add(SoundEnvelope r)
		{
			return List.Add(r);
		}

		public void Insert(int i, SoundEnvelope r)
		{
			List.Insert(i,r);
		}

		public void Remove(SoundEnvelope r)
		{
			List.Remove(r);
		}

		public int IndexOf(SoundEnvelope r)
		{
			return List.IndexOf(r);
		}

		public bool Contains(SoundEnvelope r)
		{
			return List.Contains(r);
		}

		public SoundEnvelope this[int i]
		{
			get { return (SoundEnvelope) List[i]; }
			set { List[i] = value; }
		}
	}
}
