using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.UI.Ribbon;
using ElbeLia.Properties;

namespace ElbeLia.Commands.Slides;

internal sealed class RibbonChunkQuizzingCommand : RibbonChunkCommand
{
    public override string Text => ElbeLia.Properties.Resources.Quizzing;

    private RibbonChunkQuizzingCommand()
    {
    }

    protected override void OnUpdate()
    {
        // The quizzing group is shown and enabled only when the app supports the slides tab.
        Enabled = Visible = RibbonTabSlidesCommand.AppSupportsRibbonSlidesTab;
    }
}
