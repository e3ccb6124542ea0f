/*
 * Creates exactly one new slide in the given scene and returns it as a one-element sequence,
 * applying the stored layout only when that layout is not null.
 */
using System.Collections.Generic;

namespace Zaldaren.Design;

internal sealed class SlideSource : ISlideSource
{
    private readonly ILayout layout;

    public SlideSource(ILayout layout)
    {
        this.layout = layout;
    }

    public IEnumerable<ISlide> Create(IScene scene)
    {
        var slide = scene.Slides.New();
        if (layout != null)
            slide.Layout = layout;
        return new[] {slide};
    }
}
