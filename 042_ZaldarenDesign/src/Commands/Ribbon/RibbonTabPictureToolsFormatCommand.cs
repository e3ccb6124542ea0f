/*
 * Format tab for picture tools, using access key "JP" and the shared format label.
 */
#nullable enable

using Zaldaren.Design.Toolbox;


namespace Zaldaren.Design.Commands.Ribbon;

public class RibbonTabPictureToolsFormatCommand : RibbonTabBaseCommand
{
    protected RibbonTabPictureToolsFormatCommand()
        : base()
    {
        QuickAccessKey = "JP";
    }

    public override string Text => Zaldaren.Design.Properties.Resources.StarFormatStar;
}
