using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using Zaldaren.Ribbon.Rendering;

namespace Zaldaren.Ribbon.Items.Specialized.Root
{
	/// <summary>
	/// The round application button at the top left of the ribbon; it opens the application
	/// menu, its popup.
	/// </summary>
	[ToolboxItem(false)]
	public class ApplicationButton : Button
	{
		public ApplicationButton()
		{
			DropDownStyle = DropDownStyle.Integral;
			TabStop = true;
		}

		protected override Size MeasureCore(RenderingContext context)
		{
			return new Size(Controls.Ribbon.OFFICEDIAMETER, Controls.Ribbon.OFFICEDIAMETER);
		}

		protected override void DrawBackground(RenderingContext context)
		{
			Rectangle r = Bounds;
			r.Width--;
			r.Height--;
			Color light = context.Renderer.ColorTable.RibbonBackground;
			Color dark = context.Renderer.ColorTable.HighlightColor;
			if (Pushed || (PopupWidget != null && PopupWidget.PopupVisible))
				dark = DrawingMethods.AdjustColorBrightness(dark, -40);
			else if (Hot)
				dark = DrawingMethods.AdjustColorBrightness(dark, 30);

			SmoothingMode old = context.Graphics.SmoothingMode;
			context.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
			using (LinearGradientBrush brush = new LinearGradientBrush(Bounds, light, dark, LinearGradientMode.Vertical))
				context.Graphics.FillEllipse(brush, r);
			using (Pen pen = new Pen(context.Renderer.ColorTable.ApplicationButtonBorder))
				context.Graphics.DrawEllipse(pen, r);
			context.Graphics.SmoothingMode = old;
		}

		protected override void DrawForeground(RenderingContext context)
		{
			if (Image != null)
			{
				Rectangle r = new Rectangle(
					Bounds.X + (Bounds.Width - Image.Width) / 2,
					Bounds.Y + (Bounds.Height - Image.Height) / 2,
					Image.Width, Image.Height);
				context.Renderer.DrawImage(context, r, Image, Enabled ? DrawState.Normal : DrawState.Disabled);
			}
		}
	}
}
