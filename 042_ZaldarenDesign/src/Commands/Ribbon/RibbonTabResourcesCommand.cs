
/*
 * Ribbon tab labelled Help that uses its own visibility rule in place of the base one.
 */
namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonTabResourcesCommand : RibbonTabBaseCommand
{
    private RibbonTabResourcesCommand()
    {
        QuickAccessKey = "E";
        Events = ProjectEvent.ViewChanged;
    }

    public override string Text => Properties.Resources.Help;

    protected override void OnUpdate()
    {
        Enabled = true;
        // Unlike the base rule, the video editor view is not excluded, so this tab stays visible
        // there.
        Visible = (View != ZaldarenView.PlayerView) && (View != ZaldarenView.VideoView);
    }
}
