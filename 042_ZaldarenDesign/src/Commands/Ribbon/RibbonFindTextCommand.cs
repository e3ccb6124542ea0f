/*
 * Opens the find dialog for the current project and keeps it in step with the project and view.
 * Execution remembers the project's guid, shows the dialog and subscribes to shape, slide and
 * scene changes, each of which resets the dialog; closing the dialog unsubscribes. Updates close
 * the dialog when no project is open, switch its search provider when the current project has
 * changed, and show or hide it according to the enabled state.
 */
namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

using System;
using System.Windows.Forms;

using Zaldaren.Model;
using Zaldaren.Design.Properties;
using Zaldaren.Design.FindReplace;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;

public class RibbonFindTextCommand : BaseCommand
{
    /// <summary>
    /// Name under which other commands look this one up, as the find and replace button does.
    /// </summary>
    internal const string CommandName = "RibbonFindText";

    /// <summary>
    /// True while the project file handlers are attached, which guards against subscribing or
    /// unsubscribing twice.
    /// </summary>
    private bool attached;
    /// <summary>
    /// Guid of the project the dialog searches; updates compare it with the current project to
    /// detect a switch.
    /// </summary>
    private Guid projguid = Guid.Empty;

    internal RibbonFindTextCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.FindAndReplace);

        Shortcut = Shortcut.CtrlF;

        QuickAccessKey = "FD";

        Events = Events | ProjectEvent.ViewChanged | ProjectEvent.CurrentProjectChanged;
    }

    public override string Text
    {
        get
        {
            return Resources.FindText;
        }
    }

    public override string ToolTipTitle
    {
        get
        {
            return Resources.RibbonFindTextCommandToolTipTitle;
        }
    }

    protected override void OnExecute(params object[] values)
    {
        projguid = ProjectProvider.Current.Guid;

        var findForm = FindDialog.Show(MainForm, new ProjectFindTextProvider(ProjectProvider.Current));
        // Closing the returned form detaches the project file handlers.
        findForm.FormClosed += this.FormClosed;

        this.AttachEvents();
    }

    private void AttachEvents()
    {
        // Subscribes only once, however often the command runs.
        if (this.attached == false)
        {
            ProjectFile.ShapeSelected += ProjectFile_ShapeSelected;
            ProjectFile.CurrentSlideChanged += ProjectFile_CurrentSlideChanged;
            ProjectFile.CurrentSceneChanged += ProjectFile_CurrentSceneChanged;

            this.attached = true;
        }
    }

    private void DetachEvents()
    {
        if (this.attached == true)
        {
            ProjectFile.ShapeSelected -= ProjectFile_ShapeSelected;
            ProjectFile.CurrentSlideChanged -= ProjectFile_CurrentSlideChanged;
            ProjectFile.CurrentSceneChanged -= ProjectFile_CurrentSceneChanged;

            this.attached = false;
        }
    }

    private void FormClosed(object sender, FormClosedEventArgs e)
    {
        this.DetachEvents();
    }

    private void ProjectFile_CurrentSceneChanged(object sender, SceneEventArgs e)
    {
        FindDialog.Reset();
    }

    private void ProjectFile_CurrentSlideChanged(object sender, SlideEventArgs e)
    {
        FindDialog.Reset();
    }

    private void ProjectFile_ShapeSelected(object sender, SlideShapeSelectedEventArgs e)
    {
        FindDialog.Reset();
    }

    protected override void OnUpdate()
    {
        Visible = true;
        Enabled = View == CurrentView.Composition || View == CurrentView.ShapeDesigner || View == CurrentView.Share;

        if (Project == null)
        {
            FindDialog.CloseIfShowing();
            return;
        }

        // Only a showing dialog gets a new provider. Otherwise the stored guid stays as it is
        // until the next execution sets it.
        if (ProjectProvider.Current.Guid != projguid && FindDialog.IsShowing)
        {
            FindDialog.SetProvider(new ProjectFindTextProvider(ProjectProvider.Current));
            projguid = ProjectProvider.Current.Guid;
        }

        // The dialog follows the enabled state: it is shown again in supported views and hidden in
        // others.
        if (Enabled)
        {
            FindDialog.ShowIfHidden();
        }
        else
        {
            FindDialog.HideIfShowing();
        }
    }
}
