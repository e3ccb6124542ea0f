/*
 * Format tab for radio button tools; it has the same label and access key as the button tab.
 */
#nullable enable

using Zaldaren.Design.Toolbox;

namespace Zaldaren.Design.Commands.Ribbon;

public class RibbonTabRadioButtonToolsFormatCommand : RibbonTabBaseCommand
{
    public RibbonTabRadioButtonToolsFormatCommand()
        : base()
    {
        QuickAccessKey = "JB";
    }

    public override string Text => Zaldaren.Design.Properties.Resources.StarFormatStar;
}
