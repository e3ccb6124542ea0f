/*
 * Width command for dials on the format tab; it keeps the generic shape-width behaviour and only
 * replaces the tooltip title.
 */
using Zaldaren.Design.Commands.Ribbon;
using ElbeLia.Properties;

namespace ElbeLia.Commands
{
    public sealed class RibbonDialFormatWidthCommand : RibbonShapeWidthCommand
    {
        public override string ToolTipTitle
        {
            get { return Properties.Resources.DialWidthToolTip; }
        }

        internal RibbonDialFormatWidthCommand()
        {
        }
    }
}
