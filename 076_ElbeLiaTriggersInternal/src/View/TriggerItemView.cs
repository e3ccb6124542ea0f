/*
 * Lays out and paints one trigger entry of a list by building a LineView for each line of the
 * trigger, sizing them, and drawing them stacked under a tick mark. Measure must run before Paint
 * so that Size is set, and Resize redoes the layout for a new width. Paint hands a line-drawing
 * callback to PaintTrigger, which first draws the drag or selection background, then runs the
 * callback, then adds the enabled icon and gripper. All drawing happens inside a graphics
 * container, so the transform and smoothing changes made for dragging are undone afterwards.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Reactive.Disposables;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using Zaldaren.Drawing;
using ElbeLia.Triggers.Internal.ViewModel;

namespace ElbeLia.Triggers.Internal.View
{
    internal class TriggerItemView : TriggerItemBase
    {
        private const int DragAdornerLeftOffset = 10;
        private const int DragShadowOffsetPixels = 3;
        private const int DragItemCornerRadius = 2;
        private static readonly Color DragItemShadowColor = Color.FromArgb(40, 0, 0, 0);
        private static readonly Color DragItemSelectionBackgroundColor = Color.FromArgb(200, TriggersListStyles.SelectedBackColor);

        /// <summary>
        /// Keyed by each view's own Line, so each line item may appear only once; ToDictionary
        /// throws on a duplicate key.
        /// </summary>
        protected Dictionary<ILineItem, LineView> lineViews;

        public ITriggerItem TriggerItem { get; }
        public IEnumerable<LineView> LineViews
        {
            get
            {
                return lineViews.Values;
            }
        }

        public TriggerItemView(ITriggerItem item, int width, ITriggerGroup triggerGroup, ISelection selection, TriggerItemAdornerViewModel triggerItemAdornerViewModel) 
            : base(triggerGroup, selection, triggerItemAdornerViewModel, width)
        {
            TriggerItem = item;
            this.width = width;
            this.triggerGroup = triggerGroup;
            this.selection = selection;
            this.triggerItemAdornerViewModel = triggerItemAdornerViewModel;
            // Built for the non-classic layout, so the trigger name and Action lines are used
            // rather than Event lines.
            lineViews = CreateLineViews(item, isClassicView: false).ToDictionary(view => view.Line);
        }

        public virtual void Measure(Graphics graphics)
        {
            // Measuring happens only once: after Size is non-empty, later calls return at once,
            // and Resize is the way to lay out again.
            if (Size != Size.Empty)
                return;

            foreach (var lineView in lineViews.Values)
            {
                lineView.Measure(graphics);
            }

            // Runs after every line is measured, because CalculateSize sums the line heights.
            Size = CalculateSize();
        }

        public void Resize(int newWidth, Graphics graphics)
        {
            // Stored before the lines are resized so that CalculateSize uses the new width for the
            // item.
            width = newWidth;

            foreach(var lineView in lineViews.Values)
            {
                lineView.Resize(newWidth, graphics);
            }

            Size = CalculateSize();
        }

        public void Paint(Graphics graphics, IBlock blockUnderMouse, int triggerGroupStart, bool drawMouseOverState, bool paintAsDragging = false)
        {
            // Selection is checked against the underlying trigger, not against this view.
            bool paintAsSelected = selection.Contains(TriggerItem.Trigger);

            PaintTrigger(
                graphics,
                triggerGroupStart,
                paintAsDragging,
                paintAsSelected,
                drawMouseOverState,
                () =>
                {
                    var y = triggerGroupStart + 1;
                    PaintTickMark(graphics, y, paintAsSelected);

                    foreach (var lineView in lineViews)
                    {
                        // The trigger's disabled state is passed as the inverse of Enabled.
                        lineView.Value.Paint(graphics, blockUnderMouse, y, paintAsSelected, !TriggerItem.Trigger.Enabled, paintAsDragging, drawMouseOverState);
                        y += lineView.Value.Size.Height;
                    }
                });
        }

        /// <summary>
        /// Example: two lines of height 18 give 1 + 36 + 2 = 39.
        /// </summary>
        protected virtual Size CalculateSize()
        {
            // Height: 1 padding at top, plus the height of all lines, plus 2 padding at the bottom
            return new Size(width, 1 + lineViews.Values.Sum(lineMeasurement => lineMeasurement.Size.Height) + 2);
        }

        private void PaintTickMark(Graphics graphics, int y, bool selected)
        {
            // Drawn at a fixed x of 35, vertically centred on the first line's y.
            TextRenderer.DrawText(graphics, "–", TriggersListStyles.NormalFont, new Point(35, y), selected ? TriggersListStyles.SelectedItemFontColor : TriggersListStyles.ItemFontColor, TextFormatFlags.VerticalCenter);
        }

        /// <summary>
        /// Uses the current width field, so it must be set before line views are created.
        /// </summary>
        private LineView of(ILineItem line, int indentation)
        {
            return new LineView(line, width, indentation);
        }

        protected IEnumerable<LineView> CreateLineViews(ITriggerItem triggerItem, bool isClassicView)
        {
            var conditions = triggerItem.Conditions;

            // Name lines appear only in the non-classic layout and only when the trigger supports
            // a name, at indentation 1.
            var triggerName = isClassicView || !triggerItem.Trigger.SupportsTriggerName
                ? Array.Empty<LineView>()
                : triggerItem.TriggerName.Select(triggerName => new LineView(triggerName, width, indentationLevel: 1));

            // Event or Action lines sit at indentation 1, while conditions, options and else lines
            // sit at indentation 2.
            var eventOrActions = (isClassicView ? triggerItem.Event : triggerItem.Action).Select(item => of(item, 1));
            var actions = conditions.Select(condition => of(condition, 2));
            var options = triggerItem.Options.Select(item => of(item, 2));
            var elseLines = triggerItem.ElseLines.Select(line => of(line, 2));

            // ToList runs the lambdas now, so every view captures the width in effect at creation.
            return triggerName
                .Concat(eventOrActions)
                .Concat(actions)
                .Concat(options)
                .Concat(elseLines)
                .ToList();
        }

        protected void PaintTrigger(Graphics graphics, int triggerGroupStart, bool paintAsDragging, bool paintAsSelected, bool drawMouseOverState, Action paintTriggerLines)
        {
            var itemBounds = new Rectangle(0, triggerGroupStart, Size.Width, Size.Height);

            var container = graphics.BeginContainer();
            // The using block ends the container even if painting throws, restoring the transform
            // and smoothing mode changed for dragging.
            using (Disposable.Create(() => graphics.EndContainer(container)))
            {
                // The dragging look takes precedence over the selection highlight.
                if (paintAsDragging)
                {
                    PaintDraggingBackground();
                }
                else if (paintAsSelected)
                {
                    PaintSelectionHighlight(graphics, itemBounds);
                }

                // Lines are drawn after the background so they appear on top of it.
                paintTriggerLines();
                PaintEnabledIcon();
                PaintGripper();
            }


            void PaintDraggingBackground()
            {
                using (var backgroundBrush = new SolidBrush(DragItemSelectionBackgroundColor))
                {
                    // Shifts everything drawn later in the container 10 pixels right, including
                    // the lines, icon and gripper.
                    graphics.TranslateTransform(DragAdornerLeftOffset, 0);
                    graphics.SmoothingMode = SmoothingMode.AntiAlias;
                    PaintDragShadow();

                    using (var itemPath = RoundedRectangle(itemBounds, DragItemCornerRadius))
                    {
                        graphics.FillPath(backgroundBrush, itemPath);
                    }
                }
            }

            void PaintEnabledIcon()
            {
                // The view model decides whether the icon is shown and whether its alternate form
                // is used.
                var (showIcon, alternateIcon) = triggerItemAdornerViewModel.GetEnabledIconStates(paintAsSelected, drawMouseOverState, TriggerItem.Trigger);
                if (showIcon)
                    TriggerItemIconRenderer.PaintEnabledIcon(graphics, triggerGroupStart, Size, paintAsSelected, alternateIcon);
            }

            void PaintGripper()
            {
                var shouldShowGripper = triggerItemAdornerViewModel.IsGripperVisible(paintAsSelected, paintAsDragging, drawMouseOverState, triggerGroup);

                if (shouldShowGripper)
                    TriggerItemIconRenderer.PaintGripper(graphics, itemBounds, paintAsSelected);
            }

            void PaintDragShadow()
            {
                using var dragShadowBrush = new SolidBrush(DragItemShadowColor);
                var dragShadowBounds = new Rectangle(itemBounds.Location, itemBounds.Size);
                // The shadow is the item's rounded shape moved 3 pixels right and down.
                dragShadowBounds.Offset(DragShadowOffsetPixels, DragShadowOffsetPixels);

                // Exclude the original item from the shadow drawing area (bunch of stuff just to get the clip region)
                using var itemPath = RoundedRectangle(itemBounds, DragItemCornerRadius);
                using var clip = new Region(itemPath);
                // Excluding the item's own shape leaves only the part of the shadow that sticks
                // out below and to the right.
                graphics.ExcludeClip(clip);

                using var dragShadowPath = RoundedRectangle(dragShadowBounds, DragItemCornerRadius);
                graphics.FillPath(dragShadowBrush, dragShadowPath);

                // Resets the clip so the background fill and lines drawn next are not cut by the
                // excluded region.
                graphics.ResetClip();
            }
        }

        /// <summary>
        /// With radius 0 the path is the plain rectangle. Otherwise it holds an arc in a
        /// diameter-sized box at the top-left corner, a line down the right edge, and an arc at the
        /// bottom-left corner, closed back to the start.
        /// </summary>
        internal static GraphicsPath RoundedRectangle(Rectangle bounds, int radius)
        {
            var diameter = radius * 2;
            var size = new Size(diameter, diameter);
            var arc = new Rectangle(bounds.Location, size);
            var path = new GraphicsPath();

            if (radius == 0)
            {
                path.AddRectangle(bounds);
                return path;
            }

            path.AddArc(arc, 180, 90);

            path.AddLine(bounds.TopRight(), bounds.BottomRight());

            // bottom left arc 
            arc.X = bounds.Left;
            // Example: bounds at Y 100 with height 39 give a bottom of 139, so with radius 2 the
            // arc box starts at 135.
            arc.Y = bounds.Bottom - diameter;
            path.AddArc(arc, 90, 90);

            path.CloseFigure();

            return path;
        }
    }
}
