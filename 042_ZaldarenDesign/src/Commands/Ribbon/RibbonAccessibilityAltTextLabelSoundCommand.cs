/*
 * Alt-text label variant that disables itself on every update.
 */
namespace Zaldaren.Design.Commands.Ribbon;

public class RibbonAccessibilityAltTextLabelSoundCommand : RibbonAccessibilityAltTextLabelCommand
{
    protected override void OnUpdate()
    {
        Enabled = false;
    }
}
