// Plain stand-in for the natively compiled half of the GDI/Uniscribe text engine: a layout's construction,
// the loading of the document's blocks and spans into layout blocks, and the layout pass on a device
// context.
using System;
using System.Drawing;
using System.Text;

namespace Zaldaren.Text.Platform
{
    public unsafe partial class Layout
    {
        public Layout(IDocument document, ICaretSource caretSource, IFontCache fontCache, IColorFactory colorFactory)
        {
            this.document = document;
            this.caretSource = caretSource;
            this.fontCache = fontCache;
            this.colorFactory = colorFactory;
            blocksExposed = new ReadOnlyListWrapper<PositionedBlock>(blocks);
            document.Changed += OnDocumentChanged;
            if (caretSource != null)
            {
                caretSource.CaretChanged += OnCaretChanged;
            }
            UpdateCarets();
        }

        private static void LoadContent(Layout layout, IContent content, IBlockStyle baseBlockStyle)
        {
            foreach (var positionedBlock in layout.blocks)
            {
                positionedBlock.Block.Dispose();
            }
            layout.ClearBlocks();
            foreach (var block in content.Blocks)
            {
                var text = new StringBuilder();
                foreach (var span in block.Spans)
                {
                    text.Append(span.Style.StyleText(span.Text));
                }
                var blockStyle = BlockStyles.Stacked(block.Style, baseBlockStyle).Scaled(layout.scale, baseBlockStyle, layout.scaleStyle);
                var endSpanStyle = block.EndBlockSpanStyle ?? block.Style.BaseSpanStyle ?? SpanStyles.None;
                var layoutBlock = new LayoutBlock(blockStyle, layout.fontCache, layout.colorFactory, layout.scale, text.ToString(), endSpanStyle);
                foreach (var span in block.Spans)
                {
                    layoutBlock.AppendStyle(span.Style, span.Length);
                }
                layoutBlock.EndSetStyle();
                layout.AppendBlock(layoutBlock);
            }
            // There is always one block, so an empty text still has a line for the caret.
            if (layout.blocks.Count == 0)
            {
                var emptyBlock = new LayoutBlock(baseBlockStyle, layout.fontCache, layout.colorFactory, layout.scale, string.Empty, SpanStyles.None);
                emptyBlock.EndSetStyle();
                layout.AppendBlock(emptyBlock);
            }
        }

        /// <summary>
        /// Lays the blocks out until no ValidateLayout handler invalidates the layout again: at the
        /// bounds' width when wrapping, else at the widest block's width.
        /// </summary>
        private void UpdateLayout(HDC__* hdc)
        {
            while (!layoutValid)
            {
                UpdateContent();
                if (!wrap)
                {
                    UpdateLayoutForWidth(hdc, 1073741824);
                    UpdateLayoutForWidth(hdc, resize ? occupied.Width : Math.Max(occupied.Width, bounds.Width));
                }
                else
                {
                    UpdateLayoutForWidth(hdc, bounds.Width);
                }
                lineCount = 0;
                foreach (var positionedBlock in blocks)
                {
                    lineCount += positionedBlock.Block.Lines.Count;
                }
                layoutValid = true;
                raise_ValidateLayout(this, EventArgs.Empty);
            }
            raise_LayoutUpdated(this, EventArgs.Empty);
        }

        private void OnCaretChanged(object sender, CaretChangedEventArgs e)
        {
            UpdateCarets();
            InvalidateEmptyBlock();
            raise_Invalidated(this, EventArgs.Empty);
        }

        /// <summary>Without a source, or while the caret is hidden, both ends are Caret.None.</summary>
        private void UpdateCarets()
        {
            var visible = caretSource != null && caretSource.CaretIsVisible;
            beginCaret = visible ? caretSource.BeginCaret : Caret.None;
            endCaret = visible ? caretSource.EndCaret : Caret.None;
        }

        public virtual Caret GetCaretForPoint(PointF point)
        {
            var blockIndex = Math.Min(Math.Max(0, YToBlockIndex((int)point.Y)), blocks.Count - 1);
            if (blockIndex < 0)
            {
                return endCaret;
            }
            var block = blocks[blockIndex];
            var location = Point.Round(point) - block.LocationOffset;
            return FromBlockCaret(block, block.Block.CaretForPoint(location));
        }
    }
}
