/*
 * Height command for dials on the design tab; it reuses the generic shape-height behaviour and
 * only swaps in the dial tooltip title.
 */
using Zaldaren.Design.Commands.Ribbon;
using ElbeLia.Properties;

namespace ElbeLia.Commands
{
    public sealed class RibbonDialDesignHeightCommand : RibbonShapeHeightCommand
    {
        public override string ToolTipTitle
        {
            get { return Properties.Resources.DialHeightToolTip; }
        }

        internal RibbonDialDesignHeightCommand()
        {
        }
    }
}
