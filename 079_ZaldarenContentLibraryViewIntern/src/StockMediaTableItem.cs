/*
 * Draws one stock media tile on top of the base table item. On hover it adds a preview button and,
 * for items with attribution, a dark strip at the bottom of the image carrying underlined
 * attribution text. A left click on either of these calls the item's preview or attribution action
 * and is not passed to the base; any other click goes to the base. Both extras, and the hand
 * cursor over them, are switched off while the owning table shows a preview, because hover is
 * disabled then.
 */
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using Zaldaren.ContentLibrary.ViewModel.StockMedia;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.ContentLibrary.View.Internal
{
    internal sealed class StockMediaTableItem : TableItem
    {
        private readonly StockMediaTable table;
        private readonly IStockMediaItem item;
        private readonly IVideoPreview videoPreview;

        /// <summary>
        /// Tiles stop reacting to hover while the table's preview is open, which also hides both
        /// buttons.
        /// </summary>
        protected override bool DisableHover => table.PreviewVisible;
        /// <summary>
        /// The preview button also needs the preview source to be enabled, and the attribution
        /// button needs the item to have attribution.
        /// </summary>
        private bool ShowPreviewButton => !DisableHover && videoPreview.Enabled;
        private bool ShowAttributionButton => !DisableHover && item.HasAttribution;

        public StockMediaTableItem(
            StockMediaTable table,
            IStockMediaItem item,
            IMetroColorTable colorTable,
            ITabFocusManager tabFocusManager,
            IVideoPreview videoPreview) 
                : base(table, item, colorTable, tabFocusManager)
        {
            this.table = table;
            this.item = item;
            this.videoPreview = videoPreview;
        }

        protected override void OnPaint(PaintLayerEventArgs paintLayerEventArgs)
        {
            base.OnPaint(paintLayerEventArgs);

            if (IsHover)
            {
                // Both extras are painted only on hover and after the base tile, so they sit on
                // top of it.
                if (ShowPreviewButton)
                {
                    Indicator.PaintPreviewHover(paintLayerEventArgs.Graphics, Location,
                        ColorTable, IsMouseOverPreviewButton(AdjustedMousePosition));
                }

                if (ShowAttributionButton)
                {
                    PaintAttribution(paintLayerEventArgs);
                }
            }
        }

        protected override bool ShowHandCursor(Point mouseLocation)
        {
            // Uses the same show conditions as painting, so the hand cursor appears only over a
            // control that is actually drawn.
            return ShowAttributionButton && IsMouseOverAttributionButton(mouseLocation)
                   || ShowPreviewButton && IsMouseOverPreviewButton(mouseLocation);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // The preview button is checked first, so where the two areas overlap, a click
                // opens the preview.
                if (ShowPreviewButton && IsMouseOverPreviewButton(e.Location))
                {
                    item.ShowPreview();
                    return;
                }
                if (ShowAttributionButton && IsMouseOverAttributionButton(e.Location))
                {
                    item.ShowAttribution();
                    return;
                }
            }

            // Right clicks, and left clicks outside both controls, fall through to the base
            // behavior.
            base.OnMouseDown(e);
        }

        /// <summary>
        /// This tile has nothing of its own to release.
        /// </summary>
        protected override void DisposeItem()
        {
        }

        private bool IsMouseOverPreviewButton(Point mouseLocation)
        {
            return Indicator.IsMouseOverPreviewIndicator(mouseLocation, Location);
        }

        private bool IsMouseOverAttributionButton(Point mouseLocation)
        {
            // Hit testing takes the strip from GetBoundsCore, while painting takes it from the
            // paint bounds.
            return CalculateAttributionRectangle(
                Rectangle.Truncate(GetBoundsCore())).Contains(mouseLocation);
        }

        private Rectangle CalculateAttributionRectangle(Rectangle clientRectangle)
        {
            var imageRectangle = CalculateImageRectangle(clientRectangle);
            // The strip is the bottom 30 px of the image across its full width: an image rectangle
            // from y 0 to 200 gives a strip from 170 to 200.
            var attributionRectangle = new Rectangle(imageRectangle.Left, imageRectangle.Bottom - 30, imageRectangle.Width, 30);
            return attributionRectangle;
        }

        private void PaintAttribution(PaintLayerEventArgs paintLayerEventArgs)
        {
            var attributionRectangle = CalculateAttributionRectangle(Rectangle.Truncate(paintLayerEventArgs.Bounds));
            PaintAttributionRectangle(paintLayerEventArgs, attributionRectangle);
            PaintAttributionText(paintLayerEventArgs, attributionRectangle);
        }

        private static void PaintAttributionRectangle(
            PaintLayerEventArgs paintLayerEventArgs,
            Rectangle attributionRectangle)
        {
            using (var brush = new SolidBrush(Color.FromArgb(128, Color.Black)))
            {
                paintLayerEventArgs.Graphics.FillRectangle(brush, attributionRectangle);
            }
        }

        private void PaintAttributionText(
            PaintLayerEventArgs paintLayerEventArgs,
            Rectangle attributionRectangle)
        {
            // The graphics state is saved here and restored in finally, so the ClearType hint set
            // below doesn't carry into later painting, even if drawing throws.
            var graphicsState = paintLayerEventArgs.Graphics.Save();

            try
            {
                paintLayerEventArgs.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;

                using (var brush = new SolidBrush(Color.White))
                using (var font = new DeviceIndependentFont(
                    MetroTheme.Fontname, 10, FontStyle.Underline, GraphicsUnit.Point))
                using (var stringFormat = new StringFormat(StringFormat.GenericDefault))
                {
                    // The text stays on one line, is centered both ways, and is cut with an
                    // ellipsis when it is wider than the strip.
                    stringFormat.FormatFlags |= StringFormatFlags.NoWrap;
                    stringFormat.Alignment = StringAlignment.Center;
                    stringFormat.LineAlignment = StringAlignment.Center;
                    stringFormat.Trimming = StringTrimming.EllipsisCharacter;
                    paintLayerEventArgs.Graphics.DrawString(
                        item.AttributionText, font, brush, attributionRectangle, stringFormat);
                }
            }
            finally
            {
                paintLayerEventArgs.Graphics.Restore(graphicsState);
            }
        }
    }
}
