/*
 * Width command for dials on the design tab; it reuses the generic shape-width behaviour and only
 * swaps in the dial tooltip title.
 */
using Zaldaren.Design.Commands.Ribbon;
using ElbeLia.Properties;

namespace ElbeLia.Commands
{
    public sealed class RibbonDialDesignWidthCommand : RibbonShapeWidthCommand
    {
        public override string ToolTipTitle
        {
            get { return Properties.Resources.DialWidthToolTip; }
        }

        internal RibbonDialDesignWidthCommand()
        {
        }
    }
}
