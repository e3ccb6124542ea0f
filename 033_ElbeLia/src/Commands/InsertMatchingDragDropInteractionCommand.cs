using ElbeLia.Shapes;
using Zaldaren.Design;
namespace ElbeLia.Commands;

/// <summary>
/// Inserts a matching drag-and-drop interaction on the target slide.
/// </summary>
public sealed class InsertMatchingDragDropInteractionCommand : InsertInteractionCommandBase
{
    internal InsertMatchingDragDropInteractionCommand()
    {

    }

    public override string Text => Properties.Resources.MatchingDragDrop;

    public override string ToolTipTitle => Properties.Resources.InsertMatchingDragDropInteraction;

    protected override IInteractionBaseShape CreateInteraction()
    {
        return CreateInteraction(ProjectProvider.CurrentSlideBase);
    }

    protected override IInteractionBaseShape CreateInteraction(ISlideBase slide)
    {
        return ShapeFactory.Create<MatchingDragDropInteraction>(slide);
    }
}
