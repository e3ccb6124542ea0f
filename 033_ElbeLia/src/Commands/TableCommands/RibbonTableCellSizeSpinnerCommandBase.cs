using Zaldaren.Design;
using Zaldaren.Design.Commands;
using ElbeLia.Shapes.Controls.Tables;
using ElbeLia.Shapes.Controls.Tables.Model;
using Zaldaren.Windows.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using ElbeLiaProperties = ElbeLia.Properties;
namespace ElbeLia.Commands.TableCommands
{
    /// <summary>
    /// Spinner that reads and sets one dimension of the selected cells; subclasses choose the unit
    /// (row or column) and build the new size.
    /// </summary>
    public abstract class RibbonTableCellSizeSpinnerCommandBase : RibbonSpinnerCommand
    {
        protected override sealed float DefaultValue
        {
            get
            {
                // The default is the first selected unmerged cell's dimension, or 0 when none is
                // selected.
                var selectedCells = SelectedCells.ToList();
                if (selectedCells.Any())
                {
                    return GetTableUnitFromCell(selectedCells.First()).Dimension;
                }

                return 0;
            }
        }

        protected static IEnumerable<ITableCell> SelectedCells
        {
            get { return Table.SelectedCells.WhereNotMerged(); }
        }

        /// <summary>
        /// Enabled only when exactly one table shape is selected; Table would fail when TableShape
        /// is null.
        /// </summary>
        protected override sealed bool ShouldEnableCommand
        {
            get { return TableCommandContext.TableShape != null && !TableCommandContext.MultipleTableShapesSelected; }
        }

        protected static ITable Table
        {
            get { return TableCommandContext.TableShape.Table; }
        }

        protected override sealed float? Value
        {
            get
            {
                // Shows a value only when every selected cell shares one dimension; mixed sizes or
                // an empty selection give null, so the spinner is blank.
                var values = SelectedCells
                    .Select(cell => GetTableUnitFromCell(cell).Dimension)
                    .Distinct()
                    .ToArray();

                if (values.Length == 1)
                {
                    return values.First();
                }

                return null;
            }
            set
            {
                var tableCells = SelectedCells.ToList();
                // With no cells selected nothing changes and no undo step is recorded.
                if (!tableCells.Any()) return;
                using (var groupCommand = UndoManager.BeginUndoGrouping(ElbeLiaProperties.Resources.CellSize))
                {
                    // The shape is added to the undo group before it changes, so the resize undoes
                    // as one step; the size is based on the first cell's location.
                    groupCommand.Add(TableCommandContext.TableShape);
                    var cellLocation = Table.IndexOf(tableCells.First());
                    TableCommandContext.TableShape.SetCellSize(tableCells,
                        GetSizeWithNewValue(cellLocation, value));
                }
            }
        }

        protected RibbonTableCellSizeSpinnerCommandBase()
        {
            Events |= ProjectEvent.CurrentSlideChanged;
            Spinner.Suffix = Design.Properties.Resources.PixelsShort;
            // Whole pixels from 0 to 9999, in steps of 1.
            Spinner.Minimum = 0;
            Spinner.Maximum = 9999;
            Spinner.Increment = 1;
            Spinner.DecimalPlaces = 0;
        }

        protected abstract System.Drawing.SizeF GetSizeWithNewValue(TableCellLocation cellLocation, float? value);

        protected abstract ITableUnit GetTableUnitFromCell(ITableCell tableCell);
    }
}
