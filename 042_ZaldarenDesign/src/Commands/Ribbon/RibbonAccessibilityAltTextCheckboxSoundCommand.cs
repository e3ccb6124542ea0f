/*
 * Alt-text checkbox variant whose update only disables it and leaves Checked untouched.
 */
namespace Zaldaren.Design.Commands.Ribbon;

public class RibbonAccessibilityAltTextCheckboxSoundCommand : RibbonAccessibilityAltTextCheckboxCommand
{
    protected override void OnUpdate()
    {
        Enabled = false;
    }
}
