using System.Drawing;
using ElbeLia.Triggers.Internal.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ElbeLia.Triggers.Internal.View;

/// <summary>
/// Lays out a trigger line's blocks into one or more wrapped rows within the given width. Measure
/// must run before Paint, GetBlockItemData or BlockViews, since aggregatedLines is null until then.
/// </summary>
internal sealed class LineView
{
    private int width;
    private List<IList<BlockView>> aggregatedLines;
    private readonly Lazy<IEnumerable<BlockView>> blocks;
    private readonly int indentationLevel;

    public ILineItem Line { get; }
    public Size Size { get; private set; }

    public IEnumerable<IEnumerable<BlockView>> BlockViews => aggregatedLines;

    private int HorizontalMargin => LeftMargin + 8;

    private const int BaseIndent = 35;
    private const int IndentPerLevel = 15;

    /// <summary>
    /// For example, indentation level 2 gives 35 + 2 * 15 = 65 pixels of left margin.
    /// </summary>
    private int LeftMargin => BaseIndent + indentationLevel * IndentPerLevel;

    public LineView(ILineItem line, int width, int indentationLevel)
    {
        Line = line;
        // The line's own indentation is added to the level passed in by the caller.
        this.indentationLevel = line.IndentationLevel + indentationLevel;

        // To allow for the margin on the right side
        this.width = width - HorizontalMargin;
        Size = Size.Empty;
        blocks = new(() => Line.Blocks.Select(BlockViewCache.Get).ToList());
    }

    public void Measure(Graphics graphics)
    {
        var lineBlocks = blocks.Value;
        foreach (var blockView in lineBlocks)
        {
            blockView.Measure(graphics);
        }

        aggregatedLines = CreateAggregatedLines(lineBlocks);
        Size = CalculateSize();
    }

    public void Paint(Graphics graphics, IBlock blockUnderMouse, int y, bool isSelected, bool isDisabled, bool isDragging, bool drawMouseOverState)
    {
        // The 2-pixel top offset and the +1 per row must match GetBlockItemData and CalculateSize,
        // or hit-testing drifts away from what is drawn.
        var currentY = y + 2;
        foreach (var blockViews in aggregatedLines)
        {
            var x = LeftMargin;
            foreach (var blockView in blockViews)
            {
                blockView.Paint(graphics, x, currentY, Equals(blockView.Block, blockUnderMouse), isSelected, isDisabled, isDragging, drawMouseOverState);
                x += blockView.Size.Width;
            }

            // Max throws on an empty row; layout only ever adds rows that hold a block.
            currentY += blockViews.Max(measurement => measurement.Size.Height) + 1;
        }
    }

    public void Resize(int newWidth, Graphics graphics)
    {
        width = newWidth - HorizontalMargin;
        foreach (var item in blocks.Value)
        {
            item.ResetSize();
        }

        Measure(graphics);
    }

    public IEnumerable<BlockItemData> GetBlockItemData(int currentPosition)
    {
        var displayedBlocks = new List<BlockItemData>();
        var atY = currentPosition;

        atY += 2;
        foreach (var blockViews in BlockViews)
        {
            var offset = 0;
            var atX = LeftMargin;

            foreach (var blockView in blockViews)
            {
                displayedBlocks.Add(new BlockItemData(blockView.Block, new (new (atX, atY), blockView.Size)));

                atX += blockView.Size.Width;
                offset = Math.Max(offset, blockView.Size.Height);
            }

            atY += offset + 1;
        }

        return displayedBlocks;
    }

    /// <summary>
    /// This is going to be the amazing trickable bit of the code. We need to iterate through the block views
    /// and determine if any of the views need to be split onto a new line. This also decides if the block should
    /// be resized to fit in the space (think text/word wrap).
    /// </summary>
    private List<IList<BlockView>> CreateAggregatedLines(IEnumerable<BlockView> blocks) =>
        blocks.Aggregate(
                new List<IList<BlockView>> { new List<BlockView>() },
                GroupBlocksIntoLines)
            .ToList();

    private List<IList<BlockView>> GroupBlocksIntoLines(
        List<IList<BlockView>> lines,
        BlockView currentBlockView)
    {
        var currentLine = lines.Last();
        var existingItemsWidth = currentLine.Sum(static existingItem => existingItem.Size.Width);
        var availableWidth = width - existingItemsWidth;
        // The comparison is strict, so a block that exactly fills the remaining width still goes
        // to the next step.
        var canInclude = existingItemsWidth + currentBlockView.Size.Width < width;
        // If more than 55 pixels are left, or the row is still empty, the block is shrunk into that
        // space instead of being wrapped.
        var canFitPartially = availableWidth > 55 || currentLine.Count == 0;
        // True for anything except a single punctuation character.
        var isMarkupSpecialCharacter = currentBlockView.Text.Length != 1 ||
                                       !char.IsPunctuation(currentBlockView.Text[0]);

        if (canInclude)
        {
            currentLine.Add(currentBlockView);
        }
        else if (canFitPartially)
        {
            currentBlockView.Resize(availableWidth);
            currentLine.Add(currentBlockView);
        }
        else if (isMarkupSpecialCharacter)
        {
            // The block is laid out alone on a fresh row, where it is shrunk to fit if it is wider
            // than the whole width.
            lines.Add(GroupBlocksIntoLines(
                [[]],
                currentBlockView).First());
        }

        return lines;
    }

    /// <summary>Calculates the overall size of the line that this view represents</summary>
    /// <returns><see cref="Size"/> which is the complete total size of the line</returns>
    private Size CalculateSize()
    {
        var lineHeight = 0;

        // Add up all the sizes of the lines (a line can be multiple layers with text wrapping)
        foreach (var lineViews in aggregatedLines)
        {
            // Every row adds its tallest block's height plus one pixel of spacing.
            lineHeight += lineViews.Max(static b => b.Size.Height) + 1;
        }

        // +2 Is to account for half to top and half to bottom
        return new (width, 2 + lineHeight);
    }
}
