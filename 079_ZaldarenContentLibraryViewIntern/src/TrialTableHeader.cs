/*
 * Table header for trial users. After the normal header paint, it can draw a "subscription
 * required" label near the right edge of the table, with a padlock just left of the label. The
 * italic font is created once in the constructor and disposed with the header's managed resources.
 */
using Zaldaren.Configuration;
using Zaldaren.ContentLibrary.Resources.Properties;
using Zaldaren.ContentLibrary.ViewModel;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Windows.Forms.Metro;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

namespace Zaldaren.ContentLibrary.View.Internal
{
    internal sealed class TrialTableHeader : TableHeader
    {
        private const float RelativeLockedIndicationTextVerticalPosition = 0.25f;
        private const int PadlockWidthPixels = 28;
        private const int PadlockHeightPixels = 32;
        private const int PadlockHorizontalOffsetPixels = 2;
        private const int PadlockVerticalOffsetPixels = 5;

        /// <summary>
        /// Fixed at construction, so the header has to be rebuilt to show or hide the locked label.
        /// </summary>
        private readonly bool renderLockedIndication;
        private readonly Font lockedIndicationFont;

        public TrialTableHeader(Table table, IMetroColorTable colorTable, string headerText, bool renderLockedIndication)
            : base(table, colorTable, headerText)
        {
            this.renderLockedIndication = renderLockedIndication;
            this.lockedIndicationFont = TextRendererHelper.GetTextRendererDpiSafeFont(MetroTheme.SemiLightFontname, 16, FontStyle.Italic);
        }

        protected override void DisposeManagedResources()
        {
            base.DisposeManagedResources();

            // The font is owned by this header and released here.
            lockedIndicationFont.Dispose();
        }

        protected override void OnPaint(PaintLayerEventArgs paintLayerEventArgs)
        {
            base.OnPaint(paintLayerEventArgs);
            if ( !renderLockedIndication )
            {
                return;
            }

            PaintLockedIndicator(paintLayerEventArgs);
        }

        private void PaintLockedIndicator(PaintLayerEventArgs paintLayerEventArgs)
        {
            // The label width is measured so that it can be right-aligned.
            Size lockedTextSize = TextRenderer.MeasureText(paintLayerEventArgs.Graphics, Zaldaren.ContentLibrary.Resources.Properties.Resources.SubscriptionRequired, lockedIndicationFont);

            // Leaves a 10-pixel right margin. For example, a client width of 800 and text width of
            // 200 give x = 590.
            int x = Table.ClientSize.Width - 10 - lockedTextSize.Width;
            // Sits 15 pixels below the header row's top. A row at 40 gives y = 55.
            int y = (Table.GetRowPosition(Row) + 15f).RoundToInt();

            using ( SolidBrush solidBrush = new SolidBrush(this.colorTable.ButtonTextDisabledColor) )
            {
                paintLayerEventArgs.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
                paintLayerEventArgs.Graphics.DrawString(Zaldaren.ContentLibrary.Resources.Properties.Resources.SubscriptionRequired, lockedIndicationFont, solidBrush, x, y);
            }

            // The padlock is 28 by 32 pixels. Its right edge is 2 pixels past the label start, and
            // its top is 5 pixels above the label. With x = 590 and y = 55, it spans (564, 50) to
            // (592, 82).
            Indicator.PaintPadlock(paintLayerEventArgs.Graphics, Rectangle.FromLTRB(x + PadlockHorizontalOffsetPixels - PadlockWidthPixels, y - PadlockVerticalOffsetPixels, x + PadlockHorizontalOffsetPixels, y - PadlockVerticalOffsetPixels + PadlockHeightPixels), this.colorTable.ButtonTextDisabledColor);
        }
    }
}
