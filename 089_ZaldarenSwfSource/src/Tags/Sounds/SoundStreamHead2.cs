/*
 * Tag 45 stream head with the same layout as SoundStreamHead.
 */
namespace Zaldaren.SwfSource.Tags.Sounds
{
	public sealed class SoundStreamHead2 : SoundStreamHead
	{
		public SoundStreamHead2() : base(45)
		{
		}
	}
}
