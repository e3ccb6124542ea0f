using ElbeLia.Shapes;
using Zaldaren.Design;
namespace ElbeLia.Commands;

/// <summary>
/// Pick-one survey variant of the multiple choice command.
/// </summary>
public sealed class InsertPickOneInteractionCommand : InsertMultipleChoiceInteractionCommand
{
    internal InsertPickOneInteractionCommand()
    {

    }

    public override string Text => Properties.Resources.PickOne;

    public override string ToolTipTitle => Properties.Resources.InsertPickOneInteraction;

    protected override IInteractionBaseShape CreateInteraction()
    {
        return CreateInteraction(ProjectProvider.CurrentSlideBase);
    }

    protected override IInteractionBaseShape CreateInteraction(ISlideBase slide)
    {
        return ShapeFactory.Create<PickOneInteraction>(slide);
    }
}
