/*
 * Design ribbon tab, which follows the base view rules and is also hidden in the master slide
 * view.
 */
#nullable enable

using Zaldaren.Design.UI.Options;

namespace Zaldaren.Design.Commands.Ribbon;

public class RibbonTabDesignCommand : RibbonTabBaseCommand
{
    public RibbonTabDesignCommand()
    {
        QuickAccessKey = "G";
    }

    public override string Text => Properties.Resources.Design;

    protected override void OnUpdate()
    {
        base.OnUpdate();
        // The base update sets Visible first; this line can only narrow it further.
        Visible = Visible && (View != ZaldarenView.MasterSlideView);
    }
}
