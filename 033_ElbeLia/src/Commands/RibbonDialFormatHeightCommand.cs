/*
 * Height command for dials on the format tab; it keeps the generic shape-height behaviour and only
 * replaces the tooltip title.
 */
using Zaldaren.Design.Commands.Ribbon;
using ElbeLia.Properties;

namespace ElbeLia.Commands
{
    public sealed class RibbonDialFormatHeightCommand : RibbonShapeHeightCommand
    {
        public override string ToolTipTitle
        {
            get { return Properties.Resources.DialHeightToolTip; }
        }

        internal RibbonDialFormatHeightCommand()
        {
        }
    }
}
