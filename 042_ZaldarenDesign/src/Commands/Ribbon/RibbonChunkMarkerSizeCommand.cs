/*
 * Marker size chunk that refreshes on selection changes and is shown only when the formatter
 * context allows sizing.
 */
using Zaldaren.Design.UI.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonChunkMarkerSizeCommand : RibbonChunkSizeCommand
{
    private RibbonChunkMarkerSizeCommand()
    {
        Events = ProjectEvent.ShapeSelectionChanged;
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        Visible = FormatterContext.CanSize;
    }
}
