/*
 * Transitions ribbon tab with access key "K" and the base visibility rules.
 */
namespace Zaldaren.Design.Commands.Ribbon;

public class RibbonTabTransitionsCommand : RibbonTabBaseCommand
{
    public RibbonTabTransitionsCommand()
    {
        QuickAccessKey = "K";
    }

    public override string Text => Properties.Resources.RibbonTabTransitionsCommandText;
}
