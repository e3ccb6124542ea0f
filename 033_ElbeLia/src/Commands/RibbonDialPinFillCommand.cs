/*
 * Dial pin fill command; only the labels change, and the button, popup and fill properties written
 * are inherited from RibbonDialFaceFillCommand.
 */
using ElbeLia.Properties;

namespace ElbeLia.Commands
{
    public class RibbonDialPinFillCommand : RibbonDialFaceFillCommand
    {
        public override string Text
        {
            get { return Properties.Resources.PinFill; }
        }

        public override string ToolTipTitle
        {
            get { return Properties.Resources.PinFillToolTip; }
        }
    }
}
