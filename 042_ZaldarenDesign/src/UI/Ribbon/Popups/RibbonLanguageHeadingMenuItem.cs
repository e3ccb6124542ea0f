/*
 * A disabled menu item drawn as a heading that names the project's current display language. Its
 * text is formatted from a resource string on every read, so it always follows the current
 * project. MeasureCore adds 20 px of width and 8 px of height to the measured text. DrawBackground
 * and DrawForeground both remove those 8 px from the bottom, so that strip stays empty beneath the
 * separator line.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Drawing;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.Ribbon;
using System.Drawing;
using Font = Zaldaren.Drawing.DeviceIndependentFont;

namespace Zaldaren.Design.UI.Ribbon.Popups
{
    public sealed class RibbonLanguageHeadingMenuItem : RibbonMenuItem
    {
        const int HorizontalPadding = 20;
        const int VerticalPadding = 8;

        /// <summary>
        /// If there is no current project, the ?. operator yields null, and string.Format inserts
        /// an empty string in its place. The getter never reads base.Text.
        /// </summary>
        public override string Text { get => string.Format(Zaldaren.Design.Properties.Resources.LanguagePopupHeaderText, ProjectProvider.Current?.Languages.DisplayLanguage.DisplayName); set => base.Text = value; }

        public RibbonLanguageHeadingMenuItem()
        {
            // The item is disabled so that it acts only as a label within the menu.
            Enabled = false;
            Font = new Font(MetroTheme.SemiBoldFontname, MetroTheme.RibbonFontSize, FontStyle.Bold, GraphicsUnit.Point, 1, TextAntiAliasing: true);
        }

        protected override void DrawBackground(RenderingContext context)
        {
            using (var b = new SolidBrush(context.Renderer.ColorTable.RibbonBackground))
            {
                var r = DrawingBounds;

                // The 8 px of height that MeasureCore added is removed here, and then the
                // rectangle is inset by 2 px on each side. For example, a height of 30 becomes 22,
                // and then an 18 px-tall band starting 2 px down. The separator is drawn along the
                // bottom of that band.
                r.Height -= VerticalPadding;
                r.Inflate(-2, -2);

                context.Graphics.FillRectangle(b, r);

                using (var p = new Pen(context.Renderer.ColorTable.MenuSeparator))
                    context.Graphics.DrawLine(p, r.Left, r.Bottom, r.Right, r.Bottom);

            }
        }

        protected override void DrawForeground(RenderingContext context)
        {
            var r = DrawingBounds;
            r.Height -= VerticalPadding;

            context.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

            // The text is centred both horizontally and vertically within the bounds minus the
            // bottom padding strip.
            gdi32.DrawText(context.Graphics, Text, Font, context.Renderer.ColorTable.PopupText, ContentAlignment.MiddleCenter, r, false, false, true);

        }

        protected override Size MeasureCore(RenderingContext context)
        {

            // The text is measured on a single line with unlimited space and no padding. For
            // example, text measuring 100x14 gives an item size of 120x22.
            Size size = System.Windows.Forms.TextRenderer.MeasureText(context.Graphics, Text, Font, new Size(int.MaxValue, int.MaxValue), System.Windows.Forms.TextFormatFlags.NoPadding | System.Windows.Forms.TextFormatFlags.PreserveGraphicsTranslateTransform | System.Windows.Forms.TextFormatFlags.PreserveGraphicsClipping | System.Windows.Forms.TextFormatFlags.HidePrefix | System.Windows.Forms.TextFormatFlags.SingleLine | System.Windows.Forms.TextFormatFlags.VerticalCenter);

            size.Width += HorizontalPadding;
            size.Height += VerticalPadding;
            return size;
        }

    }
}
