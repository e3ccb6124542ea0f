using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Zaldaren.ComponentModel;
using Zaldaren.Design.Controls;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Model.Licensing;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Ribbon.ToolTips;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;
using Zaldaren.Windows.Forms.Ribbon;
using ICommand = Zaldaren.Windows.Forms.ICommand;
using Timer = System.Windows.Forms.Timer;
using ZaldarenInstances = Zaldaren.Windows.Forms.Instances;

namespace Zaldaren.Design.UI;

/// <summary>
/// The authoring program's main window as the design part sees it: the slide view it edits in,
/// the slide tabs, and the undo context it restores. The program's own window derives from it and
/// supplies each of these, and the steps of its start (<see cref="OnLoad"/>): after the licence
/// check, the ribbon definition and the start page of <see cref="MainFormBase"/>, the views
/// (<see cref="PopulateViews"/>), the ribbon's editing contexts and the project events
/// (<see cref="AttachEvents"/>); then the start page is shown and the auto-recover timer runs. Once
/// shown, it offers the recovery copies an earlier session left (<see cref="OnShown"/>).
/// </summary>
public abstract class MainForm : MainFormBase
{
    private bool listenToLivePreview;

    private IRecentProjectsPolicy recentProjectsPolicy;

    private RibbonProgressBar progressBar;

    private int suspendCount;

    /// <summary>Writes the open project's recovery copies (see <see cref="SaveAutoRecoveryCopy"/>).</summary>
    private readonly Timer autoRecoveryTimer = new Timer();

    /// <summary>Whether this is the program's main window (it opens on the start page) and not a window of its own project.</summary>
    protected bool IsMain { get; set; } = true;

    /// <summary>True once the window has loaded: its views, ribbon and events are set up.</summary>
    protected bool Loaded { get; private set; }

    /// <summary>Whether the ribbon was minimized before the start page minimized it.</summary>
    protected bool RibbonMinimized { get; set; }

    /// <summary>The editing view (project, slide, 360° media editor) last shown, which <see cref="GoBack"/> returns to.</summary>
    protected int lastview = Views.Project;

    /// <summary>The view the ribbon was last set up for.</summary>
    protected int _lastribbonview;

    /// <summary>The licence the program runs under.</summary>
    public abstract ILicensee Licensee { get; }

    /// <summary>Whether the window previews ribbon choices on the selection while they are hovered.</summary>
    protected virtual bool SupportsLivePreview => false;

    /// <summary>Whether the window listens to the ribbon's live preview.</summary>
    protected virtual bool ListenToLivePreview
    {
        get => listenToLivePreview;
        set => listenToLivePreview = value;
    }

    /// <summary>The side panel beside the slide view; null when the window has none.</summary>
    public virtual CollapsibleControl SidePanel => null;

    /// <summary>The tab whose context menu is open.</summary>
    public virtual Zaldaren.Windows.Forms.Controls.TabPage ContextTabPage => null;

    /// <summary>The buttons of the prompt shown while nobody is signed in.</summary>
    public virtual SignedOutMessageBoxButtons SignedOutButtons => SignedOutMessageBoxButtons.SignInExit;

    /// <summary>Whether the window can take calls (its handle exists).</summary>
    public virtual bool IsReady => IsHandleCreated;

    /// <summary>Whether a project is being loaded.</summary>
    public abstract bool Loading { get; }

    /// <summary>What reports the window's loading state.</summary>
    public abstract Zaldaren.Model.ILoadable Loadable { get; }

    /// <summary>The policy of the recent-projects list, made once by <see cref="CreateRecentProjectsPolicy"/>.</summary>
    protected IRecentProjectsPolicy RecentProjectsPolicy => recentProjectsPolicy ??= CreateRecentProjectsPolicy();

    /// <summary>The ribbon's application menu.</summary>
    protected ApplicationMenu ApplicationMenu => Ribbon?.ApplicationMenu;

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);

        // Without a licence the base closed the window before anything else was set up.
        if (IsDisposed || Disposing || !Visible && Modal)
        {
            return;
        }

        PopulateViews();
        PopulateEditingContexts();
        AttachEvents();
        Loaded = true;

        if (IsMain)
        {
            View = Views.Start;
            autoRecoveryTimer.Tick += (_, _) => SaveAutoRecoveryCopy();
            ZaldarenInstances.EnvironmentSettings.AutoRecoverSettingsChanged += OnAutoRecoverSettingsChanged;
            OnAutoRecoverSettingsChanged(null, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Once the main window has shown, offers the recovery copies that earlier sessions left (they
    /// ended with unsaved changes), and lets them go after. A second instance leaves them to the
    /// first, still running.
    /// </summary>
    protected override void OnShown(EventArgs e)
    {
        base.OnShown(e);
        if (IsMain && Loaded && ZaldarenInstances.EnvironmentSettings.IsFirstInstance)
        {
            foreach (var (fileName, copies) in ProjectFile.GetAutoRecoveryFiles().ToList())
            {
                ShowAutoRecoveryForm(fileName, copies);
                ProjectFile.DeleteAutoRecoveryFiles(fileName);
            }
        }
    }

    /// <summary>Shows the recovery copies of the file, to open one in its place or save one elsewhere.</summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    protected virtual OpenResult ShowAutoRecoveryForm(string fileName, System.IO.FileInfo[] copies) =>
        UI.AutoRecovery.AutoRecoveryForm.ShowAutoRecoveryForm(this, fileName, copies);

    /// <summary>Runs the recovery copies' timer every set number of minutes while auto-recover is on.</summary>
    private void OnAutoRecoverSettingsChanged(object sender, EventArgs e)
    {
        autoRecoveryTimer.Stop();
        autoRecoveryTimer.Interval = ZaldarenInstances.EnvironmentSettings.AutoRecoverMinutes * 60000;
        autoRecoveryTimer.Enabled = ZaldarenInstances.EnvironmentSettings.AutoRecover;
    }

    /// <summary>Writes a recovery copy of the open project when it has unsaved changes (and a file of its own).</summary>
    private void SaveAutoRecoveryCopy()
    {
        if (ProjectFile.Current is { IsDirty: true, IsNew: false, Saving: false } file && !ProjectFile.Loading && !string.IsNullOrEmpty(file.FileName))
        {
            file.SaveAutoRecoveryInformation(ProjectFile.NewAutoRecoveryFileName(file.FileName));
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && Loaded && IsMain)
        {
            ZaldarenInstances.EnvironmentSettings.AutoRecoverSettingsChanged -= OnAutoRecoverSettingsChanged;
        }

        autoRecoveryTimer.Dispose();
        base.Dispose(disposing);
    }

    /// <summary>The policy of the recent-projects list; the default one shows every file under its name.</summary>
    protected virtual IRecentProjectsPolicy CreateRecentProjectsPolicy() => DefaultRecentProjectsPolicy.Instance;

    /// <summary>Builds the window's views (slide view, tabs, side panels).</summary>
    protected virtual void PopulateViews()
    {
        if (TabControl != null && !panelProject.Controls.Contains(TabControl))
        {
            TabControl.Dock = DockStyle.Fill;
            panelProject.Controls.Add(TabControl);
        }
    }

    /// <summary>Adds the ribbon's contextual tabs.</summary>
    protected virtual void PopulateEditingContexts()
    {
    }

    /// <summary>Hooks the window to the project's and the ribbon's events.</summary>
    protected virtual void AttachEvents()
    {
        if (Ribbon?.ApplicationMenu != null)
        {
            // A recent document chosen in the application menu opens as one chosen on the start page.
            Ribbon.ApplicationMenu.LoadDocument += (_, e) => OpenProject(new StartPageEventArgs(e.Document.FileName));
            Ribbon.ApplicationMenu.ShowOptions += (_, e) => OnShowOptions(e);
            PopulateApplicationMenu(null);
        }
    }

    /// <summary>Sets up the application menu (the node of the ribbon definition that describes it, when there is one).</summary>
    protected virtual void PopulateApplicationMenu(XmlNode node)
    {
    }

    /// <summary>The bar that shows a long operation's progress in the status bar.</summary>
    protected virtual RibbonProgressBar CreateProgressBarInstance() => new RibbonProgressBar();

    /// <summary>The application button's tool tip.</summary>
    protected virtual SuperToolTip GetApplicationToolTip() => null;

    protected virtual string GetOptionsButtonText() => null;

    protected virtual string GetExitButtonText() => null;

    /// <summary>Shows the program's options.</summary>
    protected virtual void OnShowOptions(EventArgs e)
    {
    }

    /// <summary>The clipboard's content changed.</summary>
    protected virtual void OnClipboardChanged(EventArgs e)
    {
    }

    /// <summary>Another tab was selected: the ribbon follows what it shows.</summary>
    protected virtual void OnSelectedTabChanged(EventArgs e)
    {
        UpdateEditingContext();
    }

    /// <summary>The window is about to show another page or view.</summary>
    public event EventHandler ViewChanging;

    /// <summary>The window is about to show another page or view.</summary>
    protected virtual void OnViewChanging(EventArgs e)
    {
        StopLivePreview();
        ViewChanging?.Invoke(this, e);
    }

    /// <summary>Whether a view change needs the ribbon's tabs set up again.</summary>
    protected virtual bool IsRibbonViewChangeNeeded(int view) => false;

    /// <summary>Whether going from one view to the other changes what the window shows.</summary>
    protected bool IsViewChangeNeeded(int oldView, int newView) => oldView != newView || IsRibbonViewChangeNeeded(newView);

    /// <summary>Tells the window's listeners that it shows another view, and changes it over when needed.</summary>
    protected void NotifyViewChanged()
    {
        int view = View;
        int oldView = _lastribbonview;
        if (IsViewChangeNeeded(oldView, view))
        {
            _lastribbonview = view;
            PerformViewChange(oldView, view, false);
        }
    }

    /// <summary>Switches the ribbon and the window to the new view.</summary>
    protected virtual void PerformViewChange(int oldView, int newView, bool shouldFocusRibbon)
    {
        CurrentView = newView;
        UpdateEditingContext(true);
        if (shouldFocusRibbon)
        {
            Ribbon?.Focus();
        }
    }

    /// <summary>Moves to the next (or previous) view, as Ctrl+Tab does.</summary>
    protected virtual void GotoNextView(bool forward)
    {
    }

    /// <summary>Shows the ribbon's contextual tabs for the editing context (empty: none).</summary>
    protected void SetEditingContext(string context, bool selectTab = false)
    {
        if (Ribbon == null)
        {
            return;
        }

        Ribbon.SetEditingContext(context, selectTab ? Zaldaren.Ribbon.EditingContextSelectionAction.Select : Zaldaren.Ribbon.EditingContextSelectionAction.None);
    }

    /// <summary>
    /// The editing context of the selected shapes (allSame turns false when they differ). The
    /// window's own contexts (picture, sound, drawing ...) are the ribbon tabs it adds for its shape
    /// kinds, so the window gives them; the design part alone names none.
    /// </summary>
    protected virtual string GetEditingContextFromSelection(IReadOnlyList<IShape> shapes, ref bool allSame) => string.Empty;

    /// <summary>Ends the ribbon's live preview, putting the selection back.</summary>
    protected void StopLivePreview()
    {
        if (LivePreview.LivePreviewing)
        {
            LivePreview.EndLivePreview();
        }
    }

    /// <summary>A ribbon choice is hovered that the window itself does not preview: it is not previewed.</summary>
    protected void BaseOnLivePreview(object sender, LivePreviewEventArgs e)
    {
    }

    /// <summary>A ribbon popup closed: the live preview it showed ends.</summary>
    protected void Ribbon_AfterPopup(object sender, EventArgs e)
    {
        StopLivePreview();
    }

    /// <summary>Holds back the window's painting and progress while a project is replaced.</summary>
    public void Suspend()
    {
        if (suspendCount++ == 0)
        {
            SuspendLayout();
            SuspendProgress();
        }
    }

    public void Resume()
    {
        if (suspendCount > 0 && --suspendCount == 0)
        {
            ResumeProgress();
            ResumeLayout(true);
        }
    }

    /// <summary>Shows a project's long operation in the status bar.</summary>
    protected void ProjectProgress(object project, ProgressEventArgs e)
    {
        if (IsProgressSuspended || StatusBar == null)
        {
            return;
        }

        if (e.Operation == ProgressOperation.Hide)
        {
            HideProgress();
            return;
        }

        if (progressBar == null)
        {
            progressBar = CreateProgressBarInstance();
            if (progressBar == null)
            {
                return;
            }

            StatusBar.RootWidget.Items.Add(progressBar);
        }

        if (e.IsSpecified(ProgressSpecified.UpperBound))
        {
            progressBar.UpperBound = e.UpperBound;
        }

        if (e.IsSpecified(ProgressSpecified.Current))
        {
            progressBar.Value2 = e.Current;
        }

        progressBar.Visible = true;
    }

    /// <summary>Hides the progress of a long operation.</summary>
    protected void HideProgress()
    {
        if (progressBar != null)
        {
            progressBar.Visible = false;
        }
    }

    /// <summary>Shows or hides the preview for the view being switched to.</summary>
    protected void ConfigurePreview(int view)
    {
        if (view != Views.Preview && PreviewView is { Visible: true })
        {
            HidePreview();
        }
    }

    /// <summary>Shows the start page for the start view and hides it for the others.</summary>
    protected void ConfigureStartPage(int view)
    {
        if (view == Views.Start)
        {
            ShowStartPage();
        }
        else if (StartPage is { Visible: true })
        {
            HideStartPage();
        }
    }

    /// <summary>Opens the project that the start page chose (and lists it among the recent ones).</summary>
    protected OpenResult OpenProject(StartPageEventArgs e)
    {
        OpenResult result = InternalOpenProject(e);
        if (result == OpenResult.Success)
        {
            AddToMru(e.FileName);
        }

        return result;
    }

    /// <summary>Opens the project file that the start page chose.</summary>
    protected virtual OpenResult InternalOpenProject(StartPageEventArgs e) => OpenProject(e.FileName);

    /// <summary>Saves the current project.</summary>
    protected abstract void SaveProject();

    /// <summary>Enables the save and return commands for the current project.</summary>
    protected virtual void UpdateSaveAndReturnCommands()
    {
    }

    /// <summary>The name the project is shown under (its file name without the folder).</summary>
    public virtual string GetProjectDisplayName(ProjectFile projectFile) =>
        projectFile?.FileName is { Length: > 0 } fileName ? System.IO.Path.GetFileNameWithoutExtension(fileName) : string.Empty;

    /// <summary>Puts a new, empty project in the window.</summary>
    public abstract bool NewInstance();

    public abstract bool NewProject();

    public abstract bool NewProject(Size size);

    public abstract bool NewProject(string templateFileName);

    /// <summary>A template was opened for editing.</summary>
    public abstract void OnTemplateOpened();

    /// <summary>Goes back to the view shown before.</summary>
    public abstract void GoBack();

    public abstract void ShowStartPage();

    public abstract void HideStartPage();

    public abstract void HidePreview();

    /// <summary>Shows (or hides) the window from any thread, as screen recording does.</summary>
    public abstract void ShowSafe();

    public abstract void HideSafe();

    /// <summary>Whether the slide tabs (the selected one, or the others) can be closed.</summary>
    public abstract bool CanCloseTabs(bool selected);

    public abstract void CloseOtherPages(bool selected);

    /// <summary>Restores the slide tabs the project file recorded, and records them.</summary>
    public abstract void LoadTabs(ProjectFile projectFile);

    public abstract void SaveTabs(ProjectFile projectFile);

    public abstract void SelectAll();

    /// <summary>What the prompt shown while nobody is signed in does (close the program); false when it was cancelled.</summary>
    public abstract bool ExecuteSignedOutAction();

    /// <summary>The window dialogs are shown over.</summary>
    public abstract IWin32Window GetParentWindow();

    /// <summary>Registers the program's licence.</summary>
    public abstract void RegisterProduct();

    /// <summary>The command of the ribbon's selected tab.</summary>
    public abstract ICommand GetSelectedRibbonTabCommand();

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
