/*
 * Supplies PartialAudioFrame objects through CountedPool, each built with the collector that
 * CountedPool provides.
 */
using Zaldaren.Replay.Model;

namespace Zaldaren.Replay.Platform
{
	internal class PartialAudioFramePool : CountedPool<PartialAudioFrame>
	{
		public PartialAudioFramePool(int limit)
			: base(limit)
		{
		}

		protected override PartialAudioFrame Create(IPoolCountedCollector<PartialAudioFrame> collector)
		{
			return new PartialAudioFrame(collector);
		}
	}
}
