/*
 * Lays out and paints one group of triggers in a vertical list: a header made of line views,
 * followed by one view per trigger item. Measure must run before Paint, because Paint and the size
 * calculations read heights that the child views compute. Measure does its work only once, while
 * Resize passes a new width to every child and recomputes both sizes. Paint walks the same
 * vertical layout as the size calculation and skips children that lie outside the paint bounds.
 */
using System.Drawing;

namespace Zaldaren.Triggers.Internal.View
{
    using System.Collections.Generic;
    using System.Linq;
    using Zaldaren.Collections.Generic;
    using Zaldaren.Triggers.Internal.ViewModel;

    internal sealed class TriggerGroupView
    {
        private int width;

        public Size Size { get; private set; }

        /// <summary>
        /// Offset of the first item from the group's top: the header start offset of 9 plus the
        /// header height, which already includes the 2 that Paint adds after the header lines.
        /// </summary>
        public int ItemsStartPosition => 9 + HeaderSize.Height;

        public IEnumerable<LineView> HeaderMeasurements { get; }

        public IReadOnlyDictionary<ITriggerItem, TriggerItemView> TriggerItemMeasurements { get; }
        public ITriggerGroup TriggerGroup { get; }

        public Size HeaderSize { get; private set; }

        public TriggerGroupView(ITriggerGroup group, ISelection selection, bool isReorderAllowed, int width)
        {
            TriggerGroup = group;
            this.width = width;
            Size = Size.Empty;
            HeaderMeasurements = group.Header.Select(line => new LineView(line, width)).ToList();
            // Keyed by each view's TriggerItem; two views with equal keys make ToDictionary throw.
            TriggerItemMeasurements = group.Items.Select(item => new TriggerItemView(item, selection, isReorderAllowed, width))
                .ToDictionary(measurement => measurement.TriggerItem);
        }

        public void Measure(Graphics graphics)
        {
            // Size stays Size.Empty only until the first measurement, so repeated calls return
            // without measuring again; width changes go through Resize instead.
            if (Size != Size.Empty)
            {
                return;
            }

            HeaderMeasurements.ForEach(line =>line.Measure(graphics));
            TriggerItemMeasurements.Values.ForEach(groupMeasurement => groupMeasurement.Measure(graphics));
            HeaderSize = CalculateHeaderSize();
            Size = CalculateSize();
        }

        public void Paint(Graphics graphics, ITriggerItem itemUnderMouse, IBlock blockUnderMouse, int triggerGroupStart, Rectangle paintBounds, bool isDragInProgress)
        {
            var location = triggerGroupStart + 9;

            foreach (var headerMeasurement in HeaderMeasurements)
            {
                var lineBounds = Rectangle.FromLTRB(0, location, width, location + headerMeasurement.Size.Height);

                if (paintBounds.IntersectsWith(lineBounds))
                {
                    // The sixth argument is true only when the group holds exactly one item and
                    // that item is disabled.
                    headerMeasurement.Paint(graphics, blockUnderMouse, location, false, TriggerGroup.Items.Count == 1 && !TriggerGroup.Items.Single().Enabled, false);
                }

                // The location advances even when a line was not painted, so lines below it keep
                // their positions.
                location += headerMeasurement.Size.Height;
            }

            location += 2;

            foreach (var itemMeasurement in TriggerItemMeasurements)
            {
                var itemBounds = Rectangle.FromLTRB(0, location, width, location + itemMeasurement.Value.Size.Height);

                if (paintBounds.IntersectsWith(itemBounds))
                {
                    // An item gets the hover flag only when it equals itemUnderMouse and no drag
                    // is in progress.
                    itemMeasurement.Value.Paint(graphics, blockUnderMouse, location, !isDragInProgress && Equals(itemMeasurement.Value.TriggerItem, itemUnderMouse), false);
                }

                location += itemMeasurement.Value.Size.Height;
            }
        }

        public void Resize(int newWidth)
        {
            width = newWidth;
            HeaderMeasurements.ForEach(measurement => measurement.Resize(newWidth));
            TriggerItemMeasurements.ForEach(measurement => measurement.Value.Resize(newWidth));
            HeaderSize = CalculateHeaderSize();
            Size = CalculateSize();
        }

        private Size CalculateSize()
        {
            // Example: header lines of 20 and 16 give a HeaderSize height of 38 and an
            // ItemsStartPosition of 47; two items of 30 then give a total of 9 + 38 + 60 + 3 =
            // 110.
            var height = 9 + HeaderSize.Height + TriggerItemMeasurements.Values.Sum(measurement => measurement.Size.Height) + 3;

            return new Size(width, height);
        }

        private Size CalculateHeaderSize()
        {
            var height = HeaderMeasurements.Sum(measurement => measurement.Size.Height) + 2;

            return new Size(width, height);
        }
    }
}
