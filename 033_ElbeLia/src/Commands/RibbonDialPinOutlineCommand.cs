/*
 * Dial pin border command; only the labels change, and the button, popup and line properties
 * written are inherited from RibbonDialFaceOutlineCommand.
 */
using ElbeLia.Properties;

namespace ElbeLia.Commands
{
    public class RibbonDialPinOutlineCommand : RibbonDialFaceOutlineCommand
    {
        public override string Text
        {
            get { return Properties.Resources.PinBorder; }
        }

        public override string ToolTipTitle
        {
            get { return Properties.Resources.PinBorderToolTip; }
        }
    }
}
