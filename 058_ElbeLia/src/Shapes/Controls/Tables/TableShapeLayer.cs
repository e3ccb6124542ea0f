using Zaldaren.Windows.Forms;
using Zaldaren;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Autofac;
using Zaldaren.Configuration;
using System.Drawing.Imaging;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.UI;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Resources;
using Zaldaren.Runtime.InteropServices;
using ElbeLia.Shapes.Controls.Tables.Model;
using ElbeLia.Shapes.Controls.Tables.Region;
using ElbeLia.Shared.Properties;
using Zaldaren.Text.Forms;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms.Forms;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.Ribbon;
using DragEdge = Zaldaren.Drawing.Imaging.DragEdge;
using SharedResources = ElbeLia.Shared.Properties.Resources;
using SelectionMode = System.Windows.Forms.SelectionMode;
using Rectangle = System.Drawing.Rectangle;

namespace ElbeLia.Shapes.Controls.Tables
{
    internal sealed class TableShapeLayer : ShapeLayer, ITextInputKeyHandler
    {
        #region Fields
        
        /// <summary>
        /// Gets the <see cref="DragEdge"/> to <see cref="TableSelectionUnit"/> map.
        /// </summary>
        private static readonly Dictionary<DragEdge, TableSelectionUnit> DragEdgeToSelectionUnitMap = new Dictionary<DragEdge, TableSelectionUnit>
        {
            [DragEdge.TableCellSelect] = TableSelectionUnit.Cell,
            [DragEdge.TableColumnSelect] = TableSelectionUnit.Column,
            [DragEdge.TableRowSelect] = TableSelectionUnit.Row,
            [DragEdge.TableSelectAll] = TableSelectionUnit.All
        };

        /// <summary>
        ///  The last mouse down location.
        /// </summary>
        private Point lastMouseDownLocation;

        /// <summary>
        /// The pen to use when drawing the lines between split tables.
        /// </summary>
        private Pen splitterDragPen = new(MetroTheme.ColorTable.TableDragSplitterColor, 1.15f)
        {
            DashStyle = DashStyle.Dash,
            DashPattern = new float[] { 6, 4 }
        };

        #endregion

        #region Constructor And Destructor

        /// <summary>
        ///     Initializes a new instance of the <see cref="TableShapeLayer" /> class.
        /// </summary>
        /// <param name="layers">The layers.</param>
        /// <param name="shape">The shape.</param>
        public TableShapeLayer(Layers layers, IShape shape)
            : base(layers, shape)
        {
        }

        /// <summary>
        /// Disposes of managed resources.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            base.DisposeManagedResources();
            // The pen is cleared after it is disposed, so a second dispose call does nothing.
            splitterDragPen?.Dispose();
            splitterDragPen = null;
        }

        #endregion

        #region Properties

        /// <summary>
        ///     Gets a value indicating whether this instance can rotate.
        /// </summary>
        /// <value><c>true</c> if this instance can rotate; otherwise, <c>false</c>.</value>
        public override bool CanRotate => false;

        /// <summary>
        ///     A table's cells are edited in place, one at a time (the table shape itself is not).
        /// </summary>
        protected override bool CanInlineEdit => true;

        /// <summary>
        /// Gets or sets the index of the changed cell.
        /// </summary>
        /// <value>The index of the changed cell.</value>
        private int? ChangedCellIndex { get; set; }
        /// <summary>
        ///     Gets or sets the drag context.
        /// </summary>
        /// <value>The context.</value>
        private TableDragContext DragContext { get; set; }

        /// <summary>
        ///     Gets a value indicating whether this instance is dragging within shape.
        /// </summary>
        protected override bool IsDraggingWithinShape => base.IsDraggingWithinShape || DragEdge == DragEdge.TableRow || DragEdge == DragEdge.TableColumn;

        /// <summary>
        /// Gets or sets the selection region.
        /// </summary>
        /// <value>The selection region.</value>
        private ITableRegion SelectionRegion { get; set; }

        #endregion

        #region Editor Properties

        /// <summary>
        ///     Gets the inplace editor.
        /// </summary>
        /// <value>The inplace editor.</value>
        private TextEditor inplaceEditor;

        /// <summary>
        /// Gets the inplace editor.
        /// </summary>
        /// <value>The inplace editor.</value>
        private TextEditor InplaceEditor =>
            inplaceEditor ??= (TextEditor) BaseCommand.SlideView.InplaceEditor;

        /// <summary>
        ///     Gets the inplace editor control.
        /// </summary>
        /// <value>The inplace editor control.</value>
        private TextPane InplaceEditorControl =>
            (TextPane) InplaceEditor.Control;

        #endregion

        #region Methods

        /// <summary>
        /// Gets the accessible Table Selection Mode based off of the key mod state.
        /// </summary>
        /// <returns><see cref="TableSelectionMode"/>.</returns>
        private static TableSelectionMode TableSelectionMode =>
            Layers.IsShiftPressed ? TableSelectionMode.Multiple : TableSelectionMode.Single;

        /// <summary>
        /// Returns a RibbonContextPopup for the specified Ribbon Frame, if applicable.
        /// </summary>
        public override RibbonContextPopup GetRibbonContextPopup()
        {
            return TableShape.TableInplaceEditorManager?.GetContextPopup();
        }

        /// <summary>
        /// Gets the Table Shape.
        /// </summary>
        /// <value>The Table Shape.</value>
        private ITableShape TableShape =>
            (ITableShape) Shape;

        #endregion

        #region Process keys

        /// <summary>
        /// The delete Keys.
        /// </summary>
        private const Keys shiftDelete = Keys.Shift | Keys.Delete;

        /// <summary>
        /// The control tab Keys.
        /// </summary>
        private const Keys controlTab = Keys.Control | Keys.Tab;

        /// <summary>
        /// Process Command Key.
        /// </summary>
        /// <param name="keyData">The Message.</param>
        /// <returns>Boolean.</returns>
        public override bool ProcessCmdKey(Keys keyData)
        {
            // The test is true only when both Tab and Control are present, so Ctrl alone or Tab
            // alone goes on to keyboard selection.
            if ((keyData & Keys.KeyCode) == Keys.Tab && (keyData & controlTab) == controlTab)
            {
                if (TableShape.IsEditing)
                {
                    // While a cell is being edited, Ctrl+Tab is sent to the editor as a plain Tab.
                    // If nothing handles the key-down, it falls back to typing a tab character.
                    var eventArgs = new KeyEventArgs(Keys.Tab);
                    InplaceEditorControl.ProcessKeyDown(eventArgs);
                    if (!eventArgs.Handled && !eventArgs.SuppressKeyPress)
                    {
                        InplaceEditorControl.ProcessKeyPress(new KeyPressEventArgs('\t'));
                    }

                    return true;
                }

                // Outside editing, the key is left for the host to handle.
                return false;
            }

            // Keys that don't move the table selection fall through to the base. A handled key
            // repaints the layer to show the new selection.
            if (!TableShape.OnKeyboardSelectionChanged(keyData))
            {
                var handeled = base.ProcessCmdKey(keyData);
                return handeled;
            }
            Invalidate();
            return true;
        }

        /// <summary>
        /// Process Dialog Key.
        /// </summary>
        /// <param name="keyData">The Message.</param>
        /// <returns>Boolean.</returns>
        public override bool? ProcessDialogKey(Keys keyData)
        {
            // Shift+Delete must be checked first, or the selection handler could consume the
            // Delete.
            if(ProcessShiftDelete(keyData)) return true;
            
            IDisposable suspend = null;
            // Before moving to another cell with Tab, the current edit is cancelled and table
            // notifications are held. The suspend is disposed in the finally block, so the pump is
            // released even if handling throws or returns early.
            if ((keyData & Keys.KeyCode) == Keys.Tab)
            {
                TableShape.TableInplaceEditorManager.CancelInplaceEdit();
                suspend = TableShape.TableNotificationPump.Suspend();
            }

            try
            {
                var handeled = TableShape.OnKeyboardSelectionChanged(keyData);
                if (!handeled)
                {
                    var dialogKeyResult = base.ProcessDialogKey(keyData);
                    return dialogKeyResult;
                }
            }
            finally
            {
                suspend?.Dispose();
            }

            if ((keyData & Keys.KeyCode) == Keys.Tab)
            {
                // The notifications held during the move are flushed before editing starts, so
                // that editing begins on the newly selected cell.
                TableShape.TableNotificationPump.Pump();
                TableShape.TableInplaceEditorManager.BeginInlineEdit(true);
                return true;
            }

            Invalidate();
            return true;
        }

        /// <summary>
        /// Allows shift + delete for Column/Row Deletion.
        /// </summary>
        /// <param name="keyData">The Keys.</param>
        /// <returns>Boolean.</returns>
        private bool ProcessShiftDelete(Keys keyData)
        {
            var deleted = false;

            // Only the exact combination counts. Shift+Delete with any other modifier, such as
            // Ctrl, is not treated as a row or column delete.
            if (keyData == shiftDelete)
            {
                // Get Selected Cell Locations.
                var cells = TableShape.Table.SelectedCells.Select(TableShape.Table.IndexOf).ToList();

                // With no selected cells nothing is deleted, and the key goes on to normal
                // handling.
                if (cells.Any())
                {
                    // Check whether the selected cells span every row.
                    var rowIsSelected = cells.Select(cellLocation => cellLocation.Row).Distinct().Count() == TableShape.Table.Rows.Count;

                    if (rowIsSelected)
                    {
                        using var undoGroup = TableShape.UndoManager.BeginUndoGrouping(SharedResources.DeleteColumns);

                        // The shape is added to the group before deletion, so undo can restore the
                        // removed columns.
                        undoGroup.Add(TableShape);
                        TableShape.DeleteSelectedColumns();

                        deleted = true;
                    }
                    else
                    {
                        // Check whether the selected cells span every column.
                        var columnIsSelected = cells.Select(cellLocation => cellLocation.Column).Distinct().Count() == TableShape.Table.Columns.Count;

                        if (columnIsSelected)
                        {
                            using var undoGroup = TableShape.UndoManager.BeginUndoGrouping(SharedResources.DeleteRows);

                            undoGroup.Add(TableShape);
                            TableShape.DeleteSelectedRows();

                            deleted = true;
                        }
                    }
                }
            }

            return deleted;
        }

        #endregion

        #region Overridden Mouse Drag Methods

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.MouseMove" /> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.MouseEventArgs" /> that contains the event data.</param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            // A move that reports the exact mouse-down point is not a drag. It goes straight to
            // the base so it cannot start a cell or row selection.
            if(lastMouseDownLocation == e.Location)
            {
                base.OnMouseMove(e);
                return;
            }
            
            if (DragContext != null)
            {
                var location = Snap(e.Location);
                // move using offsetMin and offsetMax as the bounds
                // note: offset max == Max Float, as it is unbounded!
                var newOffset = DragEdge == DragEdge.TableColumn ? location.X - Location.X : location.Y - Location.Y;

                // Repaint to move the drag line.
                if (Math.Abs(DragContext.Offset - newOffset) > 0)
                {
                    DragContext.Offset = newOffset;
                    Invalidate();
                    return;
                }
            }

            if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Right)
            {
                var selectionUnit = TableSelectionUnit.None;
                // Snapshot the flag so the cell-select check and the else branch agree during this
                // event.
                var selectingIntoTable = IsSelectingWithinShape;
                //If the layer is inside and selecting within, perform a cell select
                if (selectingIntoTable && Location.Contains(e.Location))
                {
                    selectionUnit = TableSelectionUnit.Cell;
                }
                else
                {
                    //if not within shape, perform a Table Row/Column Select
                    if (DragEdge == DragEdge.TableColumnSelect) selectionUnit = TableSelectionUnit.Column;
                    else if (DragEdge == DragEdge.TableRowSelect) selectionUnit = TableSelectionUnit.Row;
                }

                if (selectionUnit != TableSelectionUnit.None)
                {
                    // Dragging always extends the selection (Multiple) whatever the Shift state,
                    // so the selection grows from the mouse-down anchor.
                    var changed = TableShape.OnMouseSelectionChanged(e.Location, selectionUnit, TableSelectionMode.Multiple);
                    if (changed) Invalidate();
                    return;
                }
            }

            base.OnMouseMove(e);
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.MouseUp" /> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.MouseEventArgs" /> that contains the event data.</param>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // A resize is only committed when ComputeModifiedCellIndex found a boundary. A plain
            // click or a selection drag leaves ChangedCellIndex null.
            if (DragContext != null && ChangedCellIndex != null)
            {
                // The table is added to the group before it is resized, so that one undo step
                // restores the sizes from before the drag.
                using (var undoGroup = Shape.UndoManager.BeginUndoGrouping(Properties.CaptureResources.Resources.CellSize))
                {
                    undoGroup.Add(TableShape);
                    // The final point is snapped the same way as the drag guide, so the committed
                    // size matches the line the user saw.
                    TableShape.ResizeTableUnitOnDrag(DragEdge, ChangedCellIndex.Value, Snap(e.Location));
                }
                Invalidate();
            }

            //NOTE: Always reset in OnMouseUp, not GetCursor, because GetCursors does not always get hit
            //when the handle leaves the layer!!
            ChangedCellIndex = null;
            // These fields must all be reset together. A stale DragContext would keep OnMouseMove
            // in resize mode and keep OnPaintOverlay drawing a guide.
            DragContext = null;
            IsDragging = false;
            IsSelectingWithinShape = false;
            SelectionRegion = null;
        }

        #endregion

        #region Inplace Editing

        /// <summary>
        /// Determines whether the supplied key is an input key.
        /// Return <c>true</c> to let the control process it otherwise <c>false</c> to let the layer handle it and <c>null</c> to force default processing.
        /// </summary>
        /// <param name="keyData">The key.</param>
        /// <returns><c>true</c> to let the control process it otherwise <c>false</c> to let the layer handle it.</returns>
        public bool? IsInputKey(Keys keyData)
        {
            // Tab is claimed from the text control so that the layer's ProcessDialogKey moves
            // between cells. All other keys get the default processing.
            return (keyData & Keys.KeyCode) == Keys.Tab ? false : null;
        }

        #region KeyPress

        /// <summary>Raises the KeyPress event and starts inline editing of the table when the key can be handled.</summary>
        /// <param name="e">A <see cref="KeyPressEventArgs" /> that contains the event data.</param>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            var c = e.KeyChar;

            // A printable key on a selected table starts editing with that character, so typing
            // replaces the content the way a spreadsheet does.
            if (CanHandleKeyPress(c))
            {
                TableShape.TableInplaceEditorManager.BeginInlineEdit(c);
                e.Handled = true;
            }
        }

        #endregion

        #endregion

        #region Paint Methods

        /// <summary>
        ///     Gets the <see cref="PaintState" /> to use when painting this <see cref="Layer" />.
        /// </summary>
        /// <param name="imageContext">The image context.</param>
        /// <param name="pstate">The pstate.</param>
        /// <returns>PaintState.</returns>
        protected override PaintState GetPaintState(IImageContext imageContext, PaintState pstate)
        {
            // EditText is always requested, so OnPaintShapeLayer can draw the cell text in every
            // pass except design and settings images.
            return base.GetPaintState(imageContext, pstate) | PaintState.EditText;
        }

        /// <summary>
        /// Called when [paint content].
        /// </summary>
        /// <param name="e">The <see cref="PaintLayerEventArgs"/> instance containing the event data.</param>
        protected override void OnPaintContent(PaintLayerEventArgs e)
        {
            // Printing counts as a built image. Selected cells are skipped there, and while
            // editing, so no selection colour is printed or captured.
            var isBuildImage = e.PaintState.HasFlag(PaintState.Printing);

            if (TableShape.TablePaintElementCalculator == null) return;

            var oldTransform = e.Graphics.Save();
            try {
                using (var t = e.Graphics.Transform) 
                {
                    // This cancels the translation but keeps the scale, so the table is drawn from
                    // the graphics origin in the current scale. The original transform is restored
                    // in the finally block.
                    e.Graphics.TranslateTransform(-t.OffsetX, -t.OffsetY, MatrixOrder.Append);
                }
                
                using var brush = new SolidBrush(Color.Empty);
                using var selectedCellBrush = new SolidBrush(Color.FromArgb(150, MetroTheme.ColorTable.TableCellSelectionColor));
                // During a stage resize, cells are painted as if editing, so selected cells are
                // left out.
                var isMainForm = (MainFormBase.Current as MainForm)?.Stage.Resizing ?? false;
                var isEditing = TableShape.IsEditing || isMainForm || e.Contains(PaintState.ThumbnailImage);
                // Paint Table Cells
                foreach(var tableRectangle in TableShape.TablePaintElementCalculator.TableRectangles.ToArray())
                {

                    if ((isBuildImage || isEditing) && tableRectangle.Selected) continue;

                    var bounds = tableRectangle.Bounds;
                    if (e.Contains(PaintState.ThumbnailImage))
                    {
                        // In thumbnails, edges lying on the table's outer bounds are pulled in by
                        // a quarter unit so the fill is not clipped at the image edge. For
                        // example, a cell at X 0 starts at 0.25, and one ending at the table width
                        // is 0.25 narrower.
                        bounds.X = bounds.X == 0 ? .25f : bounds.X;
                        bounds.Y = bounds.Y == 0 ? .25f : bounds.Y;
                        bounds.Width = bounds.Right == TableShape.Table.Size.Width ? bounds.Width - .25f : bounds.Width;
                        bounds.Height = bounds.Bottom == TableShape.Table.Size.Height ? bounds.Height - .25f : bounds.Height;
                    }

                    if (tableRectangle.BackgroundStyle.Gradient != null)
                    {
                        using (var path = new GraphicsPath())
                        {
                            path.AddRectangle(bounds);
                            tableRectangle.BackgroundStyle.Gradient.PaintFill(e.Graphics, path, bounds, bounds, Shape.Rotation, false, Shape.DrawingTheme, null, e.Alpha);
                        }
                    }
                    else
                    {
                        var backColor = tableRectangle.BackgroundStyle.FillColor.ToColor(Shape.DrawingTheme);
                        // The cell colour's own alpha is scaled by the layer opacity. An alpha of
                        // 200 at opacity 0.5 gives 100.
                        brush.Color = Color.FromArgb((int)(e.Alpha * backColor.A), backColor);
                        e.Graphics.FillRectangle(brush, bounds);
                    }

                    if (tableRectangle.Selected)
                    {
                        e.Graphics.FillRectangle(selectedCellBrush, bounds);
                    }
                }

                if (e.Contains(PaintState.Printing))
                {
                    e.Graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
                    e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
                }

                using (var pen = new Pen(Color.Empty))
                {
                    // Boundary lines are drawn after the inner lines.
                   foreach(var line in TableShape.TablePaintElementCalculator.TableLines.Where(l => (l.Style.DashType != DashType.None)).OrderBy(line => line.IsBoundaryLine).ToArray())
                   {
                        // Set Pen Color
                        pen.Color = line.Style.ThemeColor.ToColor(Shape.DrawingTheme);
                        
                        if (e.Alpha < 1.0f)
                        {
                            pen.Color = pen.Color.ApplyAlpha(e.Alpha);
                        }

                        // Set tan line width
                        pen.Width = line.Style.Weight;

                        // Set the line style
                        ApplyDashStyle(pen, line.Style.DashType);

                        // No anchor at the line end.
                        pen.EndCap = LineCap.NoAnchor;

                        e.Graphics.DrawLine(pen, line.Start, line.End);
                    }
                }
            }
            finally 
            {
                e.Graphics.Restore(oldTransform);
            }
        }

        /// <summary>
        /// Applies the dash style and pattern to the pen from the Zaldaren dash type.
        /// </summary>
        /// <param name="pen">The <see cref="Pen"/>.</param>
        /// <param name="dashType">The <see cref="DashType"/>.</param>
        public static void ApplyDashStyle(Pen pen, DashType dashType)
        {
            if (dashType == DashType.Solid)
            {
                pen.DashStyle = DashStyle.Solid;
                pen.DashCap = DashCap.Flat;
            }
            else
            {
                pen.DashStyle = DashStyle.Custom;
                pen.DashPattern = DashTypeAttribute.GetDashTypePattern(dashType);
                // Only the Round dash type gets round caps; all other custom patterns use flat
                // ends.
                pen.DashCap = dashType == DashType.RoundDot ? DashCap.Round : DashCap.Flat;
            }
        }

        /// <summary>
        ///     Paints the edit text.
        /// </summary>
        /// <param name="e">The <see cref="PaintLayerEventArgs" /> instance containing the event data.</param>
        private void OnPaintEditText(PaintLayerEventArgs e)
        {
            if (TableShape.TablePaintElementCalculator == null)
            {
                return;
            }

            var oldTransform = e.Graphics.Save();
            try {
                // paint with pixel
                e.Graphics.PixelOffsetMode = PixelOffsetMode.Default;
                // The bounds and the current clip are put through the same transform, so text
                // clipping can be done in device units on the HDC.
                var normalizedBoundsForClippingCalculations = ImagingHelper.NormalizeRectangle(e.Bounds);
                var clippingPoints = new[]
                {
                    normalizedBoundsForClippingCalculations.Location, new PointF(normalizedBoundsForClippingCalculations.Right, normalizedBoundsForClippingCalculations.Bottom),
                    e.Graphics.ClipBounds.Location, new PointF(e.Graphics.ClipBounds.Right, e.Graphics.ClipBounds.Bottom)
                };
                var scale = 1f;
                using (var m = e.Graphics.Transform)
                {
                    m.TransformPoints(clippingPoints);
                    // Element 0 is the x scale of the matrix. It is used only when printing; on
                    // screen the image context scale is used.
                    scale = m.Elements[0];
                }

                var screenContext = e.Graphics.GetHdc();
                try
                {
                    // The DC state is saved so that the clip regions selected for each cell are
                    // undone by RestoreDC before the HDC is released.
                    var saveScreenContext = gdi32.SaveDC(screenContext);
                    try
                    {
                        using (var ms = new Matrix())
                        {
                            var transformedTotalBounds = RectangleF.FromLTRB(clippingPoints[0].X, clippingPoints[0].Y, clippingPoints[1].X, clippingPoints[1].Y);
                            var transformedClippingBounds = RectangleF.FromLTRB(clippingPoints[2].X, clippingPoints[2].Y, clippingPoints[3].X, clippingPoints[3].Y);

                            ms.Translate(transformedTotalBounds.Left, transformedTotalBounds.Top);
                            var scaleToUse = e.Contains(PaintState.Printing) ? scale : e.ImageContext.Scale;
                            ms.Scale(scaleToUse, scaleToUse);

                            // Variable positions are gathered again only for live painting. Design
                            // and print passes keep the list that is already there.
                            var shouldFlushVariablesAndOffsets = !e.Contains(PaintState.Design) && !e.Contains(PaintState.Printing);
                            if (shouldFlushVariablesAndOffsets) VariablesAndOffsets.Clear();
                            
                            foreach (var textElement in TableShape.TablePaintElementCalculator.TableCellTextElements.ToList())
                            {
                                var displayRectangle = Rectangle.Round(textElement.EditorBounds);
                                // The editor bounds are moved from the normalised origin to the
                                // paint bounds origin.
                                displayRectangle.Offset(-normalizedBoundsForClippingCalculations.Left.RoundToInt() + e.Bounds.X.RoundToInt(), -normalizedBoundsForClippingCalculations.Top.RoundToInt() + e.Bounds.Top.RoundToInt());

                                var tableCell = TableShape.Table.Rows[textElement.TableCellLocation.Row].Cells[textElement.TableCellLocation.Column];

                                var points = new[]
                                {
                                    new PointF(displayRectangle.Location.X - tableCell.Style.Margins.Left + (tableCell.Style.LeftBorder.Weight  / 2),
                                               displayRectangle.Location.Y - tableCell.Style.Margins.Top + (tableCell.Style.TopBorder.Weight / 2)),
                                    new PointF(displayRectangle.Right + tableCell.Style.Margins.Right - (tableCell.Style.RightBorder.Weight / 2),
                                               displayRectangle.Bottom + tableCell.Style.Margins.Bottom - (tableCell.Style.BottomBorder.Weight / 2))
                                };
                                ms.TransformPoints(points);

                                var transformedBounds = RectangleF.FromLTRB(points[0].X, points[0].Y, points[1].X, points[1].Y);
                                if (!transformedClippingBounds.IntersectsWith(transformedBounds)) continue;
                                // A cell that is only partly visible is clipped to the visible
                                // area. Fully hidden cells are skipped.
                                if (!transformedClippingBounds.Contains(transformedBounds)) transformedBounds = RectangleF.Intersect(transformedClippingBounds, transformedBounds);

                                using var ed = new TextEditor(new TableCellTextBaseFormat(TableShape, tableCell, e.Alpha));
                                // The cell under edit is drawn by the live editor, so it is not
                                // painted here.
                                if (tableCell.Editing) continue;

                                ed.LoadRtfOrState(VariableContentTranslation.ToDisplay(((ITextObject)tableCell).Text,
                                    ShapeLayer.GetSlideFromImageContext(e.ImageContext) ?? Shape.Slide));

                                // Empty cells are skipped, which saves setting up the layout and
                                // drawing.
                                if (string.IsNullOrEmpty(ed.Control.Document.Text)) continue;

                                var clip = Rectangle.Round(transformedBounds);
                                // Each cell gets its own clip region. The region can be deleted at
                                // once because SelectClipRgn copies it into the DC.
                                var region = gdi32.CreateRectRgn(clip.Left, clip.Top, clip.Right, clip.Bottom);
                                gdi32.SelectClipRgn(screenContext, region);
                                gdi32.DeleteObject(region);

                                ed.Control.Autofit = ((ITextBoxBase)TableShape).DrawAutofit == Autofit.Shrink ? TextAutofit.Shrink : TextAutofit.None;
                                ed.Control.Document.Scale = ((ITextBoxBase) TableShape).DocumentScaleFactor;
                                ed.Control.LayoutBounds = displayRectangle;
                                ed.Control.LayoutTransform = ms;
                                ed.Control.SpellCheckEnabled = CanDrawSpellingMarkups(e.PaintState);
                                ed.Control.TextDirection = tableCell.Style.TextDirection;
                                ed.Control.VerticalAlignment = tableCell.Style.VerticalAlign;
                                ed.Control.Wrap = ((ITextBoxBase)TableShape).WrapText;
                                ed.Control.Draw(screenContext, true, null);

                                if(shouldFlushVariablesAndOffsets)
                                {
                                    base.VariablesAndOffsets.Add(ed.Control.Document.Variables, ((TextPane)ed.Control).GetScreenToLayoutMatrix());
                                }
                            }
                        }
                    }
                    finally
                    {
                        gdi32.RestoreDC(screenContext, saveScreenContext);
                    }
                }
                finally
                {
                    e.Graphics.ReleaseHdc(screenContext);
                }
            }
            finally
            {
                e.Graphics.Restore(oldTransform);
            }
        }

        /// <summary>Called when [paint layer shape].</summary>
        /// <param name="paintLayerEventArgs">The <see cref="PaintLayerEventArgs" /> instance containing the event data.</param>
        protected override void OnPaintShapeLayer(PaintLayerEventArgs paintLayerEventArgs)
        {
            // Cell text is drawn through a raw HDC. The lock keeps GDI use in order against other
            // painters.
            using (GdiSafeLock.Enter())
            {
                base.OnPaintShapeLayer(paintLayerEventArgs);

                if (!paintLayerEventArgs.Contains(PaintState.SettingsImage) &&
                    !paintLayerEventArgs.Contains(PaintState.Design) &&
                    paintLayerEventArgs.Contains(PaintState.EditText))
                {
                    OnPaintEditText(paintLayerEventArgs);
                }
            }
        }

        /// <summary>
        /// Called when [paint shape].
        /// </summary>
        /// <param name="e">The <see cref="PaintLayerEventArgs" /> instance containing the event data.</param>
        protected override void OnPaintShape(PaintLayerEventArgs e)
        {
            if (e.Contains(PaintState.ThumbnailImage))
                OnPaintContent(e);
        }

        /// <summary>Classes that derive from Layer should use this method instead of OnPaint to paint on the design surface. </summary>
        /// <param name="e">The PaintLayerEventArgs object.</param>
        protected override void OnPaintOverlay(PaintLayerEventArgs e)
        {
            // There is no guide without a drag, and it is never printed.
            if (DragContext == null || e.Contains(PaintState.Printing))
            {
                return;
            }

            // current drag bounds
            var dragBounds = DragContext.DragEdge == DragEdge.TableColumn
                ? new PointF(e.Bounds.X + DragContext.Offset, e.Bounds.Y) 
                : new PointF(e.Bounds.X, e.Bounds.Y + DragContext.Offset);

            var dragBoundsView = DragContext.DragEdge == DragEdge.TableColumn
                ? new PointF(e.Bounds.X + DragContext.Offset, e.Bounds.Bottom) 
                : new PointF(e.Bounds.Right, e.Bounds.Y + DragContext.Offset);

            var s = e.Graphics.Save();
            try
            {
                e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                e.Graphics.DrawLine(splitterDragPen, dragBounds, dragBoundsView);
            }
            finally
            {
                e.Graphics.Restore(s);
            }
        }

        /// <summary>
        /// Draws a highlight over the bounds of the layer while dragging.
        /// </summary>
        protected internal override void PaintDrag(PaintLayeredEventArgs e)
        {
            using var brush = new SolidBrush(Color.FromArgb(150, MetroTheme.ColorTable.TableCellSelectionColor));
            e.Graphics.FillRectangle(brush, Rectangle.Round(Location));
        }

        #endregion

        #region Events

        /// <summary>
        /// Called when [selection changed].
        /// </summary>
        /// <param name="e">The <see cref="LayerSelectionEventArgs" /> instance containing the event data.</param>
        protected override void OnSelectionChanged(LayerSelectionEventArgs e)
        {
            base.OnSelectionChanged(e);

            // if we are deselecting and the reason is not from a Table Element
            if (!e.Select && (e.Reason & SelectionReason.TableElement) != SelectionReason.TableElement)
            {
                if ((e.Reason & ShapeSelectionReason.Restore) != ShapeSelectionReason.Restore)
                    TableShape.ClearTableSelection();

                // Repaint once nothing is selected, so the removed selection colour disappears.
                if (Layers.SelectedLayers.Count == 0)
                    Invalidate();
            }
        }

        /// <summary>
        /// Called when the layer was removed from the parent layers collection.
        /// </summary>
        /// <param name="e">The <see cref="EventArgs" />  that contains the event data.</param>
        protected override void OnRemoved(EventArgs e)
        {
            base.OnRemoved(e);
            // The handler is unsubscribed on removal to match the subscription in OnAdded, so a
            // removed layer stops reacting to selection and can be released.
            Layers.SelectionChanged -= OnLayersSelectionChanged;
        }

        /// <summary>
        /// Called when the layer was added to the parent layers collection.
        /// </summary>
        /// <param name="e">The <see cref="EventArgs" />  that contains the event data.</param>
        protected override void OnAdded(EventArgs e)
        {
            base.OnAdded(e);
            Layers.SelectionChanged += OnLayersSelectionChanged;
        }

        #endregion

        #region Private Methods

        protected override Cursor GetDragCursor(DragEdge dragEdge, MouseEventArgs e)
        {
            // Resize edges use the standard split cursors. The selection edges use cursors
            // resolved from the container.
            return dragEdge switch
            {
                DragEdge.TableColumn => Cursors.VSplit,
                DragEdge.TableRow => Cursors.HSplit,
                DragEdge.TableCellSelect or DragEdge.TableColumnSelect or DragEdge.TableRowSelect or DragEdge.TableSelectAll => ContainerFactoryBase.Container.Resolve<TableCursors>().GetDragCursor(dragEdge),
                _ => base.GetDragCursor(dragEdge, e)
            };
        }

        /// <summary>
        /// Determines whether the specified value contains any of the values to check.  
        /// </summary>
        /// <typeparam name="T">The Enum Type.</typeparam>
        /// <param name="valueToTest">The value to check.</param>
        /// <param name="values">The values to check against.</param>
        /// <returns><c>true</c> if [is any value set] [the specified value to test]; otherwise, <c>false</c>.</returns>
        private static bool IsAnyValueSet<T>(T valueToTest, params T[] values) where T : struct
        {
            return values.Any(value => valueToTest.Equals(value));
        }

        /// <summary>
        ///     Computes the index of the modified cell under the mouse for resizing.
        /// </summary>
        /// <param name="elementCollection">Table Element Collection.</param>
        /// <param name="elementCollectionStartingBounds">Current Table Element Collection Bounds.</param>
        /// <param name="mouseLocation">Mouse Location.</param>
        /// <param name="minimumDimension">The minimum Column Size.</param>
        private void ComputeModifiedCellIndex(IReadOnlyList<ITableUnit> elementCollection,
            float elementCollectionStartingBounds, float mouseLocation, float minimumDimension)
        {
            if (SelectionRegion == null)
            {
                // Without a selection region there is no hit width to test against, so no drag is
                // started.
                return;
            }

            // The mouse distance is taken as an absolute value, so it is measured the same way
            // whichever side of the start bound the position lies on.
            var mouseDistanceFromStartingTableBound = Math.Abs(mouseLocation - elementCollectionStartingBounds);
            float accumulatedDimension = 0;
            // This walks the units in order and keeps a running total of their sizes, so each
            // step's total is the position of that unit's far boundary.
            for (var elementIndex = 0; elementIndex < elementCollection.Count; elementIndex++)
            {
                // if we are at the last ITableElement element in the collection (the table column/row?) then break
                if (elementIndex == elementCollection.Count - 1 && DragEdge != DragEdge.TableRow) break;

                var element = elementCollection[elementIndex];
                var mouseDistanceFromAccumulatedDimension = accumulatedDimension + element.Dimension;

                // A boundary is hit when the mouse lies within half the selection region width of
                // it. With a region width of 6, a boundary at 120 matches mouse distances from 117
                // through 123.
                if (Math.Abs(mouseDistanceFromStartingTableBound - mouseDistanceFromAccumulatedDimension) <= SelectionRegion.RegionWidth / 2)
                {
                    // The dragged boundary can't come closer than the minimum dimension to the
                    // start of the unit being resized. With an accumulated 100 and a minimum of
                    // 20, the lowest offset is 120.
                    var offsetMin = accumulatedDimension + minimumDimension;
                    // Resizing shares space with the next unit, so the limit is that next unit's
                    // far edge minus the minimum size. A TableDrag has no next unit to shrink and
                    // stays unbounded; the preceding break keeps index + 1 in range for every
                    // other edge.
                    var offsetMax = DragEdge == DragEdge.TableRow ? float.MaxValue : mouseDistanceFromAccumulatedDimension + elementCollection[elementIndex + 1].Dimension - minimumDimension;
                    DragContext = new TableDragContext(DragEdge, mouseDistanceFromStartingTableBound, offsetMin, offsetMax);
                    ChangedCellIndex = elementIndex;
                    IsDragging = true;
                    return;
                }

                // Move on to the next unit's boundary. The first match wins, so if two boundaries
                // are closer together than the region width, the earlier one is taken.
                accumulatedDimension = mouseDistanceFromAccumulatedDimension;
            }
        }

        /// <summary>
        ///     Clears the table selection when another layer is selected.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="LayerSelectionEventArgs" /> instance containing the event data.</param>
        private void OnLayersSelectionChanged(object sender, LayerSelectionEventArgs e)
        {
            // Picking any other layer clears the table's cell selection, even if this table stays
            // selected.
            if (Layers.SelectedLayers.Any(layer => layer != this))
            {
                TableShape.ClearTableSelection();
            }
        }

        /// <summary>
        /// Selects if necessary.
        /// </summary>
        private void SelectIfNecessary(bool clearAll, ulong reason)
        {
            // The layer is selected if it isn't yet. It is also re-selected, when clearAll is set,
            // to reduce a multi-selection to this layer.
            if (!Selected || clearAll && Layers.SelectedLayers.Count > 1)
                Select(true, reason);
        }

        /// <summary>
        ///     Enacts the snap to grid functionality.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>The PointF.</returns>
        private Point Snap(Point source)
        {
            // SkipSnap allows one drag to ignore the grid even while snapping is enabled.
            return StageContext.SnapToGrid && CanSnap ? Point.Round(Layers.PointToGrid(source, StageContext)) : source;
        }

        #endregion

        #region TableDragContext

        /// <summary>
        /// Table Drag Context
        /// </summary>
        internal sealed class TableDragContext
        {
            private float offset;

            private readonly float offsetMin;
            private readonly float offsetMax;

            /// <summary>
            /// Gets the how much the user has dragged the shape.
            /// </summary>
            /// <value>The offset.</value>
            public float Offset
            {
                get
                {
                    // The clamp is applied on read, not on write. The raw offset keeps following
                    // the mouse, so the line comes back to the cursor once the mouse returns
                    // inside the bounds.
                    if (offset < offsetMin) return offsetMin;
                    if (offset > offsetMax) return offsetMax;
                    return offset;
                }

                // The stored value is left unclamped on purpose; all consumers read it through the
                // clamping getter.
                internal set => offset = value;
            }

            /// <summary>
            /// Gets the drag edge.
            /// </summary>
            public DragEdge DragEdge { get; }

            /// <summary>
            /// Initializes a new instance of the <see cref="TableDragContext" /> class.
            /// </summary>
            /// <param name="dragEdge">The drag edge.</param>
            /// <param name="offset">The mouse distance from the starting table bound.</param>
            /// <param name="offsetMin">The minimum amount to move the edge.</param>
            /// <param name="offsetMax">The maximum amount to move the edge.</param>
            public TableDragContext(DragEdge dragEdge, float offset, float offsetMin, float offsetMax)
            {
                // The drag starts at the mouse's distance from the table bound, which may already
                // lie outside the range until it is read through Offset.
                this.offset = offset;
                this.offsetMin = offsetMin;
                this.offsetMax = offsetMax;
                DragEdge = dragEdge;
            }
        }
        #endregion
    }
}
