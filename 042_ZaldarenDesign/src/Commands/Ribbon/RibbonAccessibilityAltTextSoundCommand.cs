/*
 * Alt-text box variant that stays disabled and shows the captions-not-supported message in place
 * of any shape's text.
 */
using Zaldaren.Design.Properties;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

public class RibbonAccessibilityAltTextSoundCommand : RibbonAccessibilityAltTextCommand
{
    protected override void OnUpdate()
    {
        Enabled = false;
        TextBox.TextBoxText = Resources.ClosedCaptionsNotSupportedText;
    }
}
