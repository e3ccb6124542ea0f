using System.Windows.Forms;
using TabControl = Zaldaren.Windows.Forms.Controls.TabControl;

namespace Zaldaren.Design.Controls;

/// <summary>
/// The main window's tab control: the story view's tab and one tab per open slide.
/// </summary>
public class CustomTabControl : TabControl
{
    /// <summary>True while a tab page is being added (its control joins the tab control).</summary>
    public bool IsAddingTab { get; private set; }

    protected override void OnControlAdded(ControlEventArgs e)
    {
        IsAddingTab = true;
        try
        {
            base.OnControlAdded(e);
        }
        finally
        {
            IsAddingTab = false;
        }
    }
}
