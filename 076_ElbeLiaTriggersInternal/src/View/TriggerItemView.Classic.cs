/*
 * Lays out, measures, paints and hit-tests one trigger in the classic, ungrouped list. The
 * constructor builds one line view for each name line (when the trigger supports names), each
 * action line, and each line from CreateLineViews, keyed by line. Painting and child hit-data walk
 * these views with the same vertical layout: the first line starts 5 pixels below the item top,
 * and 2 extra pixels follow only the first line. Size is recomputed after construction and after
 * every Measure, and painting delegates the frame to the base PaintTrigger with a callback that
 * draws the lines.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using ElbeLia.Triggers.Internal.ViewModel;

namespace ElbeLia.Triggers.Internal.View
{
    internal sealed class TriggerClassicItemView : TriggerItemView, ITriggerObjectGroupChildView
    {
        public TriggerClassicItemView(ITriggerItem item, ITriggerGroup triggerGroup, ISelection selection, int width, TriggerItemAdornerViewModel triggerItemAdornerViewModel)
            : base(item, width, triggerGroup, selection, triggerItemAdornerViewModel)
        {
            var triggerTextLines = item.Trigger.SupportsTriggerName
                ? item.TriggerName.Select(lineItem => new LineView(lineItem, width, indentationLevel: 0))
                : Array.Empty<LineView>();

            // ToDictionary throws ArgumentException if two line views share the same Line.
            lineViews = triggerTextLines
                .Concat(item.Action.Select(lineItem => new LineView(lineItem, width, indentationLevel: 0)))
                .Concat(CreateLineViews(item, true))
                .ToDictionary(view => view.Line);
            // At this point the line views have not been measured yet; Measure recomputes the size
            // from their measured heights.
            Size = CalculateSize();
        }

        /// <summary>
        /// IsSelected and ContainsSelectedItem run the same check: whether this trigger is in the
        /// shared selection.
        /// </summary>
        public bool IsSelected => selection.Contains(TriggerItem.Trigger);
        public bool ContainsSelectedItem => selection.Contains(TriggerItem.Trigger);

        public override void Measure(Graphics graphics)
        {
            foreach (var line in lineViews.Values)
                line.Measure(graphics);

            // Line heights can change once measured against real graphics, so the item height is
            // recomputed afterwards.
            Size = CalculateSize();
        }

        public void Paint(Graphics graphics, TriggerItemData itemUnderMouse, IBlock blockUnderMouse, int triggerGroupStart, Rectangle paintBounds, bool isDragInProgress)
        {
            var itemBounds = new Rectangle(0, triggerGroupStart, Size.Width, Size.Height);

            // we are dragging, and this item is selected -> skip it, but add a nice gap
            if (isDragInProgress && IsSelected)
            {
                // While the selected item is being dragged, only an empty gap of its full size is
                // drawn, so the list keeps its layout.
                PaintGapForDraggedTrigger(graphics, itemBounds);
                return;
            }

            // During a drag, both the selected look and the mouse-over look are turned off. Hover
            // is detected by comparing the trigger item under the mouse with this one.
            PaintInternal(graphics, blockUnderMouse, triggerGroupStart, paintBounds, paintAsDragging: false, paintAsSelected: IsSelected && !isDragInProgress, drawMouseOverState: Equals(itemUnderMouse?.TriggerItem, TriggerItem) && !isDragInProgress);
        }

        public void PaintDragItem(ITriggerItem triggerItem, Graphics graphics, int mouseLocationY)
        {
            // The mouse Y position becomes the item top. The paint bounds are empty, but
            // paintAsDragging makes every line paint anyway.
            PaintInternal(graphics, blockUnderMouse: null, mouseLocationY, Rectangle.Empty, paintAsDragging: true, paintAsSelected: false, drawMouseOverState: false);
        }

        public (IEnumerable<TriggerItemData>, IEnumerable<BlockItemData>, IEnumerable<EnabledIconData>) GetChildData(int currentVerticalPosition)
        {
            // The trigger hit region covers the whole item, from the given position down its full
            // height.
            var triggerItemData = new List<TriggerItemData>{CreateTriggerItem(currentVerticalPosition)};
            var blockItemData = new List<BlockItemData>();
            var enabledIconData = new List<EnabledIconData>();
            // The 5-pixel offset matches the one used when painting, so hit regions line up with
            // the drawn lines.
            var childVerticalPosition = currentVerticalPosition + 5;

            // The enabled icon is stretched to the item height, and its state is read lazily
            // through the callback each time it is needed.
            enabledIconData.Add(new EnabledIconData(TriggerItemIconRenderer.GetEnabledIconBoundsAtPosition(childVerticalPosition, Size, stretchToHeight: true), () => TriggerItem.IsSelected, TriggerItem.Trigger));

            int i = 0;
            foreach (var lineTextView in lineViews.Values)
            {
                blockItemData.AddRange(lineTextView.GetBlockItemData(childVerticalPosition));
                childVerticalPosition += lineTextView.Size.Height + (i == 0 ? 2 : 0); // ItemPadding only needed between 1st and 2nd line of text (when we have text with two lines)
                i++;
            }

            return (triggerItemData, blockItemData, enabledIconData);
        }


        public void OnMouseDoubleClick(Point point)
        {
            TriggerItem.Edit();
        }

        protected override Size CalculateSize()
        {
            // Height is 7 plus the sum of the line heights plus 2 plus 4. For example, two lines
            // of 16 pixels give 7 + 32 + 2 + 4 = 45.
            int height = 7
                          + lineViews.Values.Sum(lineView => lineView.Size.Height)
                          + 2 + 4;

            return new Size(width, height);
        }

        private void PaintInternal(Graphics graphics, IBlock blockUnderMouse, int triggerGroupStart, Rectangle paintBounds, bool paintAsDragging, bool paintAsSelected, bool drawMouseOverState)
        {
            PaintTrigger(graphics, triggerGroupStart, paintAsDragging, paintAsSelected, drawMouseOverState, () =>
            {
                int lineTextVerticalStart = triggerGroupStart + 5;
                int i = 0;
                foreach (var lineView in lineViews.Values)
                {
                    // The bounds span the full item width from this line's top down its measured
                    // height.
                    var lineBounds = Rectangle.FromLTRB(0, lineTextVerticalStart, width, lineTextVerticalStart + lineView.Size.Height);

                    // Lines outside the invalidated area are skipped, except during drag painting,
                    // whose paint bounds are empty.
                    if (paintAsDragging || paintBounds.IntersectsWith(lineBounds))
                        lineView.Paint(graphics, blockUnderMouse, lineTextVerticalStart, paintAsSelected || paintAsDragging, !TriggerItem.Enabled, paintAsDragging, drawMouseOverState);

                    // ItemPadding only needed between 1st and 2nd line of text (when we have text with two lines)
                    lineTextVerticalStart += lineView.Size.Height + (i == 0 ? 2 : 0);
                    i++;
                }
            });
        }

        private TriggerItemData CreateTriggerItem(int itemVerticalPosition)
        {
            // The final argument is true only when the trigger's group holds more than one item.
            return TriggerItemData.CreateTriggerItem(TriggerItem, triggerGroup.TriggerGroupKey, this, new Rectangle(0, itemVerticalPosition, Size.Width, Size.Height), triggerGroup.Items.Count > 1);
        }
    }
}
