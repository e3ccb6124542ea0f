/*
 * View ribbon tab with access key "W".
 */
namespace Zaldaren.Design.Commands.Ribbon;

public class RibbonTabViewCommand : RibbonTabBaseCommand
{
    public RibbonTabViewCommand()
    {
        QuickAccessKey = "W";
    }

    public override string Text => Properties.Resources.View;
}
