/*
 * Values for drawing a drag adorner: a container margin and brush offsets, the drop-hole,
 * drop-line and highlight brushes, and the padding and transform for covering the dragged item.
 */
using System.Windows.Media;

namespace Zaldaren.Wpf.View;

public interface IDragAdornerViewConstants
{
    int ParentContainerRightMargin { get; }

    int DragAdornerBrushLeftOffset { get; }

    int DragAdornerBrushRightOffset { get; }

    Brush DropHoleBrush { get; }

    Brush DropLineBrush { get; }

    Brush HighlightBrush { get; }

    int DraggedItemCoveringHeightPadding { get; }

    int DraggedItemCoveringWidthPadding { get; }

    GeneralTransform DraggedItemCoveringTransform { get; }
}
