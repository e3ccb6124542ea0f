/*
 * Caption button kinds: close, maximize, minimize and restore.
 */
namespace Zaldaren.Windows.Forms.VisualStyles
{
    public enum CaptionButtonStyle
    {
        Close,
        Maximize,
        Minimize,
        Restore
    }
}
