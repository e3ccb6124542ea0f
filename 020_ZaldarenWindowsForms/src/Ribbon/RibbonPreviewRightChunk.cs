/*
 * Right-justified chunk whose layout is moved down by eight pixels and which paints no background
 * of its own.
 */
namespace Zaldaren.Windows.Forms.Ribbon
{
	using System.Drawing;
	using Zaldaren.Ribbon.Rendering;

	/// <summary>
	/// A right aligned Chunk for use in the PreviewPane.
	/// </summary>
	internal class RibbonPreviewRightChunk : RibbonChunk
	{
		private const int OffsetY = 8;

		public override bool RightJustified => true;

		protected override void LayoutCore()
		{
			base.LayoutCore();
			// The bounds shift down by OffsetY, while the viewport offset's Y is set to -OffsetY;
			// the X offset from the base layout is kept.
			bounds = new Rectangle(bounds.X, bounds.Y + OffsetY, bounds.Width, bounds.Height);


			Point p = ViewportOffsetCore;
			p.Y = -OffsetY;
			ViewportOffsetCore = p;
		}

		protected override void DrawBackground(RenderingContext context)
		{
		}
	}
}
