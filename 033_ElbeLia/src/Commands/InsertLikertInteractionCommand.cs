using ElbeLia.Shapes;
using Zaldaren.Design;
namespace ElbeLia.Commands;

/// <summary>
/// Inserts a Likert scale survey interaction on the target slide.
/// </summary>
public sealed class InsertLikertInteractionCommand : InsertInteractionCommandBase
{
    internal InsertLikertInteractionCommand()
    {

    }

    public override string Text => Properties.Resources.LikertScale;

    public override string ToolTipTitle => Properties.Resources.InsertLikertScaleInteraction;

    protected override IInteractionBaseShape CreateInteraction()
    {
        return CreateInteraction(ProjectProvider.CurrentSlideBase);
    }

    protected override IInteractionBaseShape CreateInteraction(ISlideBase slide)
    {
        return ShapeFactory.Create<LikertInteraction>(slide);
    }
}
