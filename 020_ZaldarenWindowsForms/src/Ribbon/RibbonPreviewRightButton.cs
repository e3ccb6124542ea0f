namespace Zaldaren.Windows.Forms.Ribbon
{
	using System.Drawing;
	using Zaldaren.Ribbon.Rendering;

	/// <summary>
	/// A right alighned RibbonButton for use in the previewPane
	/// </summary>
	public class RibbonPreviewRightButton : RibbonButton
	{
		// Sizes and ofsets of the highlighturect
		private const int NoTextHighlightWidth = 39;
		private const int NoTextHighlightHeight = 45;

		// We need to compensate a few pixle's for missing space caused by a Chunk.
		private const int LayoutCoreOffset = 5;

		// Text offset
		private const int TextOffset = 13;

		protected override void DrawContent(RenderingContext context, DrawState state)
		{
			if (Image != null)
			{
				Rectangle bounds = Bounds;

				// Computer proper bounds for button icon
				int newWidth = Image.Width;
				int newHeight = Image.Height;

				// Centre the image: a 32x32 image in a 40x60 button sits at left+4, top+14, before
				// the extra downward offset.
				int newX = bounds.Left + ((bounds.Width - newWidth) / 2);
				int newY = bounds.Top + ((bounds.Height - newHeight) / 2);

				// Offset the icon down a couple pixles if the text is displayd below it
				newY += ShowText ? 2 : 10;

				Rectangle newBounds = new Rectangle(newX, newY, newWidth, newHeight);

				// Draw the icon
				context.Renderer.DrawImage(context, newBounds, Image, state);
			}
			else
			{
				base.DrawContent(context, state);
			}
		}

		protected override void DrawText(RenderingContext context, Rectangle bounds, string text, System.Drawing.Font font, TextFormattingInformation textFormat, DrawState state, Color color)
		{
			// Text is drawn 13 pixels lower than where the base lays it out.
			bounds.Y += TextOffset;
			base.DrawText(context, bounds, text, font, textFormat, state, color);
		}

		protected override void LayoutCore()
		{
			base.LayoutCore();

			// Offset layouted content by LayoutCoreOffset to fill lost space
			if (ShowText)
			{
				// The content and text are shifted together only when text is shown.
				contentBounds.Y += LayoutCoreOffset;
				textBounds.Y += LayoutCoreOffset;
			}
		}

		protected override Rectangle GetHighlightBounds()
		{
			Rectangle r = base.GetHighlightBounds();
			if (ShowText)
			{
				r.Y += 10;
				r.Inflate(0, -2);
				return r;
			}
			// Without text the highlight is a fixed 37x43 box, 22 pixels below the base top.
			return new Rectangle(r.X, r.Y + 22, 37, 43);
		}

	}
}
