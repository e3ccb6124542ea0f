/*
 * Slide-selection event data with a Close flag that is true by default and changes only through
 * the two-argument constructor.
 */
namespace Zaldaren.Design;

public sealed class SlideSelectedEventArgs : SlideEventArgs
{
    public bool Close { get; } = true;

    public SlideSelectedEventArgs(ISlideBase slide) : base(slide)
    {
    }

    public SlideSelectedEventArgs(ISlide slide, bool close) : this((ISlideBase) slide)
    {
        Close = close;
    }
}
