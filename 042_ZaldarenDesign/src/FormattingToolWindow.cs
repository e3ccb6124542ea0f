using System.Windows.Forms;

namespace Zaldaren.Design;

/// <summary>
/// The small floating formatting window of the text editor. The text host hides it before it
/// opens a context menu. No code of this version opens the window, so there is none to hide
/// until one is shown as Window.
/// </summary>
public static class FormattingToolWindow
{
    /// <summary>The formatting window on screen, if one is shown.</summary>
    public static Form Window { get; set; }

    public static void HideWindow()
    {
        if (Window is { IsDisposed: false, Visible: true })
        {
            Window.Hide();
        }
    }
}
