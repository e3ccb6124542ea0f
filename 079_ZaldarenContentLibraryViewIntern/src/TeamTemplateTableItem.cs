/*
 * Paints and handles input for one team template tile in a table. The tile shows its name with a
 * slide count, an image with two offset cards behind it, and a three-dot menu indicator while the
 * mouse hovers over it. Renaming goes through a Renameable helper that places a text box over the
 * text area; RenameAsync shows the new name at once and restores the old one if the commit throws.
 * Clicking the indicator, or right-clicking anywhere, opens a context menu built from the item's
 * menu entries. Moving more than two pixels after a press raises DragStarted once per press. Item
 * is cast to IRenameable, ITeamTemplateItem and ITeamSlidesItem, so it must implement all three.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using System.Windows.Forms;
using Zaldaren.Configuration;
using Zaldaren.ContentLibrary.ViewModel;
using Zaldaren.ContentLibrary.ViewModel.TeamSlides;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.Ribbon;
using Autofac;
using Microsoft.VisualStudio.Threading;

namespace Zaldaren.ContentLibrary.View.Internal
{
    internal sealed class TeamTemplateTableItem : TooltipTableItem, IRenameHost
    {
        /// <summary>
        /// Width in pixels of the zone at the right edge of the text rectangle that counts as the
        /// menu indicator, for both clicks and the hand cursor.
        /// </summary>
        private const int MenuIndicatorWidth = 24;
        /// <summary>
        /// Threshold applied to each axis separately: a 3-pixel move on X or Y starts a drag, a
        /// 2-pixel move does not.
        /// </summary>
        private const int MinimumDragDistance = 2;
        /// <summary>
        /// Shift per stacked card: card i is offset by 3 × (i + 1), so 3 and 6 pixels. Also used in
        /// the dot spacing of PaintMenuIndicator.
        /// </summary>
        private const int OffsetPixels = 3;
        private const int StackCount = 2;

        /// <summary>
        /// Set on mouse down and cleared on mouse up or once a drag starts. Null means no drag is
        /// pending.
        /// </summary>
        private Point? mouseDownLocation;
        private readonly Renameable renameable;
        private readonly JoinableTaskFactory jtf;

        public event EventHandler? DragStarted;
        public string Text { get; private set; }

        public HorizontalAlignment TextAlign => HorizontalAlignment.Center;
        protected override int VerticalImageMarginPixels => 6;
        protected override Color ImageBorderColor => Color.FromArgb(200, 200, 200);

        private IRenameable RenameableViewModel => (IRenameable)Item;
        private ITeamTemplateItem TeamTemplateItem => (ITeamTemplateItem)Item;

        public TeamTemplateTableItem(Table table, IItem item, IMetroColorTable colorTable,
            ITabFocusManager tabFocusManager) : base(table, item, colorTable,
            tabFocusManager)
        {
            jtf = ContainerFactoryBase.Container.Resolve<JoinableTaskFactory>();
            renameable = new Renameable(this);
            renameable.Initialize(RenameableViewModel);
            // Calls base.ToString() because this class's ToString override returns Text, which is
            // still unset at this point.
            Text = base.ToString();
        }

        protected override void DisposeManagedResources()
        {
            renameable.Dispose();
            base.DisposeManagedResources();
        }

        /// <summary>
        /// Shifts the bounds by the table's vertical scroll position so the text box lines up with
        /// the item as it is currently scrolled.
        /// </summary>
        public void ShowTextBox(Control textBox)
        {
            var boundsCore = GetBoundsCore();
            boundsCore.Offset(0, Table.AutoScrollPosition.Y);
            renameable.SetBounds(CalculateTextRectangle(Rectangle.Truncate(boundsCore)));
            Table.Controls.Add(textBox);
            renameable.SelectTextAndFocus();
            Invalidate();
        }

        public void HideTextBox(Control textBox)
        {
            Table.Controls.Remove(textBox);
            Invalidate();
        }

        /// <summary>
        /// The comparison is culture-aware and case-sensitive: renaming "Deck" to "deck" commits,
        /// while an identical name cancels the rename instead.
        /// </summary>
        public async Task RenameAsync(string newName)
        {
            if (Text.Equals(newName, StringComparison.CurrentCulture))
            {
                RenameableViewModel.CancelRename();
                return;
            }

            // Updates the shown text before the commit finishes. On any exception it restores the
            // previous text and rethrows, so the caller still sees the failure.
            var previousText = Text;
            Text = newName;
            Invalidate();
            try
            {
                await RenameableViewModel.CommitRenameAsync(newName).ConfigureAwait(true);
            }
            catch
            {
                Text = previousText;
                Invalidate();
                throw;
            }
        }

        public override string ToString()
        {
            return Text;
        }

        protected override void OnClick(MouseEventArgs e)
        {
            base.OnClick(e);

            // Proceeds when the click lands on the indicator with any button, or when it is a
            // right click anywhere on the tile. Other clicks leave only the base handling.
            if (!IsMouseOverMenuIndicator(e.Location) && e.Button != MouseButtons.Right)
            {
                return;
            }

            var item = (ITeamSlidesItem)Item;

            if (!item.ContextMenuItems.Any())
            {
                return;
            }

            using (var contextMenu = new RibbonMenuContextPopup())
            {
                foreach (var contextMenuItem in item.ContextMenuItems)
                {
                    // Each lambda captures its own iteration variable, so every menu entry runs
                    // the command it was built from.
                    contextMenu.AddItem(contextMenuItem.Text, contextMenuItem.Enabled, contextMenuItem.Image,
                        (_, _) => contextMenuItem.ExecuteAsync().ForceExceptionsToForeground());
                }

                // Applies the same scroll adjustment as ShowTextBox, so the popup appears at the
                // clicked point.
                contextMenu.ShowStandalone(Table, new Point(e.X, e.Y + Table.AutoScrollPosition.Y));
            }
        }

        protected override bool ShowHandCursor(Point mouseLocation)
        {
            return IsMouseOverMenuIndicator(mouseLocation);
        }

        protected override void OnPaint(PaintLayerEventArgs paintLayerEventArgs)
        {
            base.OnPaint(paintLayerEventArgs);

            // The indicator is drawn only while the adjusted mouse position lies inside the
            // painted bounds, which means only on hover.
            if (paintLayerEventArgs.Bounds.Contains(AdjustedMousePosition))
            {
                PaintMenuIndicator(paintLayerEventArgs, Table.ColorTable.TableItemTextColor);
            }
        }

        /// <summary>
        /// Tries to draw "Name (count)" in the text rectangle trimmed by 16 pixels on each side. If
        /// it does not fit, it reserves the count's measured width at the right, lets the base
        /// paint the name in what remains, and turns the tooltip on. Example: a 200-pixel rectangle
        /// leaves 168 pixels. If the full text needs 190 pixels and "(5)" needs 20, the name gets
        /// 148 pixels and the count takes the last 20.
        /// </summary>
        protected override void PaintText(PaintLayerEventArgs paintLayeredEventArgs, Rectangle textRectangle)
        {
            var font = new DeviceIndependentFont(MetroTheme.Fontname, 10f, FontStyle.Regular, GraphicsUnit.Point);

            try
            {
                var slideCountText = $"({TeamTemplateItem.SlideCount})";
                var formattedText = ToString() + " " + slideCountText;

                var textRectangleBackup = textRectangle
                    .TrimRight(16)
                    .TrimLeft(16);

                var requiredWidth =
                    (int)Math.Ceiling(paintLayeredEventArgs.Graphics.MeasureString(formattedText, font).Width);

                if (requiredWidth <= textRectangleBackup.Width)
                {
                    PaintTextCore(paintLayeredEventArgs, textRectangleBackup, formattedText);
                    showTooltip = false;
                }
                else
                {
                    showTooltip = true;
                    var remainingWidth = (int)Math.Ceiling(paintLayeredEventArgs.Graphics
                        .MeasureString(slideCountText, font).Width);

                    var nameRectangle = textRectangleBackup.TrimRight(remainingWidth);

                    base.PaintText(paintLayeredEventArgs, nameRectangle);

                    var slideCountTextBounds = Rectangle.FromLTRB(nameRectangle.Right, textRectangle.Top,
                        textRectangleBackup.Right, textRectangle.Bottom);

                    PaintTextCore(paintLayeredEventArgs, slideCountTextBounds, slideCountText);
                }
            }
            finally
            {
                font?.Dispose();
            }
        }

        /// <summary>
        /// Draws two background cards at offsets (3,3) and (6,6), farthest first, so the nearer
        /// card overlaps it. The white main rectangle goes on top before the base paints the image
        /// into it.
        /// </summary>
        protected override void PaintImage(PaintLayerEventArgs paintLayerEventArgs, Rectangle imageRectangle)
        {
            var color = Color.FromArgb(240, 240, 240);
            var stackedRectangles = new Rectangle[StackCount];

            for (var i = 0; i < stackedRectangles.Length; i++)
            {
                var rectangle = imageRectangle;
                rectangle.Offset(OffsetPixels * (i + 1), OffsetPixels * (i + 1));
                stackedRectangles[i] = rectangle;
            }

            using (var borderPen = new Pen(ImageBorderColor))
            using (var backgroundBrush = new SolidBrush(color))
            {
                foreach (var r in Enumerable.Reverse(stackedRectangles))
                {
                    paintLayerEventArgs.Graphics.FillRectangle(backgroundBrush, r);
                    paintLayerEventArgs.Graphics.DrawRectangle(borderPen, r);
                }

                paintLayerEventArgs.Graphics.FillRectangle(Brushes.White, imageRectangle);
                paintLayerEventArgs.Graphics.DrawRectangle(borderPen, imageRectangle);
            }

            base.PaintImage(paintLayerEventArgs, imageRectangle);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            mouseDownLocation = AdjustedMousePosition;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (mouseDownLocation is null)
            {
                return;
            }

            // Example: a press at (10,10) followed by a move to (13,10) exceeds 2 pixels on X. The
            // press is then cleared, so DragStarted fires only once until the next press.
            if (Math.Abs(AdjustedMousePosition.X - mouseDownLocation.Value.X) > MinimumDragDistance ||
                Math.Abs(AdjustedMousePosition.Y - mouseDownLocation.Value.Y) > MinimumDragDistance)
            {
                mouseDownLocation = null;
                OnDragStarted();
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            mouseDownLocation = null;
        }

        /// <summary>
        /// Places three 2-pixel dots 12 pixels left of the text rectangle's right edge, spaced by
        /// (height − 12) / 3. Example: a height of 30 gives a spacing of 6 and dot centres at Top +
        /// 9, 15 and 21.
        /// </summary>
        private void PaintMenuIndicator(PaintLayerEventArgs paintLayerEventArgs, Color color)
        {
            var textBounds = CalculateTextRectangle(Rectangle.Truncate(paintLayerEventArgs.Bounds));
            var offset = (textBounds.Height - OffsetPixels * 4) / 3;

            using (var pen = new Pen(color, 2f))
            {
                for (var i = 0; i < 3; i++)
                {
                    var top = textBounds.Top + 3 * 2 + offset * i + offset / 2;
                    var point = new PointF(textBounds.Right - 12, top);
                    // Saving and restoring the graphics state keeps HighQuality smoothing from
                    // affecting later painting on the same Graphics.
                    var graphicsState = paintLayerEventArgs.Graphics.Save();

                    try
                    {
                        paintLayerEventArgs.Graphics.SmoothingMode = SmoothingMode.HighQuality;

                        // Subtracting half the 2-pixel size centres the ellipse on the computed
                        // point.
                        paintLayerEventArgs.Graphics.DrawEllipse(
                            pen,
                            point.X - 2 / 2f,
                            point.Y - 2 / 2f,
                            2,
                            2);
                    }
                    finally
                    {
                        paintLayerEventArgs.Graphics.Restore(graphicsState);
                    }
                }
            }
        }

        /// <summary>
        /// The hot zone is the rightmost 24 pixels of the text rectangle, over its full height. It
        /// is computed from GetBoundsCore without the scroll adjustment used in ShowTextBox.
        /// </summary>
        private bool IsMouseOverMenuIndicator(Point mouseLocation)
        {
            var textBounds = CalculateTextRectangle(Rectangle.Truncate(GetBoundsCore()));

            var bounds = new Rectangle(textBounds.Right - MenuIndicatorWidth, textBounds.Top,
                MenuIndicatorWidth, textBounds.Height);

            return bounds.Contains(mouseLocation);
        }

        private void OnDragStarted()
        {
            DragStarted?.Invoke(this, EventArgs.Empty);
        }
    }
}
