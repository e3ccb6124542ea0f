/*
 * Moves and sets the selection over a table's layers, using the cell indexes the layout assigned
 * and only layers whose CanSelect is true. MoveSelection steps from an index by a fixed stride
 * until it lands on a cell where a selectable layer starts. SelectFirstLayer and SelectLastLayer
 * pick by order in Layers, and MultiSelect selects an inclusive range of cell indexes and
 * deselects every other layer.
 */
using System;
using System.Linq;
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.ContentLibrary.View.Internal
{
    internal sealed class TableSelection : ITableSelection
    {
        private readonly ITable table;

        public TableSelection(ITable table)
        {
            this.table = table;
        }

        public void MoveSelection(ulong selectionReason, int selectedIndex, int incrementIndexBy)
        {
            // With a zero step the index never changes, so the search below would repeat forever.
            if (incrementIndexBy == 0)
            {
                throw new ArgumentException("Possible infinite loop caused by zero index increment.", nameof(incrementIndexBy));
            }

            int indexToSelect = selectedIndex + incrementIndexBy;
            var selectableLayers = table.Layers.Where(layer => layer.CanSelect).ToList();
            // Steps through cell indexes until it goes below 0 or past the highest selectable
            // index. Indexes where no selectable layer starts are skipped. The loop does not run
            // when nothing is selectable.
            while (indexToSelect >= 0 && indexToSelect <= selectableLayers.Select(layer => layer.CellIndex).DefaultIfEmpty(-1).Max())
            {
                // SingleOrDefault throws if two selectable layers start at the same cell index.
                // Trace: from index 5 with step -4 the loop tries 1, and if nothing selectable
                // starts there, the next index is -3 and the loop ends with no change.
                var layerToSelect = selectableLayers.SingleOrDefault(layer => layer.CellIndex == indexToSelect);
                if (layerToSelect != null)
                {
                    table.Select(layerToSelect, selectionReason);
                    break;
                }

                indexToSelect += incrementIndexBy;
            }
        }

        public void SelectFirstLayer(ulong selectionReason)
        {
            // The first selectable layer in collection order, which is not necessarily the lowest
            // cell index.
            var firstLayer = table.Layers.FirstOrDefault(layer => layer.CanSelect);
            if (firstLayer != null)
            {
                table.Select(firstLayer, selectionReason);
            }
        }

        public void SelectLastLayer(ulong selectionReason)
        {
            var lastLayer = table.Layers.LastOrDefault(layer => layer.CanSelect);
            if (lastLayer != null)
            {
                table.Select(lastLayer, selectionReason);
            }
        }

        public void MultiSelect(ITableLayer clickedTableLayer, ITableLayer lastSingleSelectedTableLayer)
        {
            var layers = table.Layers.ToList();
            // The range is inclusive and does not depend on which of the two layers has the lower
            // index.
            int startIndex = Math.Min(clickedTableLayer.CellIndex, lastSingleSelectedTableLayer.CellIndex);
            int endIndex = Math.Max(clickedTableLayer.CellIndex, lastSingleSelectedTableLayer.CellIndex);
            // OfType also drops null entries from the list.
            foreach (var layer in layers.OfType<ITableLayer>())
            {
                // Selectable layers inside the range are selected. Every other layer is deselected
                // with the same flags, which clears earlier selections outside the range.
                if (layer.CanSelect && layer.CellIndex >= startIndex && layer.CellIndex <= endIndex)
                {
                    layer.Select(SelectionReason.MultiSelect | SelectionReason.MouseDown | SelectionReason.SelectAll);
                }
                else
                {
                    layer.Deselect(SelectionReason.MultiSelect | SelectionReason.MouseDown | SelectionReason.SelectAll);
                }
            }
        }
    }
}
