/*
 * Caption button that paints a feature badge at font size 10 instead of a glyph. Its width is set
 * to the measured badge width, and the badge is centred vertically with an offset worked out once
 * at construction.
 */
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

using Zaldaren.Drawing;
using Zaldaren.Model;

namespace Zaldaren.Windows.Forms.Metro
{
    internal sealed class MetroBadgeButton : MetroCaptionButton
    {
        private readonly FeatureBadgeType badgeType;
        private readonly int yOffset;

        public MetroBadgeButton(Form form, MetroCaptionButtonStyle style, FeatureBadgeType badgeType)
            : base(form, style)
        {
            this.badgeType = badgeType;

            // A screen Graphics is used only to measure the badge before the button paints.
            using (var graphics = Graphics.FromHwnd(System.IntPtr.Zero))
            {
                var badgeSize = FeatureBadge.SizeForFontSize(graphics, 10, badgeType);
                var buttonBounds = Bounds;
                buttonBounds.Width = badgeSize.Width;
                // Example: button height 30 and badge height 18 give an offset of 6.
                yOffset = (buttonBounds.Height - badgeSize.Height) / 2;

                Bounds = buttonBounds;
                LeftAlign = true;
                HandCursor = true;
            }
        }

        protected override void Paint(Graphics g, MetroCaptionButtonState state)
        {
            base.Paint(g, state);
            // The badge text is drawn with ClearType grid fitting.
            g.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;

            var point = Bounds.TopLeft();
            point.Offset(0, yOffset);
            FeatureBadge.PaintAtFontSize(g, point, 10, badgeType);
        }
    }
}
