/*
 * Motion path size chunk that is hidden at construction. It refreshes on project, slide, history
 * and selection changes, and every update makes it visible again.
 */
using Zaldaren.Design.UI.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon;

public class RibbonChunkMotionPathSizeCommand : RibbonChunkSizeCommand
{
    protected RibbonChunkMotionPathSizeCommand()
    {
        Visible = false;
        Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSlideChanged | ProjectEvent.HistoryChanged | ProjectEvent.ShapeSelectionChanged;
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        Visible = true;
    }
}
