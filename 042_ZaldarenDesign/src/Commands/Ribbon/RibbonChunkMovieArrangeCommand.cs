/*
 * Arrange chunk for movies that refreshes on selection changes. It is shown only when the
 * formatter context allows changing the z-order.
 */
using Zaldaren.Design.UI.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonChunkMovieArrangeCommand : RibbonChunkArrangeCommand
{
    private RibbonChunkMovieArrangeCommand()
    {
        Events = ProjectEvent.ShapeSelectionChanged;
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        Visible = FormatterContext.CanChangeZOrder;
    }
}
