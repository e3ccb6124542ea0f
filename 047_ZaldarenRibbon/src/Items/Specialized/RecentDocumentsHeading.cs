/*
 * Draws a heading row for the recent documents list: bold text above a two-line rule along the
 * bottom edge, with a fixed height of 23 pixels. RecentDocumentsDisplay calls the static Draw with
 * useBoldMarkup false to paint its single heading. The widget's own DrawForeground calls it with
 * true, which centres the text vertically and wraps it in BoldMarker.
 */
#region Using Directives

using System;
using System.Drawing;
using System.Windows.Forms;

using Zaldaren.Ribbon.Rendering;

#endregion

namespace Zaldaren.Ribbon.Items.Specialized
{
	internal sealed class RecentDocumentsHeading
		: WidgetBase
	{
		#region Constants

		internal const int HeadingHeight = 23;
		internal const int HeadingBelow = 4;
		private const int GroupSpacing = 8;
		private const string BoldMarker = "#";
		#endregion

		#region Constructor

		public RecentDocumentsHeading(string text, bool isFirstGroup)
		{
			Text = text;
			AccessibleRole = AccessibleRole.StaticText;
			// An 8-pixel top margin separates each group from the one above, except for the first.
			// The 4-pixel bottom margin is the same gap RecentDocumentsDisplay leaves below its
			// painted heading.
			Margin = new WidgetEdges(0, isFirstGroup ? 0 : GroupSpacing, 0, HeadingBelow);
		}

		#endregion
		#region Drawing Methods

		internal static void Draw(RenderingContext context, Rectangle bounds, string text, Font font, DrawState drawState, bool useBoldMarkup)
		{
			using (var shadowPen = context.Renderer.CreateShadowPen())
				context.Graphics.DrawLine(shadowPen, bounds.X, bounds.Bottom - 2, bounds.Right - 1, bounds.Bottom - 2);
			using (var highlightPen = context.Renderer.CreateHighlightPen())
				context.Graphics.DrawLine(highlightPen, bounds.X, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);

			bounds.Inflate(-5, 0);
			using (var boldFont = new Font(font, FontStyle.Bold))
			{
				if (useBoldMarkup)
				{
					int textHeight = TextRenderer.MeasureText(text, boldFont).Height;
					// Centres the text vertically. With a height of 23 and a text height of 15,
					// the text moves down 4 pixels; Math.Max stops text taller than the bounds
					// from moving up.
					bounds.Y += Math.Max(0, (bounds.Height - textHeight) / 2);
					text = BoldMarker + text + BoldMarker;
				}
				context.Renderer.DrawText(context, bounds, text, boldFont, context.StandardNearsideText, drawState,
					context.DefaultTextColor);
			}
		}

		#endregion

		#region Overrides

		protected override void DrawForeground(RenderingContext context)
		{
			base.DrawForeground(context);
			Draw(context, BoundsWithoutPadding, Text, Font, GetDrawState(), true);
		}

		protected override Size MeasureCore(RenderingContext context)
		{
			// Width 0 leaves the horizontal extent to the parent layout; only the fixed height is
			// requested.
			return new Size(0, HeadingHeight);
		}

		#endregion
	}
}
