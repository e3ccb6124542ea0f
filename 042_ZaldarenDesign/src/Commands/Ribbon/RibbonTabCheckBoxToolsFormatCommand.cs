/*
 * Format tab for check box tools; it has the same label and access key as the button tab.
 */
#nullable enable

using Zaldaren.Design.Toolbox;


namespace Zaldaren.Design.Commands.Ribbon;

public class RibbonTabCheckBoxToolsFormatCommand : RibbonTabBaseCommand
{
    public RibbonTabCheckBoxToolsFormatCommand()
        : base()
    {
        QuickAccessKey = "JB";
    }

    public override string Text => Zaldaren.Design.Properties.Resources.StarFormatStar;
}
