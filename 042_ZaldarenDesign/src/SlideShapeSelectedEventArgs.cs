/*
 * Event data that pairs a slide with the LayerSelectionEventArgs raised when a shape on it is
 * selected.
 */
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design;

public sealed class SlideShapeSelectedEventArgs : SlideEventArgs
{
    public LayerSelectionEventArgs SelectionArgs { get; }

    public SlideShapeSelectedEventArgs(ISlideBase slide, LayerSelectionEventArgs e) : base(slide)
    {
        SelectionArgs = e;
    }
}
