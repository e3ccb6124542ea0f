using ElbeLia.Shapes;
using Zaldaren.Design;
namespace ElbeLia.Commands;

/// <summary>
/// Pick-many survey variant of the multiple response command.
/// </summary>
public sealed class InsertPickManyInteractionCommand : InsertMultipleResponseInteractionCommand
{
    internal InsertPickManyInteractionCommand()
    {

    }

    public override string Text => Properties.Resources.PickMany;

    public override string ToolTipTitle => Properties.Resources.InsertPickManyInteraction;

    protected override IInteractionBaseShape CreateInteraction()
    {
        return CreateInteraction(ProjectProvider.CurrentSlideBase);
    }

    protected override IInteractionBaseShape CreateInteraction(ISlideBase slide)
    {
        return ShapeFactory.Create<PickManyInteraction>(slide);
    }
}
