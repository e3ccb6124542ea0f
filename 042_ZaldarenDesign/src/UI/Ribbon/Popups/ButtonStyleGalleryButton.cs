/*
 * A gallery button that previews a button quick style and applies it when selected. The preview is
 * a 44x26 button shape, chosen by the style as a pill, a plain rectangle or a rounded rectangle,
 * filled through the style's Paint and labelled "Abc" in the theme's major font. Selection sets
 * the formatter's button quick style inside one undo group, so it can be undone as a single step.
 */
using System.Drawing;
using System.Linq;
using System.Drawing.Drawing2D;
using Zaldaren.Design.UI.Ribbon.Widgets;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Theme;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Text.Forms;
using Zaldaren.Drawing.Text;
using Zaldaren.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Popups
{
	public sealed class ButtonStyleGalleryButton : QuickStyleGalleryButton
	{
        protected override void PerformQuickStyleSelection()
		{
			// The undo group is named by a resource string and ends when the using block is left,
			// so the assignment is one undoable step.
			using (FormatterContext.BeginUndoGrouping(Properties.Resources.ButtonStyle))
					FormatterContext.ButtonQuickStyle = QuickStyle;
        }

		protected override void OnDrawQuickStyle(Graphics g, Rectangle bounds)
		{
			g.FillRectangle(Brushes.White, bounds);
			g.SmoothingMode = SmoothingMode.AntiAlias;

			// Centres a fixed 44x26 rectangle: for 60x40 bounds it starts 8 pixels right of and 7
			// pixels below the bounds' corner.
			var r = new Rectangle(bounds.Left + (bounds.Width - 44) / 2, bounds.Top + (bounds.Height - 26) / 2, 44, 26);

			bool isPill = ButtonShape.IsPillButton(QuickStyle);
			bool isRect = ButtonShape.IsRectButton(QuickStyle);
			
			using (var path = new GraphicsPath())
			{
				// Create the path
				if (isPill)
				{
					// The pill is two half circles with a diameter equal to the height, the left
					// one sweeping from 90 to 270 degrees and the right one from 270 to 90;
					// CloseAllFigures joins them with straight top and bottom edges.
					path.AddArc(r.Left, r.Top, r.Height, r.Height, 90, 180);
					path.AddArc(r.Right - r.Height, r.Top, r.Height, r.Height, 270, 180);
					path.CloseAllFigures();
				}
				else if (isRect)
				{
					path.AddRectangle(r);
				}
				else
				{
					// Corners of radius 4 use 8x8 arc boxes placed 9 pixels in from the right and
					// bottom, so for the 44x26 rectangle the right arcs sit at left + 35 and the
					// bottom arcs at top + 17.
					int radius = 4;
					int a = radius * 2;
					int b = radius * 2;
					int left = r.Left;
					int right = left + (r.Width - (a + 1));
					int top = r.Top;
					int bottom = top + (r.Height - (b + 1));

					path.AddArc(right, top, a, b, 270, 90);
					path.AddArc(right, bottom, a, b, 360, 90);
					path.AddArc(left, bottom, a, b, 90, 90);
					path.AddArc(left, top, a, b, 180, 90);
					path.CloseAllFigures();
				}
				var theme = ProjectProvider.DrawingTheme;
				QuickStyle.Paint(new PaintLayerEventArgs(theme), g, r, path, 0f, AppearanceDrawState.All, null);
				using (var format = new StringFormat(StringFormatFlags.NoWrap) { HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None, Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center, })
				using (var typeface = Fonts.CreateDefaultFont(ProjectProvider.CurrentThemeFonts.MajorFontName, 8.25f, FontStyle.Bold, 1))
				{
					var color = QuickStyle.GetForeColorValue(theme);

					typeface.DrawString(g, "Abc", color, r, format);
				}
			}
		}

		public ButtonStyleGalleryButton(IQuickStylesGallery popup, IQuickStyle quickStyle) : base(popup, quickStyle)
		{
		}
	}
}
