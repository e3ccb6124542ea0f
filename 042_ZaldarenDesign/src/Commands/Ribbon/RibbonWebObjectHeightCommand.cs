/*
 * Height command for web objects that keeps the inherited shape height behavior and changes only
 * the tooltip title.
 */
using Zaldaren.Design.Properties;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

public class RibbonWebObjectHeightCommand : RibbonShapeHeightCommand
{
    protected RibbonWebObjectHeightCommand() : base()
    {
    }

    public override string ToolTipTitle => Resources.WebObjectHeightToolTipTitle;
}
