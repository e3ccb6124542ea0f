/*
 * Lays out placeholder buttons as a grid centred in the layer bounds. The button count fixes the
 * columns, the columns fix the rows, and the square cell size shrinks when the grid would not fit.
 * Each button then gets its cell in row-major order.
 */
using System.Linq;
using System.Drawing;
using Zaldaren.Drawing;
using System.Collections.Generic;

namespace Zaldaren.Design.Shapes.Layout;

internal sealed class PlaceholderButtonsFactory : IPlaceholderButtonsFactory
{
    /// <summary>
    /// Column limit for counts up to 9 other than 4; more than 9 buttons use 5 columns.
    /// </summary>
    private const int MaxColumns = 3;

    /// <summary>
    /// Base cell side before the margin is added on each side.
    /// </summary>
    private const int ButtonDimension = 32;

    public IEnumerable<IPlaceholderButton> Create(
        Rectangle layerBounds,
        IEnumerable<Zaldaren.Design.Shapes.PlaceholderButton> placeholderButtons,
        float pixelMargin)
    {
        // Materialized once, so the count and the indexes read later come from a single
        // enumeration.
        var placeHolderButtonsList = placeholderButtons.ToList();
        var columns = CalculateColumns(placeHolderButtonsList.Count);
        var rows = CalculateRows(placeHolderButtonsList.Count);
        Size buttonSize = CalculateButtonSize(layerBounds, columns, rows, pixelMargin);
        Rectangle totalBounds = CalculateButtonGridBounds(layerBounds, buttonSize, columns, rows);

        return CreateButtons(placeHolderButtonsList, totalBounds, columns, buttonSize);
    }

    private static Size CalculateButtonSize(Rectangle layerBounds, int columns, int rows, float pixelMargin)
    {
        // With a margin of 4, each cell is 32 + 8 = 40. Width and height start equal and each
        // shrink step keeps them equal, so cells are always square.
        int buttonWidth = (ButtonDimension + (2 * pixelMargin)).RoundToInt();
        int buttonHeight = (ButtonDimension + (2 * pixelMargin)).RoundToInt();

        if (layerBounds.Width < buttonWidth * columns)
        {
            // Integer division. For example, a 100-wide layer with 3 columns of 40 (120 needed)
            // gives 33 by 33 cells.
            buttonWidth = layerBounds.Width / columns;
            buttonHeight = buttonWidth;
        }

        // Runs after the width fit, so it compares against the possibly reduced size.
        if (layerBounds.Height < buttonHeight * rows)
        {
            buttonHeight = layerBounds.Height / rows;
            buttonWidth = buttonHeight;
        }

        return new Size(buttonWidth, buttonHeight);
    }

    private static int CalculateColumns(int buttonCount)
    {
        // 4 buttons give 2 columns (a 2 by 2 grid), and 12 give 5. Other counts pass through
        // Constrain(0, MaxColumns).
        return buttonCount switch
        {
            4 => 2,
            _ when buttonCount > 9 => 5,
            _ => buttonCount.Constrain(0, MaxColumns),
        };
    }

    private static int CalculateRows(int buttonCount)
    {
        int columns = CalculateColumns(buttonCount);

        // Ceiling division: 7 buttons in 3 columns give 2 + 1 = 3 rows. Zero columns give zero
        // rows and avoid a division by zero.
        return columns == 0 ? 0 : (buttonCount / columns) + (buttonCount % columns > 0 ? 1 : 0);
    }

    private static Rectangle CalculateButtonGridBounds(Rectangle layerBounds, Size buttonSize, int columns, int rows)
    {
        var drawBounds = new Rectangle(layerBounds.Left, layerBounds.Top, buttonSize.Width * columns, buttonSize.Height * rows);

        // Centres by half the leftover space. For example, a 200-wide layer with 120 of cells
        // shifts right by 40. When the grid is larger than the layer, the offset is negative.
        drawBounds.Offset((layerBounds.Width - drawBounds.Width) / 2, (layerBounds.Height - drawBounds.Height) / 2);

        return drawBounds;
    }

    private static IEnumerable<IPlaceholderButton> CreateButtons(
        IReadOnlyList<Zaldaren.Design.Shapes.PlaceholderButton> placeHolderButtonsList,
        Rectangle totalBounds,
        int columns,
        Size buttonSize)
    {
        // Zero columns also means the modulo below would divide by zero.
        if (columns == 0)
        {
            return Enumerable.Empty<IPlaceholderButton>();
        }

        var list = new List<IPlaceholderButton>();

        for (int i = 0; i < placeHolderButtonsList.Count; i++)
        {
            // Row-major placement: with 3 columns, index 4 lands in column 1, row 1. A partly
            // filled last row is left-aligned.
            int column = i % columns;
            int row = i / columns;
            var pt = totalBounds.TopLeft();

            pt.Offset(buttonSize.Width * column, buttonSize.Height * row);
            list.Add(new PlaceholderButton(placeHolderButtonsList[i], new Rectangle(pt, buttonSize)));
        }

        return list;
    }
}
