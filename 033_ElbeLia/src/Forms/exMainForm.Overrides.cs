/*
 * Provides the main editor form's overrides of its base-form hooks: licensing and activation,
 * ribbon layout and editing contexts, start page and recent-project wiring, rules for closing
 * slide tabs, window-message handling and shutdown. Most methods hand off to shared services such
 * as Licensor, Command, TabControl and the dependency container. Licensing calls are followed by
 * Command.NotifyLicenseStateChanged so that commands learn the new license state.
 * CreateRecentProjectsPolicy sets CloudRecentProjects, and CreateStartPageInstance reads that
 * field to decide whether the start page gets a library section. PopulateViews builds the slide
 * view and the right-panel tabs.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Zaldaren.Capture.InputEvents.Helper;
using Zaldaren.Capture.Recording;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.UI;
using Zaldaren.Design.UI.Options;
using Zaldaren.Design.UI.Ribbon;
using static Zaldaren.Instances;
using static Zaldaren.Licensing.Instances;
using Zaldaren.IO;
using Zaldaren.Licensing;
using Zaldaren.Model;
using Zaldaren.Ribbon.ToolTips;
using Zaldaren.Runtime.Remoting;
using ElbeLia.Capture.Recording;
using ElbeLia.CloudManager;
using ElbeLia.Commands;
using ElbeLia.Controls;
using ElbeLia.Forms.InsertSlide.TabDialog.Tabs;
using ElbeLia.Internal;
using ElbeLia.Shared;
using ElbeLia.Storyboard;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Win32;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.Ribbon;
using Autofac;
using CommonResources = Zaldaren.Resources.Properties.Resources;
using DesignResources = Zaldaren.Design.Properties.Resources;
using FormsResources = Zaldaren.Windows.Forms.Properties.Resources;

namespace ElbeLia.Forms;

public sealed partial class exMainForm : MainForm, IRecordingMainForm, ISynchronizeInvoke, ILoadable,
    ILoadableProvider, ISubscriptionApplication
{
    public override void ShowPreview()
    {
        // Acts only when the preview view is visible and a project is open; otherwise the call
        // does nothing.
        if (previewView.Visible && ProjectProvider.Current is not null)
        {
            // When the AI subscription feature is available and the AI host exists, the host is
            // moved into the preview's chat side panel and switched to preview mode before
            // playback starts.
            if (Features.AiAssistantSubscription.IsAvailable())
                if (sidePanelAiHost is not null)
                {
                    previewView.AiChatSidePanel.Controls.Add(sidePanelAiHost);
                    sidePanelAiHost.PreviewMode = true;
                }

            previewView.Play(previewView.ContentProvider);
            // StartingID is reset to empty only after Play has run with the current value.
            previewView.StartingID = string.Empty;
        }
    }

    public override void DeactivateProduct()
    {
        // If SaveForDeactivate returns false, deactivation is skipped and the license stays as it
        // is.
        if (!SaveForDeactivate())
            return;

        Licensor.Deactivate(this, Licensee);
    }

    public override void ShowSlidePage(ISlidePage slide)
    {
        TabControl.ShowSlidePage(slide);
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override bool CanCloseTabs(bool selected)
    {
        // No tab may close while View is 14.
        if (View == 14)
            return false;

        // For the selected tab in view 2, two tabs are enough (Count 2 gives true). In any other
        // view more than two are needed (Count 2 gives false, Count 3 gives true).
        if (selected)
            return View == 2 && TabControl.TabPages.Count > 1
                || TabControl.TabPages.Count > 2;

        // The context tab uses the same thresholds: the lower one applies when it is the project
        // page, the higher one otherwise.
        return ContextTabPage is ProjectTabPage && TabControl.TabPages.Count > 1 || TabControl.TabPages.Count > 2;
    }

    public override void CloseSlidePage(ISlidePage slide)
    {
        // Nothing is closed while View is 12.
        if (View == 12)
            return;

        // A shape state is resolved to the root slide of its shape's slide, so the scene checks
        // below always work on a slide.
        var slide2 = slide as ISlide;
        if (slide2 is null)
        {
            var shapeState = slide as IShapeState;
            if (shapeState is not null) slide2 = shapeState.Shape.Slide.RootSlide;
        }

        var page = GetSlidePage(slide);
        var close = false;

        // First case: a closable view with exactly two tabs, where the scene is empty or has no
        // owner, or the slide has no owner. The page is emptied and the current slide is cleared,
        // and CloseSlideTabOnEmptyScene decides whether the tab itself closes.
        if (page is not null && IsCloseableTabView && TabControl.TabPages.Count == 2 && slide2 is not null
            && (slide2.Scene.Slides.Count == 0 || slide2.Scene.Owner is null || slide2.Owner is null))
        {
            page.Slide = null;
            ProjectProvider.CurrentSlide = null;
            close = CloseSlideTabOnEmptyScene;
        }
        else if (page is not null && IsCloseableTabView
                                  && (TabControl.TabPages.Count > 2
                                      || (slide2 is not null && (slide2.Scene.Slides.Count == 0 || slide2.Scene.Owner is null))))
        {
            // Second case: with more than two tabs, or an empty or ownerless scene, the page
            // always closes.
            close = true;
        }
        else if (page is not null && View == 2 && TabControl.TabPages.Count > 1 ||
                 slide2 is not null && (slide2.Scene.Slides.Count == 0 || slide2.Scene.Owner is null))
        {
            // Because && binds tighter than ||, an empty or ownerless scene selects this branch
            // even when no page was found. The page null check before ClosePage keeps that case
            // from acting.
            close = true;
        }

        if (close && page is not null)
            TabControl.ClosePage(page);
    }

    public override void CloseSlidePage(bool selected)
    {
        TabControl.ClosePage(selected);
    }

    public override void CloseOtherPages(bool selected)
    {
        TabControl.CloseOtherPages(selected);
    }

    public override bool NewProject(Size size)
    {
        // The size is applied only after NewProject() succeeds; on failure nothing changes and
        // false is returned.
        if (NewProject())
        {
            ProjectProvider.Current.Size = size;
            return true;
        }


        return false;
    }

    public override bool ExecuteSignedOutAction()
    {
        // When called from another thread, the method re-runs itself on the UI thread through
        // Invoke and returns that call's result.
        if (InvokeRequired)
            return (bool)Invoke((Func<bool>)ExecuteSignedOutAction);

        // If the project refuses to close, the application keeps running and false is returned.
        if (!CloseProject())
            return false;

        Application.Exit();

        return true;
    }

    public override IWin32Window GetParentWindow()
    {
        return this;
    }

    public override void RegisterProduct()
    {
        Licensor.Register(this);
        // Commands are notified after registration so license-dependent state refreshes.
        Command.NotifyLicenseStateChanged();
    }

    public override ICommand GetSelectedRibbonTabCommand()
    {
        // Returns null when there is no ribbon or no selected tab, or when the selected tab is not
        // a command control.
        if (Ribbon is null || Ribbon.SelectedTab is null)
            return null;

        var control = Ribbon.SelectedTab as ICommandControl;
        if (control is null)
            return null;

        return control.Command;
    }

    public override void ShowSafe()
    {
        Opacity = 100;
        ShowInTaskbar = true;

        // In view 1 the ribbon is hidden, the status bar is sent back and quick access is
        // suppressed. Any other view allows quick access again.
        if (View == 1)
        {
            StatusBar.SendToBack();
            Ribbon.Hide();

            ribbonManager.SuppressQuickAccess(this);
        }
        else
        {
            ribbonManager.AllowQuickAccess();
        }
    }

    public override void HideSafe()
    {
        // Hiding uses zero opacity and removal from the taskbar rather than Hide.
        Opacity = 0;
        ShowInTaskbar = false;
    }

    public override void OnTemplateOpened()
    {
        // BeginInvoke defers the switch to view 2 and the tab loading until the current message
        // has finished, on the UI thread.
        BeginInvoke(new Action(() =>
        {
            View = 2;
            LoadTabs(ProjectFile.Current);
        }));
    }

    public override bool SelectSlidePage(ISlidePage slide)
    {
        return TabControl.SelectSlidePage(slide);
    }

    protected override void InitializeLicenseState()
    {
        // The licensing factory is initialized only once. It receives the session stream and the
        // identification resolved from the container, with the license-state notifier as its
        // callback. Silent validation runs on every call.
        if (!Licensor.IsInitialized)
            Factory.Initialize(this, ContainerFactoryBase.Container.Resolve<IObservable<ISession>>(),
                ContainerFactoryBase.Container.Resolve<IIdentification>(), Command.NotifyLicenseStateChanged);

        Licensor.ValidateSilently(Licensee);
    }

    protected override bool CheckLicensing()
    {
        // Commands are notified whether validation passed or failed, and the result is still
        // returned to the caller.
        var result = Licensor.Validate(this, Licensee);
        Command.NotifyLicenseStateChanged();
        return result;
    }

    protected override void CheckForUpdates()
    {
        Licensor.CheckForUpdates(this, Licensee);
    }

    protected override void EnforceEulaAcceptance()
    {
        Command.GetCommand<EnforceEulaAcceptanceCommand>().Execute();
    }

    protected override RibbonProgressBar CreateProgressBarInstance()
    {
        return Command.GetCommand<RibbonProgressCommand>().ProgressBar;
    }

    protected override Stream GetRibbonXmlStream()
    {
        // The ribbon layout comes from an embedded resource in the assembly that defines MainForm,
        // not this one. GetManifestResourceStream returns null if that resource name is absent.
        return Assembly.GetAssembly(typeof(MainForm)).GetManifestResourceStream("Zaldaren.Design.Resources.ribbon.xml");
    }

    protected override void PopulateEditingContexts()
    {
        // Each contextual tab group is bound to its context object and the theme's contextual tab
        // colour.
        Ribbon.EditingContexts.Add(new RibbonEditingContext(DesignResources.EditingContextPictureTools, ContextPicture,
            MetroTheme.ColorTable.RibbonContextualTabColor));
        Ribbon.EditingContexts.Add(new RibbonEditingContext(DesignResources.EditingContextDecisionTools, ContextDecision,
            MetroTheme.ColorTable.RibbonContextualTabColor));
        Ribbon.EditingContexts.Add(new RibbonEditingContext(DesignResources.EditingContextSoundTools, ContextSound,
            MetroTheme.ColorTable.RibbonContextualTabColor));
        Ribbon.EditingContexts.Add(new RibbonEditingContext(DesignResources.EditingContextDrawingTools, ContextDrawing,
            MetroTheme.ColorTable.RibbonContextualTabColor));
        Ribbon.EditingContexts.Add(new RibbonEditingContext(DesignResources.EditingContextVideoTools, ContextMovie,
            MetroTheme.ColorTable.RibbonContextualTabColor));
        Ribbon.EditingContexts.Add(new RibbonEditingContext(DesignResources.EditingContextWidgetTools, ContextWidget,
            MetroTheme.ColorTable.RibbonContextualTabColor));
        Ribbon.EditingContexts.Add(new RibbonEditingContext(DesignResources.EditingContextButtonTools, ContextButton,
            MetroTheme.ColorTable.RibbonContextualTabColor));
        Ribbon.EditingContexts.Add(new RibbonEditingContext(DesignResources.EditingContextWebObjectTools, ContextWebObject,
            MetroTheme.ColorTable.RibbonContextualTabColor));
        Ribbon.EditingContexts.Add(new RibbonEditingContext(DesignResources.EditingContextCharacterTools, ContextCharacter,
            MetroTheme.ColorTable.RibbonContextualTabColor));
        Ribbon.EditingContexts.Add(new RibbonEditingContext(DesignResources.EditingContextRadioButtonTools,
            ContextRadioButton, MetroTheme.ColorTable.RibbonContextualTabColor));
        Ribbon.EditingContexts.Add(new RibbonEditingContext(DesignResources.EditingContextCheckBoxTools, ContextCheckBox,
            MetroTheme.ColorTable.RibbonContextualTabColor));
        Ribbon.EditingContexts.Add(new RibbonEditingContext(DesignResources.EditingContextSvgTools, ContextSvg,
            MetroTheme.ColorTable.RibbonContextualTabColor));
        // The question and result groups use that colour darkened by Down(.05F), so they differ
        // from the other groups.
        Ribbon.EditingContexts.Add(new RibbonEditingContext(DesignResources.EditingContextQuestionTools, ContextQuestion,
            MetroTheme.ColorTable.RibbonContextualTabColor.Down(.05F)));
        Ribbon.EditingContexts.Add(new RibbonEditingContext(DesignResources.EditingContextResultTools, ContextResult,
            MetroTheme.ColorTable.RibbonContextualTabColor.Down(.05F)));
    }

    protected override void OnShowOptions(EventArgs e)
    {
        ShowOptions(this);
    }

    /// <summary>
    /// Static so other windows can open options with themselves as owner. When the Settings2
    /// feature is available, the settings dialog is resolved from the container and centred on the
    /// parent handle; otherwise AppOptions is shown.
    /// </summary>
    public static void ShowOptions(IWin32Window parentWindow)
    {
        if (Features.Settings2.IsAvailable())
        {
            ContainerFactoryBase.Container.Resolve<SettingsDialog>().ShowCenteredDialog(parentWindow.Handle);
        }
        else
        {
            AppOptions.Show();
        }
    }

    protected override void OnClipboardChanged(EventArgs e)
    {
        // Forwards system clipboard changes to the formatter context.
        FormatterContext.NotifySystemClipboardChange();
    }

    protected override SuperToolTip GetApplicationToolTip()
    {
        return new SuperToolTip(CommonResources.File, Properties.Resources.AppMenuFileToolTip, null, true);
    }

    protected override string GetOptionsButtonText()
    {
        return Properties.Resources.AppMenuOptions;
    }

    protected override string GetExitButtonText()
    {
        return Properties.Resources.AppMenuExit;
    }

    protected override IStartPage CreateStartPageInstance()
    {
        var recentProjects = RecentProjectsPolicy;

        // Without cloud recent projects the start page has no library section. With them, section
        // visibility follows cloud manager availability and is updated on each Changed event.
        if (CloudRecentProjects is null)
            return new StartPage(recentProjects, null);

        var libraryItemList = CreateStartPageLibrarySection();
        var startPage = new StartPage(recentProjects, libraryItemList);
        startPage.IsLibrarySectionShown = ServiceConfiguration.IsCloudManagerAvailable;

        CloudRecentProjects.Changed += CloudRecentProjects_Changed;

        return startPage;
    }

    protected override IRecentProjectsPolicy CreateRecentProjectsPolicy()
    {
        // When cloud projects are possible, the cloud recent-projects object also serves as the
        // policy. Otherwise the field is set to null and the base policy is used, which keeps
        // CreateStartPageInstance from adding a library section.
        CloudRecentProjects = CloudProjectAvailability.IsPossible ? ContainerFactoryBase.Container.Resolve<CloudRecentProjects>() : null;
        return CloudRecentProjects ?? base.CreateRecentProjectsPolicy();
    }

    private void CloudRecentProjects_Changed(object sender, EventArgs e)
    {
        // Only the concrete StartPage exposes IsLibrarySectionShown, so any other start page type
        // is left unchanged.
        if (StartPage is StartPage startPage)
            startPage.IsLibrarySectionShown = ServiceConfiguration.IsCloudManagerAvailable;
    }

    private StartPageLibrarySection CreateStartPageLibrarySection()
    {
        var landaraLibraryLink = ContainerFactoryBase.Container.Resolve<LandaraLibraryLink>();
        // The section gets a predicate for cloud paths, a signed-in check (a non-empty current
        // user id), the library link's open action and a callback that runs the new-cloud-project
        // command.
        return new StartPageLibrarySection(IsCloudProjectPath, () => !string.IsNullOrEmpty(CloudSync.CurrentUserId),
            landaraLibraryLink.Open, () =>
            {
                Command.GetCommand<NewCloudProjectCommand>().Execute();
            });
    }

    protected override void InitializeStartPage(IStartPage startPage)
    {
        // The cast throws InvalidCastException if CreateStartPageInstance produced another
        // IStartPage type.
        var typedStartPage = (StartPage)startPage;

        // BeginUpdate and EndUpdate sit in try/finally so updating resumes even if a setting
        // throws.
        typedStartPage.BeginUpdate();
        try
        {
            typedStartPage.AllowDrop = false;
            typedStartPage.Anchor = AnchorStyles.None;
            typedStartPage.BackColor = MetroTheme.ColorTable.WindowColor;
            typedStartPage.ConfirmDelete = false;
            // DefaultExt and OpenFilter are assigned again further down, and those later values
            // are the ones that remain.
            typedStartPage.DefaultExt = "*" + EnvironmentSettings.DefaultExt;
            typedStartPage.ForeColor = MetroTheme.ColorTable.WindowTextColor;
            typedStartPage.InitialFolder = "";
            typedStartPage.Location = new Point(32, 112);
            typedStartPage.Name = "StartPage";
            typedStartPage.OpenFilter = "";
            typedStartPage.Size = new Size(700, 526);
            typedStartPage.SupportedFilter =
                EnvironmentSettings.DefaultExt + "," + EnvironmentSettings.DefaultTemplateExt;
            typedStartPage.TabIndex = 41;
            typedStartPage.Visible = false;

            typedStartPage.NewProject += StartPage_NewProject;
            typedStartPage.OpenProject += StartPage_OpenProject;
            // Any MRU change rebuilds the recent-project lists.
            typedStartPage.MruListChange += (_, _) => RefreshMru();

            typedStartPage.Dock = DockStyle.Fill;
            typedStartPage.OpenFilter = EnvironmentSettings.ProjectOpenFilter;
            typedStartPage.DefaultExt = EnvironmentSettings.DefaultExt;
            // The MRU list is capped at 20 entries.
            typedStartPage.MaxMruCount = 20;
            typedStartPage.Summary += OnGetProjectSummary;
        }
        finally
        {
            typedStartPage.EndUpdate();
        }
    }

    protected override void RefreshMru()
    {
        var mru = StartPage.MRU;
        var localProjectDirectory = FileEnvironmentSettings.DefaultProjectDirectory;

        // When the cloud manager is available, MRU entries are split into library and local groups
        // by IsCloudProjectPath; otherwise the flat list is shown.
        if (ServiceConfiguration.IsCloudManagerAvailable)
        {
            var groups = RecentProjectGroups.Create(mru, IsCloudProjectPath, FormsResources.RecentLibraryProjects,
                FormsResources.RecentLocalProjects);

            RefreshMru(groups, localProjectDirectory);
        }
        else
        {
            RefreshMru(mru, localProjectDirectory);
        }
    }

    protected override void AttachEvents()
    {
        base.AttachEvents();

        // Project events are wired only at run time, not in the designer.
        if (!IDE.DesignMode)
        {
            ProjectFile.TitleChanged += ProjectFile_TitleChanged;

            ProjectFile.SlideRemoved += ProjectFile_SlideRemoved;
            ProjectFile.SceneRemoved += ProjectFile_SceneRemoved;
            ProjectFile.SlideTimeChanged += ProjectFile_SlideTimeChanged;
            ProjectFile.SlideBackgroundChanged += ProjectFile_SlideBackgroundChanged;
            ProjectFile.ShapeSelected += ProjectFile_ShapeSelected;
            ProjectFile.ShapeButtonClicked += OnShapeButtonClicked;

            // These are static events on the generic base, not on the ProjectFile instance.
            ProjectFileBase<IProject>.Loaded += ProjectFile_Loaded;
            ProjectFileBase<IProject>.Saved += ProjectFile_Saved;
            ProjectFileBase<IProject>.SaveFailed += ProjectFile_SaveFailed;
            ProjectFileBase<IProject>.DirtyChanged += ProjectFile_DirtyChanged;

            ProjectFile.Progress += ProjectFile_Progress;

            ProjectFile.TimeLayerContextSelectionChanged += (_, _) =>
            {
                UpdateEditingContext(false);
            };

            ProjectFile.TimeManagerChanged += TimelineService_TimeManagerChanged;
            ProjectFile.ShowGridChanged += ProjectFile_ShowGridChanged;
            ProjectFile.ShowGuidesChanged += ProjectFile_ShowGuidesChanged;
            ProjectFile.LockGuidesChanged += ProjectFile_LockGuidesChanged;
            Command.CurrentSlideChanged += (_, _) => OnCommandCurrentSlideChanged();
            
            // Guide changes repaint the stage when one exists.
            ProjectFile.GuideChanged += (_, _) => Stage?.Invalidate();

        }
    }

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
        // Template state is cleaned up only if closing was not already cancelled.
        if (!e.Cancel)
        {
            TemplatesTab.CleanUpTemplatesState();
        }

        // Pending slide-view edits are committed and any preview is cancelled before the close
        // decision is made.
        ExSlideView?.Commit(false, true);
        ExSlideView?.CancelPreview();
        // Closing while View is 3 is always cancelled. The close-preview command runs instead, and
        // the base handler is skipped.
        e.Cancel = e.Cancel || View == 3;

        if (View == 3)
        {
            Command.GetCommand<RibbonClosePreviewCommand>().Execute();
            return;
        }

        base.OnFormClosing(e);

        if (!e.Cancel)
        {
            Hide();

            // Scratch data is closed and first-instance state is rechecked only when the product
            // is known, IPC reports no windows for it and no clipboard data remains.
            if (ProductInformation.Product != Product.Unknown &&
                Ipc.GetWindows(ProductInformation.Product).Length == 0 &&
                !ClipboardDataBase.HasDataPresent())
            {
                ScratchFile.CloseScratch();
                EnvironmentSettings.CheckIfFirstInstance(true);
            }

            // The thumbnail factory is stopped only if it is running.
            if (ThumbnailFactory.IsRunning)
                ThumbnailFactory.Instance.Stop();
            
            accessibilityIssueList?.SaveSettings();
        }

        // The storyboard is marked as closing only when the close goes ahead outside view 3.
        if (ProjectView is StoryBoard sb && View != 3 && !e.Cancel)
        {
            sb.Closing = true;
        }

        if (!e.Cancel && FlashbackEditorManager.IsRunning)
        {
            // Blocks until the flashback editor has finished before the form closes.
            FlashbackEditorManager.Instance.StopAndWaitToComplete();
        }
    }

    protected override bool IsRibbonViewChangeNeeded(int view)
    {
        // Only view 12 needs a ribbon view change.
        return view == 12;
    }

    protected override void WndProc(ref Message m)
    {
        var messageHandled = false;

        // Hotkeys go to the capture helper first. If it handles the message, nothing else sees it,
        // including base WndProc.
        if (m.Msg == 0x0312) // WM_HOTKEY
            messageHandled = CaptureMessageHelper.ProcessHotKey(keyboardSettings, StorylineScreenRecording.Instance, m);

        if (!messageHandled)
        {
            // On a DWM composition change the window style is reset and base processing runs.
            // Ribbon.SendToBack is then posted to run after the message, and the early return
            // keeps base WndProc from running twice.
            if (m.Msg == 0x031E) // WM_DWMCOMPOSITIONCHANGED
            {
                OS.ResetWindowStyle();

                base.WndProc(ref m);

                BeginInvoke(new Action(Ribbon.SendToBack));
                return;
            }

            if (m.Msg == 0x0021) // WM_MOUSEACTIVATE
            {
                // Mouse activation collapses the bottom panel if the click falls outside it, then
                // goes on to the base handler.
                CollapseBottomPanelIfOutside();
            }

            base.WndProc(ref m);
        }
    }
        
    protected override void PopulateViews()
    {
        // Base views are built first, so PreviewView may exist when the renderer is shared below.
        base.PopulateViews();

        if (!IDE.DesignMode && PreviewView is not null)
            PreviewView.RibbonRenderer = ribbonManager.Renderer;

        ProjectPage = CreateProjectPageInstance();
        if (ProjectPage is not null)
            TabControl.Controls.Add(ProjectPage);

        // The slide view shares the ribbon manager's renderer and reports 360-degree media editor
        // changes to this form.
        ExSlideView = new exSlideView
        {
            RibbonRenderer = ribbonManager.Renderer
        };
        ExSlideView.OnThreeSixtyDegreeMediaEditorChanged += OnThreeSixtyDegreeMediaEditorChanged;

        Ribbon.TabMouseDown += Ribbon_TabMouseDown;
        Ribbon.SelectedTabChanged += Ribbon_SelectedTabChanged;

        Ribbon.BeforePopup += Ribbon_BeforePopup;
        Ribbon.AfterPopup += Ribbon_AfterPopup;

        // The tab control uses this slide view for the slide pages it shows.
        TabControl.SlideView = ExSlideView;

        // Right-panel setup needs both the side panel and the slide view. The collapsed panel
        // returned for SidePanel mirrors its collapsed title and repaints on each change.
        if (SidePanel != null && ExSlideView != null)
        {
            var collapsedPanel = ExSlideView.AddToRightPanel(SidePanel, DockStyle.Fill);
            SidePanel.CollapsedTitleChanged += (sender, args) =>
            {
                collapsedPanel.Text = SidePanel.CollapsedTitle;
                collapsedPanel.Invalidate();
            };

            ExSlideView.AddToRightPanel(sidePanelComments, DockStyle.Fill);
            ExSlideView.AddToRightPanel(sidePanelAi, DockStyle.Fill);
            // Tabs are added in this order: slide, comments, AI assistant. Each tab has a long and
            // a short name and an icon.
            rightPanelTabControl = new RightPanelTabControl();
            rightPanelTabControl.TabChanged += RightPanelTabControl_TabChanged;
            rightPanelTabControl.AddTab(SidePanel, Properties.Resources.RightPanelSlideTabName, Properties.Resources.RightPanelSlideTabName, SharedImages.ExpandState16);
            rightPanelTabControl.AddTab(sidePanelComments, Properties.Resources.RightPanelCommentsTabName, Properties.Resources.RightPanelCommentsTabName, SharedImages.Comments16);
            rightPanelTabControl.AddTab(sidePanelAi, "AI Assistant", Properties.Resources.RightPanelAiTabShortName, SharedImages.Skill);

            ExSlideView.RightPanel.AddTabControl(rightPanelTabControl);
        }

        // The storyboard side panel is populated whether or not the right panel was set up.
        PopulateStoryBoardSidePanel();
    }
}
