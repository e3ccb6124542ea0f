/*
 * Animations ribbon tab, with the base tab visibility rules and access key "A".
 */
namespace Zaldaren.Design.Commands.Ribbon;

public class RibbonTabAnimationsCommand : RibbonTabBaseCommand
{
    internal const string CommandName = "RibbonTabAnimations";

    public RibbonTabAnimationsCommand()
    {
        QuickAccessKey = "A";
    }

    public override string Text => Properties.Resources.RibbonTabAnimationsCommandText;
}
