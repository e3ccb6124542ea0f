/*
 * Caption button states: normal, hover, pressed and disabled, implicitly numbered 0 to 3.
 */
namespace Zaldaren.Windows.Forms.VisualStyles
{
    public enum CaptionButtonState
    {
        Normal,
        Hover,
        Pressed,
        Disabled
    }
}
