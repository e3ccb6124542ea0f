/*
 * A popup heading that shows the project's current display language in bold, left-aligned text.
 * The text is formatted from a resource string on every read. MeasureCore adds fixed padding to
 * the measured text. The background fills the bounds without padding, and the text is drawn inset
 * 8 px from the left and right edges of those bounds.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Drawing;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Windows.Forms.Metro;
using System.Drawing;
using Font = Zaldaren.Drawing.DeviceIndependentFont;

namespace Zaldaren.Design.UI.Ribbon.Popups
{
    public sealed class RibbonLanguagePopupHeading : PopupHeading
    {
        const int HorizontalPadding = 20;
        const int VerticalPadding = 8;

        /// <summary>
        /// The heading is read-only and recomputed on every access. If there is no current project,
        /// the formatted language name is empty.
        /// </summary>
        public override string Text => string.Format(Zaldaren.Design.Properties.Resources.LanguagePopupHeaderText, ProjectProvider.Current?.Languages.DisplayLanguage.DisplayName);

        public RibbonLanguagePopupHeading()
        {
            Font = new Font(MetroTheme.SemiBoldFontname, MetroTheme.RibbonFontSize, FontStyle.Bold, GraphicsUnit.Point, 1, TextAntiAliasing: true);
        }

        protected override void DrawBackground(RenderingContext context)
        {
            using (var b = new SolidBrush(context.Renderer.ColorTable.RibbonBackground))
            {
                context.Graphics.FillRectangle(b, BoundsWithoutPadding);
            }
        }

        protected override void DrawForeground(RenderingContext context)
        {
            var r = BoundsWithoutPadding;
            // The vertical padding constant is used here as a horizontal inset. For example, a 120
            // px-wide area becomes 104 px wide, starting 8 px from the left.
            r.Inflate(-VerticalPadding, 0);

            context.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

            gdi32.DrawText(context.Graphics, Text, Font, context.Renderer.ColorTable.PopupText, ContentAlignment.MiddleLeft, r, false, false, true);

        }

        protected override Size MeasureCore(RenderingContext context)
        {

            // The text is measured on a single line with unlimited space and no padding. For
            // example, text measuring 100x14 gives a heading size of 120x22.
            Size size = System.Windows.Forms.TextRenderer.MeasureText(context.Graphics, Text, Font, new Size(int.MaxValue, int.MaxValue), System.Windows.Forms.TextFormatFlags.NoPadding | System.Windows.Forms.TextFormatFlags.PreserveGraphicsTranslateTransform | System.Windows.Forms.TextFormatFlags.PreserveGraphicsClipping | System.Windows.Forms.TextFormatFlags.HidePrefix | System.Windows.Forms.TextFormatFlags.SingleLine | System.Windows.Forms.TextFormatFlags.VerticalCenter);

            size.Width += HorizontalPadding;
            size.Height += VerticalPadding;
            return size;
        }

    }
}
