using System;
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

    /// <summary>Raised with the selected page's slide whenever another page is selected.</summary>
    public event SlidePageEventHandler SelectedSlideChanged;

    protected override void OnSelectedPageChanged(EventArgs e)
    {
        base.OnSelectedPageChanged(e);
        SelectedSlideChanged?.Invoke(this, new SlidePageEventArgs((SelectedPage as CustomTabPage)?.Slide));
    }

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
