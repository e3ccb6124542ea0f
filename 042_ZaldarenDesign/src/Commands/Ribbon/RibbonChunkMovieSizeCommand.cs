/*
 * Movie size-and-position chunk that refreshes on selection changes. After the base update sets
 * enablement, visibility depends on whether the formatter context allows sizing.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class RibbonChunkMovieSizeCommand : RibbonChunkSizeCommand
{
    public override string Text => Resources.SizeAndPosition;

    private RibbonChunkMovieSizeCommand()
    {
        Events = ProjectEvent.ShapeSelectionChanged;
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        Visible = FormatterContext.CanSize;
    }
}
