/*
 * Presents the current slide as a selection by forwarding both get and set to
 * ProjectProvider.CurrentSlide.
 */
using Zaldaren.Model;

namespace Zaldaren.Design;

public sealed class SlideSelection : ISelection<ISlide>
{
    public ISlide Current
    {
        get => ProjectProvider.CurrentSlide;
        set => ProjectProvider.CurrentSlide = value;
    }
}
