/*
 * Keeps a table's cell fills, header text formatting and borders in step with its quick style, and
 * mirrors the common cell fill onto the table shape's formatting appearance. The banded-row and
 * header-row toggles, quick style application and row or column changes all run UpdateRowColors,
 * which recolors the header and body rows and then copies origin styles onto merged cells.
 * Cell-style and selection changes run UpdateShapeAppearance instead. Cells carry an
 * IsUserAppliedStyle flag: ApplyFill sets it, ApplyQuickStyle clears it, and recoloring skips
 * flagged cells unless told to ignore the flag.
 */
using System.Collections.Generic;
using Zaldaren.Design;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;
using ElbeLia.Shapes.Controls.Tables.Model;
using ElbeLia.Tables;
using System.Linq;
using Zaldaren.Enums;

namespace ElbeLia.Shapes.Controls.Tables
{
    internal sealed class TableAppearanceManager : ITableAppearanceManager
    {
        private readonly ITableObjectsProvider tableObjectsProvider;
        private ITable Table => tableObjectsProvider.Table;
        private ITableShape TableShape => tableObjectsProvider.TableShape;
        /// <summary>
        /// Read from the provider on every access, like the table, shape and border manager, so
        /// nothing here is cached.
        /// </summary>
        private IAppearance TableAppearance => this.TableShape.GetAppearance(AppearanceReason.Formatting);

        private ITableBorderManager TableBorderManager => tableObjectsProvider.TableBorderManager;

        public TableAppearanceManager(ITableObjectsProvider tableObjectsProvider)
        {
            this.tableObjectsProvider = tableObjectsProvider;
        }


        public void OnBandedRowsChanged(bool enabledState)
        {
            if (Table.BandedRows == enabledState)
            {
                return;
            }
            Table.BandedRows = enabledState;
            // Runs only on a real change and recolors the body rows alone, leaving cells with user
            // fills as they are.
            UpdateRowColors(true, false, TableAppearance.QuickStyle, true);
        }

        public void OnHeaderRowChanged(bool enabledState)
        {
            if (Table.HeaderRow == enabledState)
            {
                return;
            }
            Table.HeaderRow = enabledState;
            // Recolors only the first row, since the header toggle affects nothing below it.
            UpdateRowColors(false, true, TableAppearance.QuickStyle, true);
        }

        public void ApplyQuickStyle(IQuickStyle quickStyle)
        {
            // Clear any style that might have been applied by user.
            foreach (ITableCell cell in Table.AllCells)
            {
                cell.Style.Background.IsUserAppliedStyle = false;
            }


            // The flags were all cleared just above, so every cell is recolored regardless of this
            // argument.
            UpdateRowColors(true, true, quickStyle, false);

            // Keys are combined flags, so one entry sets both outer horizontal edges and another
            // both outer vertical edges.
            Dictionary<TableBorders, ThemeColor> borderColors = new Dictionary<TableBorders, ThemeColor>();
            borderColors.Add(TableBorders.Top | TableBorders.Bottom, quickStyle.TableStyle.HorizontalTableBorderColor);
            borderColors.Add(TableBorders.Left | TableBorders.Right, quickStyle.TableStyle.VerticalTableBorderColor);
            borderColors.Add(TableBorders.InsideHorizontal, quickStyle.TableStyle.HorizontalCellBorderColor);
            borderColors.Add(TableBorders.InsideVertical, quickStyle.TableStyle.VerticalCellBorderColor);
            foreach (var borderColor in borderColors)
            {
                TableBorderManager.SetBorderStyle(borderColor.Key, new TableBorderStyle { ThemeColor = borderColor.Value }, true);
            }


        }

        public void ApplyFill(ThemeColor fillColor, IGradient selectedGradient)
        {
            var cells = Table.SelectedCells.ToList();
            // With no selection the fill goes to the whole table, e.g. zero selected cells in a
            // 3x3 table fills all nine.
            cells = cells.Any() ? cells : Table.AllCells.ToList();
            foreach (var cell in cells)
            {
                cell.Style.Background.Gradient = selectedGradient;
                cell.Style.Background.FillColor = fillColor;
                cell.Style.Background.IsUserAppliedStyle = true;
            }
        }

        public void UpdateAppearenceForOperation(TableOperation tableOperation)
        {
            switch (tableOperation)
            {
                case TableOperation.DeleteRow:
                case TableOperation.InsertColumn:
                case TableOperation.InsertRow:
                    // Row and column changes shift which row is the header and which rows are
                    // banded, so both passes rerun.
                    UpdateRowColors(true, true, TableAppearance.QuickStyle);
                    break;
                case TableOperation.CellStyleChanged:
                case TableOperation.SelectionChange:
                    UpdateShapeAppearance();
                    break;
                default:
                    break;
            }
        }

        private void UpdateShapeAppearance()
        {
            var selectedcells = this.TableShape.GetBackgroundStyles().ToList();
            IAppearance appearance = tableObjectsProvider.TableShape.GetAppearance(AppearanceReason.Formatting);
            ThemeColor commonColor = selectedcells[0].FillColor;
            IGradient commonGradient = selectedcells[0].Gradient;
            // A gradient wins; otherwise an empty color means no fill and any other color means a
            // solid fill.
            FillType fillType = commonGradient == null ? (commonColor == ThemeColor.Empty ? FillType.None : FillType.Solid) : FillType.Gradient;
            foreach (var style in selectedcells)
            {
                // Any cell whose color or gradient differs from the first makes the result
                // Indeterminate, e.g. two red cells and one blue cell clear the common color to
                // Empty.
                if (!style.FillColor.Equals(commonColor) || (commonGradient == null ? style.Gradient != null : !(style.Gradient?.Equals(commonGradient) ?? false)))
                {
                    fillType = FillType.Indeterminate;
                    commonColor = ThemeColor.Empty;
                    commonGradient = null;
                    break;
                }
            }
            // Resume and EndUpdate sit in finally so the appearance is reopened even if a setter
            // throws.
            try
            {
                appearance.BeginUpdate();
                appearance.Suspend();
                appearance.FillType = fillType;
                appearance.SolidFill.Color = commonColor;
                appearance.GradientFill = fillType == FillType.Gradient ? commonGradient : null;
            }
            finally
            {
                appearance.Resume();
                appearance.EndUpdate();
            }
        }



        private void UpdateRowColors(bool banded, bool header, IQuickStyle quickStyle, bool respectUserAppliedStyle = true)
        {
            // Without a quick style or table style there is nothing to color from, so merged cells
            // are not fixed up either.
            if (quickStyle?.TableStyle == null)
            {
                return;
            }

            using (var assistant = new TableAppearanceAssistant(quickStyle.TableStyle, TableShape.DrawingTheme))
            {
                if (header)
                {
                    // Defaults for a table without a header: the first row gets the ordinary row
                    // fill and the quick style's fore color.
                    ThemeColor fillColor = assistant.RowFillThemeColor;
                    ThemeColor contrastFillColor = quickStyle.ForeColor;
                    if (Table.HeaderRow)
                    {
                        fillColor = assistant.HeaderRowThemeColor;
                        var fontColor = quickStyle.TableStyle.HeaderFontColor;
                        // The header font color is resolved against ProjectProvider.DrawingTheme,
                        // not the shape's theme used by the assistant.
                        contrastFillColor = (ThemeColor)fontColor.ToColor(ProjectProvider.DrawingTheme);
                    }
                
               
                    // The first row is always processed, so turning the header off resets it to
                    // plain row formatting.
                    ITableRow headerRow = Table.Rows.First();
                    foreach (ITableCell cell in headerRow.Cells)
                    {
                        if (!respectUserAppliedStyle || !cell.Style.Background.IsUserAppliedStyle)
                        {
                            // The cell text is loaded into an editor, fully selected, made bold
                            // only when the header is on, recolored, then written back as state.
                            using (var textEditor = new TextEditor())
                            {
                                textEditor.LoadRtfOrState(cell.Text);
                                textEditor.Control.SelectAll();
                                textEditor.Control.Document.Selection.Font.Bold = this.Table.HeaderRow;
                                textEditor.Control.Document.Selection.Font.ForeColor = (TextColor) contrastFillColor;
                                cell.Text = textEditor.Control.Document.State;
                            }
                            cell.Style.Background.FillColor = fillColor;
                        }
                    }
                }

                // The body pass runs when requested or whenever banding is on, so a header change
                // still refreshes bands.
                if (banded || Table.BandedRows)
                {
                    // Starting at 1 skips the header row; without a header, row 0 is a body row.
                    for (int row = Table.HeaderRow ? 1 : 0; row < Table.Rows.Count; row++)
                    {
                        ThemeColor rowFillColor;
                        if (Table.BandedRows)
                        {
                            // The first body row always gets the plain fill: with a header, row 1
                            // is plain and row 2 banded; without one, row 0 is plain and row 1
                            // banded.
                            rowFillColor = Table.HeaderRow && row % 2 != 0 || !Table.HeaderRow && row % 2 == 0
                                ? assistant.RowFillThemeColor
                                : assistant.BandedRowFillThemeColor;
                        }
                        else
                        {
                            rowFillColor = assistant.RowFillThemeColor;
                        }

                        foreach (ITableCell cell in Table.Rows[row].Cells)
                        {
                            if (!respectUserAppliedStyle || !cell.Style.Background.IsUserAppliedStyle)
                            {
                                cell.Style.Background.FillColor = rowFillColor;
                                // Body cells lose any gradient, while header cells keep theirs.
                                cell.Style.Background.Gradient = null;
                            }
                        }
                    }
                }
            }

            // Runs after every recolor, since the passes above may have given merged cells colors
            // that differ from their origin.
            FixMergedCells();
        }

        private void FixMergedCells()
        {
            // React to merged and spanned cells where styles must match those of the origin
            
            var cells = Table.Rows.SelectMany(row => row.Cells.Where(cell => cell.HorizontalMerge || cell.VerticalMerge));
            foreach (var cell in cells)
            {
                var mergeCell = Table.FindMergeOriginForCell(cell);
                // Each merged cell gets its own clone of the origin's style rather than a shared
                // reference.
                cell.Style = (ITableCellStyle) ((System.ICloneable) mergeCell.Style).Clone();
            }
        }
    }
}
