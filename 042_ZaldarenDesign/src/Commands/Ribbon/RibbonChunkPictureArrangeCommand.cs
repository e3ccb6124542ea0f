/*
 * Arrange chunk for pictures that refreshes on selection changes. It is visible only when the
 * formatter context allows z-order changes.
 */
using Zaldaren.Design.UI.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonChunkPictureArrangeCommand : RibbonChunkArrangeCommand
{
    private RibbonChunkPictureArrangeCommand()
    {
        Events = ProjectEvent.ShapeSelectionChanged;
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        Visible = FormatterContext.CanChangeZOrder;
    }
}
