/*
 * Banded-rows checkbox for the table ribbon: each update copies the table's banded-row state into
 * the check mark, and a check change writes the new state back inside one undo group.
 */
namespace ElbeLia.Commands.TableCommands
{
    using System;
    using Properties;
    using Zaldaren.Windows.Forms;
    using Resources = ElbeLia.Properties.Resources;

    /// <summary>
    /// Class RibbonTableBandedRowsCommand.
    /// Implements the <see cref="RibbonTableFormatCommandBase" />
    /// </summary>
    /// <seealso cref="RibbonTableFormatCommandBase" />
    public sealed class RibbonTableBandedRowsCommand : RibbonTableFormatCommandBase
    {
        public override string Text => Resources.RibbonTableBandedRowsCommand;
        public override string ToolTipTitle => Resources.RibbonTableBandedRowsCommandToolTip;

        protected override void OnCheckChanged(EventArgs e)
        {
            base.OnCheckChanged(e);
            // TableShape joins the group before SetBandedRowState runs, so the change falls inside
            // one undo step named after the command; disposing ends the group.
            using (var undoGroup = UndoManager.BeginUndoGrouping(Resources.RibbonTableBandedRowsCommand))
            {
                undoGroup.Add(TableShape);
                TableShape.SetBandedRowState(Checked);
            }
        }

        /// <summary>
        /// Executing does nothing; all work happens through the check change.
        /// </summary>
        protected override void OnCommandExecute(params object[] values)
        {
        }

        protected override void OnUpdate()
        {
            // With no table shape the box shows unchecked.
            Checked = TableShape?.Table.BandedRows??false;
        }
    }
}
