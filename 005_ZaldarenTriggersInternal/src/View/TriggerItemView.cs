/*
 * Lays out and paints one trigger item of the triggers list as a vertical stack of line views. The
 * constructor makes one LineView per line, narrowed by the line's indentation. Measure then sizes
 * the lines and derives the item's Size, which Paint and the bounds helpers depend on. Paint
 * draws, relative to a top y chosen by the caller, a selection background, a tick mark, the lines
 * one below another, a drag gripper and an enabled-state icon. Resize hands new widths to the
 * lines and recomputes Size.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Collections.Generic;
using Zaldaren.Design.Properties;
using Zaldaren.Triggers.Internal.ViewModel;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Triggers.Internal.View
{
    internal sealed class TriggerItemView
    {
        private const int GripperDotDiameter = 4;
        private const int GripperDotGap = 1;
        private int width;
        /// <summary>
        /// Keyed by the line item itself, so the same ILineItem appearing twice in item.Lines would
        /// make ToDictionary throw ArgumentException.
        /// </summary>
        private readonly Dictionary<ILineItem, LineView> lineMeasurements;
        private readonly ISelection selection;
        private readonly bool isReorderAllowed;
        /// <summary>
        /// Three dots with two gaps between them give 4*3 + 1*2 = 14 pixels.
        /// </summary>
        private static int GripperIconHeight => GripperDotDiameter*3 + GripperDotGap*2;

        public ITriggerItem TriggerItem { get; }

        public Size Size { get; private set; }

        public  IEnumerable<LineView> LineMeasurements => lineMeasurements.Values;

        public TriggerItemView(ITriggerItem item, ISelection selection, bool isReorderAllowed, int width)
        {
            TriggerItem = item;
            this.selection = selection;
            this.isReorderAllowed = isReorderAllowed;
            this.width = width;

            // turn each line item into a measurement class which can calculate the size
            lineMeasurements = item.Lines
                .Select(line => new LineView(line, width - (int) line.IndentationLevel*15))
                .ToDictionary(measurement => measurement.Line);
        }

        public void Measure(Graphics graphics)
        {
            // Measuring happens at most once. After Size becomes non-empty, later calls return at
            // once, so width changes must go through Resize.
            if (Size != Size.Empty) return;

            lineMeasurements.Values.ForEach(lineMeasurement => lineMeasurement.Measure(graphics));

            Size = CalculateSize();
        }

        public void Paint(Graphics graphics, IBlock blockUnderMouse, int y, bool drawMouseOverState, bool isDragging = false)
        {
            // An item counts as selected when its trigger equals the selection's current trigger.
            // While dragging, the background highlight is suppressed but the gripper is still
            // drawn.
            var selected = TriggerItem.Trigger.Equals(selection.CurrentTrigger);

            var drawHighlight = selected && !isDragging;
            var itemBounds = GetItemBoundsAtPosition(y);

            if (drawHighlight)
            {
                using (var backBrush = new SolidBrush(TriggersListStyles.SelectedBackColor))
                    graphics.FillRectangle(backBrush, itemBounds);
            }

            // account for the space above the tick mark
            int x = y + 3;

            // x is a vertical coordinate despite its name. The first line starts 3 pixels below
            // the item top, which matches the top padding in CalculateSize, and each line then
            // moves it down by that line's height.
            if (isDragging == false)
                PaintTickMark(graphics, x, drawHighlight);

            foreach (var lineMeasurement in lineMeasurements)
            {
                lineMeasurement.Value.Paint(graphics, blockUnderMouse, x, drawHighlight, TriggerItem.Trigger.Enabled == false, isDragging);
                x += lineMeasurement.Value.Size.Height;
            }

            // The gripper needs reordering to be allowed and the item to be either selected or
            // being dragged.
            if (isReorderAllowed && (selected || isDragging))
                PaintGripper(graphics, itemBounds);

            // draw the enabled thumb if the item is disabled, or in case the the mouse has been moved over the panel, do it for all items
            if (TriggerItem.Enabled == false || drawMouseOverState)
                PaintEnabledIcon(graphics, y);
        }


        /// <summary>
        /// Every line is resized to the new width less its indentation, as in the constructor.
        /// </summary>
        public void Resize(int newWidth)
        {
            width = newWidth;

            // Example: a line at indentation level 2 with newWidth 300 is resized to 300 - 2*15 =
            // 270.
            lineMeasurements.ForEach(measurement => measurement.Value.Resize(newWidth - (int) measurement.Value.Line.IndentationLevel*15));

            Size = CalculateSize();
        }

        public Rectangle GetEnabledIconBoundsAtPosition(int y)
        {
            var itemBounds = GetItemBoundsAtPosition(y);
            // The enabled icon is 16 by 16 at x 14. For an item 44 pixels high starting at y, its
            // top is y + (44 - 16)/2 = y + 14.
            return GetIconBounds(itemBounds, 14, 16, 16);
        }

        private Size CalculateSize()
        {
            // Adds 3 pixels of padding above and below the summed line heights, so lines of 20 and
            // 18 give 3 + 38 + 3 = 44. The width is the item width, not a line width.
            var height = 3 
                + lineMeasurements.Values.Sum(lineMeasurement => lineMeasurement.Size.Height)
                + 3;
            return new Size(width, height);
        }

        private static void PaintTickMark(Graphics graphics, int y, bool selected)
        {
            // Draws a dash at the fixed x 35. The y argument is the top of the first line, so the
            // mark lines up with that line.
            TextRenderer.DrawText(graphics, "–", TriggersListStyles.NormalFont,
                new Point(35, y),
                    selected ? TriggersListStyles.SelectedItemFontColor : TriggersListStyles.ItemFontColor,
                TextFormatFlags.PreserveGraphicsTranslateTransform);
        }

        private void PaintGripper(Graphics graphics, Rectangle itemBounds)
        {
            var gripperBounds = GetGripperBounds(itemBounds);
            if (gripperBounds == Rectangle.Empty) return;

            // The container saves the graphics state, and EndContainer in the finally block undoes
            // the antialiasing change even if drawing throws.
            var state = graphics.BeginContainer();

            try
            {
                // get subtly antialiased dots
                graphics.SmoothingMode = SmoothingMode.AntiAlias;

                // draw the circles
                PaintGripperDot(graphics, gripperBounds, 0);
                PaintGripperDot(graphics, gripperBounds, 1);
                PaintGripperDot(graphics, gripperBounds, 2);
            }
            finally
            {
                graphics.EndContainer(state);
            }
        }

        /// <summary>
        /// Example: for an item 44 high at y, the gripper is 4 wide and 14 high, placed at x 4 and
        /// y + (44 - 14)/2 = y + 15.
        /// </summary>
        private static Rectangle GetGripperBounds(Rectangle itemBounds)
            => itemBounds == Rectangle.Empty
                ? Rectangle.Empty
                : GetIconBounds(itemBounds, GripperDotDiameter, GripperIconHeight, GripperDotDiameter);

        /// <summary>
        /// Dot n is offset n*(4 + 1) pixels down, so the three dots start at 0, 5 and 10 within the
        /// gripper bounds.
        /// </summary>
        private static void PaintGripperDot(Graphics graphics, Rectangle rectangle, int dotIndex)
        {
            using (var brush = new SolidBrush(TriggersListStyles.GripperColor))
                graphics.FillEllipse(brush,
                    new Rectangle(rectangle.X, rectangle.Y + dotIndex*(GripperDotDiameter + GripperDotGap),
                        GripperDotDiameter, GripperDotDiameter));
        }

        private void PaintEnabledIcon(Graphics graphics, int y)
        {
            graphics.DrawImage(GetEnabledIcon(TriggerItem.Enabled, TriggerItem.IsSelected),
                GetEnabledIconBoundsAtPosition(y));
        }

        /// <summary>
        /// Centres the icon vertically in the item. leftMargin is used as an absolute x, not as an
        /// offset from itemBounds.X.
        /// </summary>
        private static Rectangle GetIconBounds(Rectangle itemBounds, int leftMargin, int iconHeight, int iconWidth)
            => new Rectangle(leftMargin, itemBounds.Top + ((itemBounds.Height - iconHeight)/2), iconWidth, iconHeight);

        /// <summary>
        /// Selected and unselected items use different image pairs. Within each pair, disabled
        /// triggers get the plain image and enabled ones the Fade image.
        /// </summary>
        private static Image GetEnabledIcon(bool enabled, bool selected)
        {
            if (selected)
            {
                if (!enabled)
                    return Resources.Trigger16x16Selected;
                return Resources.Trigger16x16SelectedFade;
            }
            if (!enabled)
                return Resources.Trigger16x16;
            return Resources.Trigger16x16Fade;
        }

        /// <summary>
        /// Spans x 0 at the caller's y with the current Size, so the bounds have zero size until
        /// Measure or Resize has run.
        /// </summary>
        private Rectangle GetItemBoundsAtPosition(int y)
            => new Rectangle(0, y, Size.Width, Size.Height);
    }
}
