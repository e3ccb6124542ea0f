/*
 * Enables and runs splitting of merged cells in the selected table. The button is active only
 * while one table is selected and at least one of its selected cells spans several rows or
 * columns.
 */
using System.Linq;
using ElbeLia.Shared;

namespace ElbeLia.Commands.TableCommands;

/// <summary>
/// Implements the <see cref="ElbeLia.Commands.TableCommands.RibbonTableFormatSplitCellsCommand" />.
/// </summary>
public class RibbonTableFormatSplitCellsCommand : RibbonTableFormatCommandBase
{
    #region Properties

    /// <inheritdoc />
    public override string Text => Properties.Resources.SplitNewlineCells;

    /// <inheritdoc />
    public override string ToolTipTitle => Properties.Resources.SplitCells;

    #endregion
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="RibbonTableFormatSplitCellsCommand"/> class.
    /// </summary>
    public RibbonTableFormatSplitCellsCommand()
    {
        Image = SR.GetSharedImage(SharedImages.SplitTableCell);
    }

    #endregion
    #region Methods

    /// <inheritdoc />
    protected override void OnCommandExecute(params object[] values)
    {
        TableCommandContext.TableShape.SplitCells();
    }

    /// <inheritdoc />
    protected override void OnUpdate()
    {
        // Any over an empty cell selection yields false. A missing table shape makes the left side
        // null, which the == true comparison turns into false, so both cases disable the button.
        Enabled = !TableCommandContext.MultipleTableShapesSelected && TableCommandContext.TableShape?.Table.SelectedCells.Any(cell => cell.RowSpan > 1u || cell.ColumnSpan > 1u) == true;
    }

    #endregion
}
