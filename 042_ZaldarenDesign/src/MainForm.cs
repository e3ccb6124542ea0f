using Zaldaren.Design.Controls;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;

namespace Zaldaren.Design.UI;

/// <summary>
/// The authoring program's main window as the design part sees it: the slide view it edits in,
/// the slide tabs, and the undo context it restores. The program's own window derives from it and
/// supplies each of these.
/// </summary>
public abstract class MainForm : MainFormBase
{
    /// <summary>
    /// The view the window shows (2 project, 3 preview, 11 and 12 slide editing, 14 the 360° media
    /// editor ...); setting it switches the window to that view.
    /// </summary>
    public new virtual int View
    {
        get => base.View;
        set => CurrentView = value;
    }

    /// <summary>The view that shows the project's scenes and slides, zoomable; null before it is built.</summary>
    public abstract IZoomControl ProjectView { get; set; }

    /// <summary>The view the current slide is edited in; null before the window has built it.</summary>
    public abstract SlideView SlideView { get; }

    /// <summary>The stage of the slide view; null while there is no slide view.</summary>
    public virtual Stage Stage => SlideView?.Stage;

    /// <summary>The view the project is previewed in; null while no preview is shown.</summary>
    public abstract IPreviewView PreviewView { get; }

    /// <summary>The tabs of the open slides.</summary>
    public abstract CustomTabControl TabControl { get; set; }

    /// <summary>The tab that shows the slide; null when none does.</summary>
    public abstract CustomTabPage GetSlidePage(ISlidePage slide);

    /// <summary>Opens a tab for the slide (or brings its tab forward) and shows it.</summary>
    public abstract void ShowSlidePage(ISlidePage slide);

    /// <summary>Selects the tab that shows the slide; false when no tab shows it.</summary>
    public abstract bool SelectSlidePage(ISlidePage slide);

    /// <summary>Closes the tab that shows the slide.</summary>
    public abstract void CloseSlidePage(ISlidePage slide);

    /// <summary>Closes a tab through the tab control; selected says whether the selected one is meant.</summary>
    public abstract void CloseSlidePage(bool selected);

    /// <summary>Closes every slide tab.</summary>
    public abstract void CloseSlidePages();

    /// <summary>Shows the preview view that the preview command prepared.</summary>
    public abstract void ShowPreview();

    /// <summary>The window's title for the current project.</summary>
    protected abstract string GetCaption();

    /// <summary>Refreshes the window's title from the current project.</summary>
    public void UpdateCaption()
    {
        Text = GetCaption();
    }

    /// <summary>Opens the project file in the window; forceUpgrade upgrades an older file without asking.</summary>
    public abstract OpenResult OpenProject(string fileName, bool forceUpgrade = false);

    /// <summary>Brings the views back to the selection an undo group recorded.</summary>
    protected internal abstract void RestoreUndoGroupContext(IUndoGroupContext context);
}
