/*
 * Table item that shows its display text as a tooltip only when that text did not fit the last
 * time it was painted.
 */
using Zaldaren.ContentLibrary.ViewModel;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Windows.Forms.Metro;
using System;
using System.Drawing;

namespace Zaldaren.ContentLibrary.View.Internal
{
    internal class TooltipTableItem
        : TableItem
    {
        /// <summary>
        /// Set during each PaintText call. It stays false until the first paint, so the tooltip is
        /// empty before then.
        /// </summary>
        protected bool showTooltip;

        public override string Tooltip
        {
            get
            {
                if ( !showTooltip )
                {
                    return string.Empty;
                }
                return Item.DisplayText;
            }
            set
            {
                // The tooltip is always derived from the item, so assigning it throws.
                throw new NotSupportedException();
            }
        }

        public TooltipTableItem(Table table, IItem item, IMetroColorTable colorTable, ITabFocusManager tabFocusManager)
            : base(table, item, colorTable, tabFocusManager)
        {
        }

        protected override void PaintText(PaintLayerEventArgs paintLayeredEventArgs, Rectangle textRectangle)
        {
            base.PaintText(paintLayeredEventArgs, textRectangle);
            using ( DeviceIndependentFont smallFont = new DeviceIndependentFont(MetroTheme.Fontname, 10f) )
            {
                // Measured with a 10-point font and rounded up. For example, a width of 120.3
                // becomes 121, which exceeds a 120-pixel rectangle and enables the tooltip.
                this.showTooltip = (int)Math.Ceiling(paintLayeredEventArgs.Graphics.MeasureString(ToString(), smallFont).Width) > textRectangle.Width;
            }

        }
    }
}
