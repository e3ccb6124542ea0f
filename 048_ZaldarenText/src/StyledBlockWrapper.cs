/*
 * Wraps a block so its Style is the given style stacked ahead of the inner block's own style,
 * combined once at construction.
 */
namespace Zaldaren.Text
{
	internal class StyledBlockWrapper : BlockWrapper
	{
		public StyledBlockWrapper(IBlock inner, IBlockStyle blockStyle) : base(inner)
		{
			this.blockStyle = BlockStyles.Stacked(new IBlockStyle[]
			{
				blockStyle,
				inner.Style
			});
		}

		public override IBlockStyle Style
		{
			get
			{
				return this.blockStyle;
			}
		}

		private readonly IBlockStyle blockStyle;
	}
}
