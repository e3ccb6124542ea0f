/*
 * Format tab for button tools, sharing access key "JB" with the check box and radio button format
 * tabs.
 */
#nullable enable

using Zaldaren.Design.Toolbox;

namespace Zaldaren.Design.Commands.Ribbon;

public class RibbonTabButtonToolsFormatCommand : RibbonTabBaseCommand
{
    public RibbonTabButtonToolsFormatCommand()
        : base()
    {
        QuickAccessKey = "JB";
    }

    public override string Text => Zaldaren.Design.Properties.Resources.StarFormatStar;
}
