/*
 * Options tab for web object tools, with access key "JW".
 */
using Zaldaren.Design.Toolbox;

namespace Zaldaren.Design.Commands.Ribbon;

public class RibbonTabWebObjectToolsOptionsCommand : RibbonTabBaseCommand
{
    public RibbonTabWebObjectToolsOptionsCommand()
    {
        QuickAccessKey = "JW";
    }

    public override string Text => Properties.Resources.StarOptionsStar;
}
