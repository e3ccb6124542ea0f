/*
 * Enables and runs cell merging for the selected table. OnUpdate gates the ribbon button on
 * CanMergeCells and on only one table being selected, and OnCommandExecute asks the table shape to
 * merge its current cell selection.
 */
using ElbeLia.Shared;

namespace ElbeLia.Commands.TableCommands;

/// <summary>
/// Implements the <see cref="ElbeLia.Commands.TableCommands.RibbonTableFormatMergeCellsCommand" />.
/// </summary>
public class RibbonTableFormatMergeCellsCommand : RibbonTableFormatCommandBase
{
    #region Properties

    /// <inheritdoc />
    public override string Text => Properties.Resources.MergeNewlineCells;

    /// <inheritdoc />
    public override string ToolTipTitle => Properties.Resources.MergeCells;

    #endregion
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="RibbonTableFormatMergeCellsCommand"/> class.
    /// </summary>
    public RibbonTableFormatMergeCellsCommand()
    {
        Image = SR.GetSharedImage(SharedImages.TableMergeCells);
    }

    #endregion
    #region Methods

    /// <inheritdoc />
    protected override void OnCommandExecute(params object[] values)
    {
        TableCommandContext.TableShape.MergeCells();
    }

    /// <inheritdoc />
    protected override void OnUpdate()
    {
        // Both conditions must hold, so with two tables selected the button stays disabled even
        // when the first table's selection would qualify.
        Enabled = CanMergeCells() && !TableCommandContext.MultipleTableShapesSelected;
    }

    private static bool CanMergeCells()
    {
        var shape = TableCommandContext.TableShape;
        // The null-conditional covers both a missing table shape and a table with no current
        // selection.
        if (shape?.TableSelectionManager.CurrentSelection is null)
            return false;

        var selection = shape.TableSelectionManager.CurrentSelection.Value;
        // A 2×1 rectangular block passes. A single 1×1 cell fails because there is nothing to
        // merge, and an L-shaped selection fails the rectangle test.
        return (selection.RowCount > 1 || selection.ColumnCount > 1) && shape.TableSelectionManager.IsSelectionRectangular();
    }

    #endregion
}
