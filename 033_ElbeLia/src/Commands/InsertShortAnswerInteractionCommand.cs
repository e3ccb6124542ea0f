using ElbeLia.Shapes;
using Zaldaren.Design;
namespace ElbeLia.Commands;

/// <summary>
/// Text-entry variant that places a ShortAnswerInteraction.
/// </summary>
public class InsertShortAnswerInteractionCommand : InsertTextEntryInteractionCommand
{
    internal InsertShortAnswerInteractionCommand()
    {

    }

    public override string Text => Properties.Resources.ShortAnswer;

    public override string ToolTipTitle => Properties.Resources.InsertShortAnswerInteraction;

    protected override IInteractionBaseShape CreateInteraction()
    {
        return CreateInteraction(ProjectProvider.CurrentSlideBase);
    }

    protected override IInteractionBaseShape CreateInteraction(ISlideBase slide)
    {
        return ShapeFactory.Create<ShortAnswerInteraction>(slide);
    }
}
