/*
 * Dial pin effects command; only the labels change, and the effect properties and BeforePopup are
 * inherited unchanged from RibbonDialFaceEffectsCommand.
 */
using ElbeLia.Properties;

namespace ElbeLia.Commands
{
    public class RibbonDialPinEffectsCommand : RibbonDialFaceEffectsCommand
    {
        public override string Text
        {
            get { return Properties.Resources.PinEffects; }
        }

        public override string ToolTipTitle
        {
            get { return Properties.Resources.PinEffectsToolTip; }
        }
    }
}
