/*
 * Toggles the selected table's header row as a check-state command. The work happens when the
 * checked state changes, not on execute, and OnUpdate keeps the check mark in step with the table.
 */
using System;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Commands.TableCommands;

/// <summary>
/// Implements the <see cref="ElbeLia.Commands.TableCommands.RibbonTableHeaderRowCommand" />.
/// </summary>
public sealed class RibbonTableHeaderRowCommand : RibbonTableFormatCommandBase
{
    #region Properties

    /// <inheritdoc />
    public override string Text => Properties.Resources.RibbonTableHeaderRowCommand;

    /// <inheritdoc />
    public override string ToolTipTitle => Properties.Resources.RibbonTableHeaderRowCommandToolTip;

    #endregion
    #region Methods

    /// <inheritdoc />
    protected override void OnCheckChanged(EventArgs e)
    {
        base.OnCheckChanged(e);

        // The shape joins the undo group before SetHeaderRowState changes it, so the toggle undoes
        // as one step named after the command.
        using (var undoGroup = UndoManager.BeginUndoGrouping(Properties.Resources.RibbonTableHeaderRowCommand, null))
        {
            undoGroup.Add(TableShape);
            TableShape.SetHeaderRowState(Checked);
        }
    }

    /// <inheritdoc />
    protected override void OnCommandExecute(params object[] values) { }

    /// <inheritdoc />
    protected override void OnUpdate()
    {
        // With no table selected the comparison yields false and the box is cleared.
        Checked = TableShape?.Table.HeaderRow == true;
    }

    #endregion
}
