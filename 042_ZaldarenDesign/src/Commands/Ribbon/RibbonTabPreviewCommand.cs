/*
 * Preview ribbon tab that, unlike the base tab, is visible only in the player view.
 */
namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonTabPreviewCommand : RibbonTabBaseCommand
{
    internal RibbonTabPreviewCommand()
    {
        QuickAccessKey = "P";
    }

    public override string Text => Properties.Resources.Preview;

    protected override void OnUpdate()
    {
        Enabled = true;
        // The base update is not called here, so this rule fully replaces the base visibility
        // rule.
        Visible = View == ZaldarenView.PlayerView;
    }
}
