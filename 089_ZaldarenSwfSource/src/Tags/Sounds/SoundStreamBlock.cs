/*
 * Base for sound stream block tags (tag 19), with the tag length computed automatically.
 */
namespace Zaldaren.SwfSource.Tags.Sounds
{
	public abstract class SoundStreamBlock : TagBase
	{
        protected SoundStreamBlock() : base(19)
		{
			AutoCalcLength = true;
        }
    }
}
