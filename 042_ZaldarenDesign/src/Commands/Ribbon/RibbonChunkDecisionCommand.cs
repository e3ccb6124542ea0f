/*
 * Branching chunk that refreshes on view, slide and selection changes. Its OnUpdate override is
 * empty, so updates do not change its state.
 */
using Zaldaren.Resources;
using Zaldaren.Resources.Properties;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Resources.Properties.Resources;

public sealed class RibbonChunkDecisionCommand : RibbonChunkCommand
{
    internal RibbonChunkDecisionCommand()
    {
        // This assignment replaces any inherited event flags instead of adding to them.
        Events = ProjectEvent.ViewChanged | ProjectEvent.CurrentSlideChanged | ProjectEvent.ShapeSelectionChanged;
    }

    public override string Text => Resources.Branching;

    protected override void OnExecute(params object[] values)
    {
        base.OnExecute();
    }

    protected override void OnUpdate()
    {

    }
}
