/*
 * Format tab for drawing tools, using access key "JD" and the shared format label.
 */
#nullable enable

using Zaldaren.Design.Toolbox;

namespace Zaldaren.Design.Commands.Ribbon;

public class RibbonTabDrawingToolsFormatCommand : RibbonTabBaseCommand
{
    protected RibbonTabDrawingToolsFormatCommand()
        : base()
    {
        QuickAccessKey = "JD";
    }

    public override string Text => Zaldaren.Design.Properties.Resources.StarFormatStar;
}
