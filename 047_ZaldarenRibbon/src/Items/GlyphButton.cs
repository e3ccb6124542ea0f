using System.ComponentModel;
using System.Drawing;
using Zaldaren.Ribbon.Rendering;

namespace Zaldaren.Ribbon.Items
{
	/// <summary>
	/// A button that shows a glyph (an arrow, a window button) instead of text and image.
	/// </summary>
	[ToolboxItem(false)]
	public class GlyphButton : Button
	{
		private GlyphType glyphType = GlyphType.DownArrow;

		public GlyphButton()
		{
		}

		/// <summary>Gets or sets the glyph the button shows.</summary>
		[DefaultValue(GlyphType.DownArrow)]
		public GlyphType GlyphType
		{
			get { return glyphType; }
			set
			{
				if (value != glyphType)
				{
					glyphType = value;
					InvalidateDrawing();
				}
			}
		}

		protected override Size MeasureCore(RenderingContext context)
		{
			return new Size(12, 12);
		}

		protected override void DrawForeground(RenderingContext context)
		{
			DrawState state = Enabled ? DrawState.Normal : DrawState.Disabled;
			if (Hot)
				state |= DrawState.Hot;
			context.Renderer.DrawGlyph(context.Graphics, BoundsWithoutPadding, glyphType, state);
		}
	}
}
