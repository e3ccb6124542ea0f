using ElbeLia.Shapes;
using Zaldaren.Design;
namespace ElbeLia.Commands;

/// <summary>
/// Inserts a multiple choice interaction. It is also the base for the pick-one command.
/// </summary>
public class InsertMultipleChoiceInteractionCommand : InsertInteractionCommandBase
{
    public override string Text => Properties.Resources.MultipleChoice;

    public override string ToolTipTitle => Properties.Resources.InsertMultipleChoiceInteraction;

    protected override IInteractionBaseShape CreateInteraction()
    {
        return CreateInteraction(ProjectProvider.CurrentSlideBase);
    }

    protected override IInteractionBaseShape CreateInteraction(ISlideBase slide)
    {
        return ShapeFactory.Create<MultipleChoiceInteraction>(slide);
    }
}
