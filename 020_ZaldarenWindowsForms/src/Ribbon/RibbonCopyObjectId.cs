/*
 * Draws a ribbon menu item with a 12-pixel font, a partly transparent fill, a copy icon at the
 * right edge and text starting at a fixed left offset. Measured height includes the item's top and
 * bottom padding.
 */
using System.Drawing;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Windows.Forms.Properties;

namespace Zaldaren.Windows.Forms.Ribbon;

public class RibbonCopyObjectId : RibbonMenuItem
{
	private const int IconPaddingRight = 5;
	private const int TextPaddingLeft = 8;
	
	public RibbonCopyObjectId(ICommand command, string groupName = "", bool livePreview = false) : base(
		command, groupName, livePreview)
	{
		Font = new Font(Font.FontFamily, 12, FontStyle.Regular, GraphicsUnit.Pixel);
	}

	protected override void DrawBackground(RenderingContext context)
	{
		base.DrawBackground(context);
		
		// The fill starts at the origin and adds the right padding and Bounds.Y, so it also covers
		// the padding and the area above the item.
		var newBackgroundBounds = new Rectangle(0, 0, Bounds.Width + Padding.Right, Bounds.Height + Bounds.Y);
		
		// An alpha of 140 out of 255 lets about 55 percent of the fill cover what is beneath it.
		using var backgroundBrush = new SolidBrush(Color.FromArgb(140, 221, 226, 230));
		context.Graphics.FillRectangle(backgroundBrush, newBackgroundBounds);
		
		// The icon is disposed once drawing ends.
		using var icon = Properties.Resources.CopyIcon;
		// Right-aligned 5 pixels from the edge and vertically centred within Bounds.
		var rect = new Rectangle(Bounds.Width - IconPaddingRight - icon.Width, Bounds.Y + (Bounds.Height / 2) - (icon.Height / 2), icon.Width, icon.Height);
		context.Renderer.DrawImage(context, rect, icon, DrawState.Normal);
		
	}

	protected override void DrawText(RenderingContext context, Rectangle bounds, string text, Font font,
		TextFormattingInformation textFormat, DrawState state, Color color)
	{
		System.Drawing.Rectangle rectangle = bounds;
		// Replaces the given X with 8 and keeps the rest of bounds.
		rectangle.X = TextPaddingLeft;
		
		gdi32.DrawText(context.Graphics, text, font, color, rectangle, textFormat.StringFormat);
	}
	
	protected override Size MeasureText(Graphics graphics, string text, Font font, TextFormattingInformation textFormat)
	{
		var textMeasurement = base.MeasureText(graphics, text, font, textFormat);
		textMeasurement.Height = textMeasurement.Height + (Padding.Top + Padding.Bottom);
	
		return textMeasurement;
	}
}
