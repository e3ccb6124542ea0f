/*
 * A layer that can't be selected or moved, spans every column of its table, and is as wide as the
 * client area and 60 pixels tall, so the layout always puts it on a row of its own.
 */
using System.Drawing;

namespace Zaldaren.ContentLibrary.View.Internal
{
    internal sealed class TableSpacer : TableLayer
    {
        private const int SpacerHeightPixels = 60;

        public override bool CanMove => false;
        public override bool CanSelect => false;
        public override string Tooltip { get => string.Empty; set { } }
        public override int ColumnSpan => Table.ColumnCount;
        public override Size Size => new Size(Table.ClientSize.Width, SpacerHeightPixels);

        public TableSpacer(Table table) : base(table)
        {
        }

        protected override RectangleF GetBoundsCore() => new RectangleF(new PointF(Table.GetColumnPosition(Column), Table.GetRowPosition(Row)), Size);
    }
}
