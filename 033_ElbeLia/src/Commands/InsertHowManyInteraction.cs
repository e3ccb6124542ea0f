using ElbeLia.Shapes;
using Zaldaren.Design;
namespace ElbeLia.Commands;

/// <summary>
/// A numeric interaction variant that places a HowManyInteraction.
/// </summary>
public sealed class InsertHowManyInteraction : InsertNumericInteractionCommand
{
    internal InsertHowManyInteraction()
    {

    }

    public override string Text => Properties.Resources.HowMany;

    public override string ToolTipTitle => Properties.Resources.InsertHowManyInteraction;

    protected override IInteractionBaseShape CreateInteraction()
    {
        return CreateInteraction(ProjectProvider.CurrentSlideBase);
    }

    /// <summary>
    /// Places a new HowManyInteraction on the given slide.
    /// </summary>
    protected override IInteractionBaseShape CreateInteraction(ISlideBase slide)
    {
        return ShapeFactory.Create<HowManyInteraction>(slide);
    }
}
