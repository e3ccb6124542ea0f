/*
 * Hosts the slide editing surface and switches it between stage, form and 360-degree media editor
 * layouts, keeping the timeline, notes and states tabs and the ribbon in step. ConfigureSlideView
 * maps a main-form view number to a SlideViewMode and to strip visibility, and the SlideViewMode
 * setter does the actual swapping of controls. That setter shares saved-visibility fields with
 * SetupThreeSixtyDegreeMediaEditorUi and TeardownThreeSixtyDegreeMediaUi, which run only when
 * threeSixtyDegreeMediaEditorUiPendingOperation asks for them. Timeline time events feed a
 * throttled subject so that bursts of scrubbing produce a single stage redraw.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Windows.Forms;
using Zaldaren.Diagnostics.Instrumentation;
using Zaldaren.Drawing.Imaging;
using ElbeLia.Forms;
using ElbeLia.Forms.FormView;
using ElbeLia.Forms.SlideNumbers;
using ElbeLia.Timeline;
using ElbeLia.Timeline.Presenter;
using Zaldaren.Design;
using Zaldaren.Design.ThreeSixtyDegreeMedia;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Timeline.View;
using Zaldaren.Timeline.Events;
using static Zaldaren.Instances;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.Forms;
using Autofac;
using Zaldaren.Configuration;
using ElbeLia.Commands;
using ElbeLia.Commands.ThreeSixtyDegreeMediaCommands;
using ElbeLia.Commands.ThreeSixtyDegreeMediaCommands.Media;
using ElbeLia.Commands.ThreeSixtyDegreeMediaCommands.Font;
using Zaldaren.Design.Commands;
using Zaldaren.Windows.Forms.EmbeddedBrowser;
using Zaldaren.Windows.Forms.Ribbon;
using static Zaldaren.Design.Rules;
using ElbeLia;
using IContainer = System.ComponentModel.IContainer;

namespace ElbeLia.Controls;

/// <summary>
/// Slide view variant that also supplies slide commands through ISlideCommandsProvider, with the
/// commands coming from the side panel's slide list control.
/// </summary>
public sealed class exSlideView : SlideView, ISlideCommandsProvider
{
    #region Event Handlers

    /// <summary>
    /// Raised with the new editor after SetupThreeSixtyDegreeMediaEditorUi, and with null after
    /// TeardownThreeSixtyDegreeMediaUi.
    /// </summary>
    public event EventHandler<ThreeSixtyDegreeMediaEditor> OnThreeSixtyDegreeMediaEditorChanged;
    /// <summary>
    /// Each timeline time change pushes a Unit here, and the subscription below turns those pushes
    /// into stage redraws.
    /// </summary>
    private readonly ISubject<Unit> updateSlideTimeSubject;
    /// <summary>
    /// Disposed in Dispose so no redraw can run against a disposed stage.
    /// </summary>
    private readonly IDisposable updateSlideTimeSubscription;

    #endregion

    private readonly IContainer components = null;

    /// <summary>The main form's view that ConfigureSlideView last set the slide view up for.</summary>
    private int lastview;

    #region Constructor

    public exSlideView()
    {
        updateSlideTimeSubject = new Subject<Unit>();
        // Throttle waits for 50 ms of silence before it emits the latest item, so scrubbing events
        // at 0, 20 and 40 ms give one redraw at about 90 ms. DispatcherScheduler.Current is
        // captured here, so the redraw runs on the dispatcher of the thread that constructed the
        // control.
        updateSlideTimeSubscription = updateSlideTimeSubject.Throttle(TimeSpan.FromMilliseconds(50))
                                                            .ObserveOn(DispatcherScheduler.Current)
                                                            .Subscribe(_ =>
                                                                       {
                                                                           Stage.ClearBackgroundCache();
                                                                           Stage.Invalidate();
                                                                       });

        InitializeComponent();

        // All four timeline time events go to UpdateSlideTime.
        Timeline.ScrubbingStart += new ScrubbingEvent(Timeline_ScrubbingStart);
        Timeline.Scrubbing += new ScrubbingEvent(Timeline_Scrubbing);
        Timeline.ScrubbingEnd += new ScrubbingEvent(Timeline_ScrubbingEnd);
        Timeline.TimeChanged += new ScrubbingEvent(Timeline_TimeChanged);
        Timeline.AnimationSelected += new EventHandler(Timeline_AnimationSelected);
        Stage.BringToFront();

        // The form view is created hidden and docked to fill; the SlideViewMode setter shows it
        // and brings it to the front only in Form mode.
        var formViewControl = new Forms.FormView.FormView();
        Controls.Add(formViewControl);
        formViewControl.Dock = DockStyle.Fill;
        formViewControl.Hide();
        this.formview = formViewControl;
    }

    #endregion

    /// <summary>
    /// Created only when the project rules support states, and stays null otherwise, which is why
    /// tab_SelectedPageChanged and UnBind check for it.
    /// </summary>
    private StatesTab _statestab;

    #region Overrides

    /// <summary>
    /// Restores the default editing state: notes shown, rulers hidden, grid and guides hidden,
    /// snapping to the grid only, at a spacing of 8.
    /// </summary>
    public override void ResetState()
    {
        Workspace.ShowNotes = true;

        ShowRulers = false;

        Stage.SnapObjectsToGrid = true;
        Stage.SnapObjectsToObjects = false;
        Stage.ShowGrid = false;
        Stage.ShowGuides = false;
        Stage.GridSpacing = 8;
        Stage.LockGuides = false;
    }

    public override RibbonMenuItem GetCustomContextMenuItem()
    {
        return ReferencesContextMenuItemProvider.GetAllVariablesContextMenuItem();
    }

    /// <summary>
    /// Builds a tab control holding Timeline, then States when the rules allow it, then Notes, in
    /// that order. Each tab gets a ribbon command and a state key string. The presenter it returns
    /// wraps the exTimeline view, the project's TimelineService model and the tabs.
    /// </summary>
    protected override Zaldaren.Design.Timeline.Presenter.TimelinePresenter CreateTimelineInstance()
    {
        var model = ProjectFile.TimelineService;
        var view = new exTimeline(this) {TimelineService = model};

        // Toggling this clears the dimmed-layer caches so the stage repaints with the new dimming.
        view.ShowOnlyAtPlayheadChanged += new EventHandler(timeline_ShowOnlyAtPlayheadChanged);
        var onlyShowAtPlayheadCommand = Command.GetCommand<OnlyShowObjectsAtPlayheadCommand>();
        var tabs = new TimelineTabControl(onlyShowAtPlayheadCommand);
        tabs.AddTab(Properties.Resources.TabTimeline, view, Command.GetCommand<Zaldaren.Design.Commands.Ribbon.RibbonShowTimelineCommand>(), "TimelineTabState", onlyShowAtPlayheadCommand);
        // The tab control is attached to the panel before the States and Notes tabs are added.
        panelTimeline.TabControl = tabs;

        if (ProjectFile.ProjectRules.SupportsStates)
        {
            _statestab = CreateStatesTabInstance();
            tabs.AddTab(Properties.Resources.TabStates, _statestab, Command.GetCommand<Zaldaren.Design.Commands.Ribbon.RibbonShowStatesCommand>(), "StatesTabState");
        }

        // The notes box sits in a panel with 10-pixel padding, and the panel's Paint handler draws
        // the themed notes background and a left border.
        var rtbPanel = new Panel
        {
            Padding = new Padding(10)
        };
        rtbPanel.Controls.Add(richTextBoxSlideNote);
        rtbPanel.BackColor = MetroTheme.ColorTable.WindowColor;
        rtbPanel.Paint += (sender, args) =>
        {
            var control = (Panel)sender;
            PlayerBackgroundPainter.PaintNotesPanelBackground(args.Graphics, control.ClientRectangle, ProjectFile.ProjectRules.NotesPaneBackgroundColor);
            Zaldaren.Windows.Forms.Controls.FloatablePanelBorderRenderer.DrawLeftBorder(args.Graphics, control);
        };

        tabs.AddTab(Properties.Resources.TabNotes, rtbPanel, Command.GetCommand("RibbonShowNotes"), "NotesTabState");

        rtbPanel.Visible = true;
        richTextBoxSlideNote.Visible = true;

        panelTimeline.Text = tabs.CollapsedTitle;
        // Docking or floating a page changes the collapsed title. A collapsed panel is invalidated
        // so that the new title is painted.
        tabs.PageDockedOrFloated += (sender, args) =>
                                    {
                                        var tabControl = sender as TimelineTabControl;
                                        panelTimeline.Text = tabControl.CollapsedTitle;
                                        if (panelTimeline.Collapsed)
                                        {
                                            panelTimeline.Invalidate();
                                        }
                                    };

        tabs.SelectedPageChanged += tab_SelectedPageChanged;

        return new exTimelinePresenter(view, model, tabs);
    }


    /// <summary>
    /// Commits the States tab whenever the selection moves to a page other than the one hosting
    /// _statestab. This includes a move between two other tabs, and a SelectedIndex of -1, which
    /// counts as not States. It requires the tab to exist and still have a parent.
    /// </summary>
    private void tab_SelectedPageChanged(object sender, EventArgs e)
    {
        if (sender is not TimelineTabControl tabControl) return;
        var selected = tabControl.SelectedIndex;
        bool switchedToStates = selected >= 0 && tabControl.TabPages.Cast<Zaldaren.Windows.Forms.Controls.TabPage>().ElementAt(selected).Controls[0] == _statestab;

        var tab = _statestab;
        if (tab is not null && tab.Parent is not null && !switchedToStates)
        {
            StatesTab.Commit();
        }
    }

    private StatesTab CreateStatesTabInstance()
    {
        return new StatesTab
        {
            Command = Command.GetCommand<StatesTabCommand>()
        };
    }

    /// <summary>
    /// Notifies commands of the mode change. If a slide is shown, it clears dimmed-layer caches on
    /// the root slide and each sub-slide before dropping the background cache and invalidating, so
    /// no stale dimming is reused.
    /// </summary>
    private void timeline_ShowOnlyAtPlayheadChanged(object sender, EventArgs args)
    {
        Command.NotifyModeChanged();

        if (Stage.Slide is null) return;

        ClearDimmedLayersCache(Stage.Slide.RootSlide.Shapes.Layers);
        foreach (var slide in Stage.Slide.RootSlide.SubSlides)
        {
            ClearDimmedLayersCache(slide.Shapes.Layers);
        }

        Stage.ClearBackgroundCache();
        Stage.Invalidate();
    }

    /// <summary>
    /// A docked Notes tab is selected and the timeline is expanded; when the tab is not docked, its
    /// floating window is activated instead.
    /// </summary>
    public override void SelectNotesTab()
    {
        if (Timeline.TabControl.SelectDockedTab(Properties.Resources.TabNotes))
        {
            TimelineMinimized = false;
        }
        else
        {
            Timeline.TabControl.ActivateFloatingTab(Properties.Resources.TabNotes);
        }
    }

    /// <summary>
    /// Re-evaluates the ribbon toggles for showing States and Notes after the timeline's visibility
    /// changes.
    /// </summary>
    protected override void timeline_VisibleChanged(object sender, EventArgs e)
    {
        base.timeline_VisibleChanged(sender, e);
        Command.GetCommand("RibbonShowStates").Update(null);
        Command.GetCommand("RibbonShowNotes").Update(null);
    }

    public override void RedockAllWindows()
    {
        base.RedockAllWindows();
        Timeline.TabControl.RedockAllWindows();
    }

    /// <summary>
    /// Casts the base timeline, so an InvalidCastException would follow if CreateTimelineInstance
    /// returned another presenter type.
    /// </summary>
    public exTimelinePresenter Timeline => (exTimelinePresenter)base.Timeline;

    protected override Stage CreateStageInstance()
    {
        return new exStage();
    }

    protected override Zaldaren.Design.UI.SlideMasterStrip CreateMasterStripInstance()
    {
        return new exSlideMasterStrip(this);
    }

    #endregion

    #region Methods


    /// <summary>
    /// Commits pending edits first, then reacts to the change of view number. Entering 11 or 12
    /// from any view but 3 cancels the preview. Any view change closes the formatting dialogs and
    /// cancels the preview when the target is not 11 or 12, and focuses the stage and reapplies its
    /// selection when it is. Example: going from 12 to 11 cancels the preview and focuses the
    /// stage; going from 3 to 11 only focuses.
    /// </summary>
    public void ConfigureSlideView(int mainFormView)
    {
        Commit(updateCurrentSlide: true, noMasterThumbsUpdate: true);
        bool designerView = mainFormView == 11 ||
                            mainFormView == 12;
        if (designerView && lastview != 3)
        {
            CancelPreview();
        }

        if (mainFormView != lastview)
        {
	        if (!designerView)
	        {
		        Zaldaren.Design.Toolbox.FormatShape.Close();
		        Zaldaren.Design.Toolbox.FormatBackground.Close();
		        Zaldaren.Design.UI.SizeAndPosition.Close();
		        Zaldaren.Design.UI.Timing.CloseDialog();
		        CancelPreview();
	        }
	        else
	        {
		        Stage.Focus();
		        Stage.PerformSelectionChange();
            }
        }

        // Read before lastview is overwritten, so case 3 can tell whether the previous view was
        // 14.
        var mobileTabWasSelected = lastview == 14;
        lastview = mainFormView;

        switch (mainFormView)
        {
            // View 1 clears the slide and empties the States tab.
            case 1:
                Slide = null;
                UnBind();
                break;
            case 22:
                // The mode switch and the form data load run inside one activity scope.
                using (Zaldaren.Instances.EventSources.QuestionControl.Activities.Show())
                {
                    SlideViewMode = SlideViewMode.Form;
                    FormView.LoadData();
                }
                break;
            case 11:
                SlideViewMode = SlideViewMode.Slide;
                // Only view 11 rebinds the slide to the current shape container; view 12 keeps the
                // slide and shows the master strip below.
                Slide = ProjectProvider.CurrentShapeContainer;
                break;
            case 12:
                SlideViewMode = SlideViewMode.Slide;
                break;
            case 14:
                SlideViewMode = SlideViewMode.ThreeSixtyDegreeMediaEditor;
                break;
            case 3:
                // View 3 switches to the media preview only when coming from 14; otherwise the
                // mode is left unchanged.
                if (mobileTabWasSelected)
                {
                    SlideViewMode = SlideViewMode.ThreeSixtyDegreeMediaPreview;
                }
                break;
        }

        // The master strip is shown only for view 12, with the current slide base, and hidden for
        // every other view.
        if (mainFormView == 12)
        {
            ShowStrip(ProjectProvider.CurrentSlideBase);
        }
        else
        {
            HideStrip();
        }
    }

    /// <summary>
    /// A master whose role is exactly "Content" gives Content mode, and any other role gives
    /// Feedback. The casts throw if the master lacks IHasRole or the layout is not an ISlide.
    /// </summary>
    public override void ShowMasterOrLayout(IBaseLayout masterOrLayout)
    {
        Mode = ((IHasRole)masterOrLayout.MasterSlide).Role == "Content" ? SlideMasterStripMode.Content : SlideMasterStripMode.Feedback;
        BaseCommand.View = 12;
        ProjectProvider.CurrentSlide = (ISlide)masterOrLayout;
        Strip.SelectCurrentSlide();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public SlideMasterStripMode Mode
    {
        get => (Strip as exSlideMasterStrip).Mode;
        // Only Feedback copies the current slide's colors, fonts and text styles into the
        // formatter overrides, and these are null when there is no slide. Content leaves the
        // overrides untouched.
        set
        {
            if (value == SlideMasterStripMode.Feedback)
            {
	            FormatterContext.ThemeColorsOverride = Slide?.Colors;
                FormatterContext.ThemeFontsOverride = Slide?.Fonts;
                FormatterContext.TextStylesOverride = Slide?.TextStyles;
            }

            (Strip as exSlideMasterStrip).Mode = value;
        }
    }

    /// <summary>
    /// While the slide list is visible and the view is 11, the list supplies the formatter context;
    /// otherwise the base does.
    /// </summary>
    protected override void UpdateFormatterContext()
    {
	    if (SceneView is not null && SceneView.Visible &&
	        BaseCommand.View == 11)
	    {
		    SceneView.UpdateFormatterContext();
	    }
	    else
	    {
		    base.UpdateFormatterContext();
	    }
    }

    public ISlideListControl SceneView => ProgramState.MainForm.SlidesListSidePanel?.SlideListControl;

    /// <summary>
    /// Calls from another thread are re-run on the UI thread through a blocking Invoke. Null clears
    /// the slide without a batch, and assigning the current slide does nothing. Otherwise one batch
    /// operation wraps the mode choice, left panel update, base assignment, editing context update,
    /// playhead flag sync, stage refresh and form reload.
    /// </summary>
    public override IShapeContainer Slide
    {
        get => base.Slide;
        set
        {
            if (InvokeRequired)
            {
                Invoke(new Action(() => Slide = value));
                return;
            }

            if (value is null)
            {
                base.Slide = null;
                return;
            }

            if (Slide != value)
            {
                using (var batch = new BatchOperation("Changing Slide", value.Project, true, "Slide"))
                {
                    // The view mode and left panel are decided from the incoming container before
                    // base.Slide changes.
                    EnsureProperViewWhenChangingSlide(value);
                    UpdateLeftPanelVisibility(value);

                    base.Slide = value;

                    if (value is not null)
                    {
                        MainFormBase.Current.UpdateEditingContext(false);

                        if (Timeline is not null)
                        {
                            if (Timeline.View is exTimeline timeline)
                            {
                                // Makes the timeline's playhead-only filter follow the newly bound
                                // slide's own setting.
                                timeline.SetShowOnlyAtPlayhead(Slide.OnlyShowObjectsAtPlayhead);
                            }
                        }
                    }

                    Stage.Refresh();

                    if (FormView is not null)
                    {
                        FormView.LoadData();
                    }
                }
            }
        }
    }

    /// <summary>
    /// The rule result is applied first because in WinForms a child reports Visible as false while
    /// its parent is hidden. A hidden panel therefore stays hidden, and a shown panel stays visible
    /// only if some child is visible. Example: the rule allows the panel but every child is hidden,
    /// so the panel and splitter hide and the title becomes empty.
    /// </summary>
    protected override void UpdateLeftPanelVisibility(IShapeContainer shapeContainer)
    {
	    var visible = ApplicationRules.ShouldDisplayLeftPanel(shapeContainer);

        panelLeft.Visible = visible;

        var visibleControl = panelLeft.Controls.Cast<Control>().FirstOrDefault(c => c.Visible);
        visible = visibleControl is not null;
        panelLeft.Text = visibleControl?.Text ?? String.Empty;
        panelLeft.Visible = visible;
        splitterLeft.Visible = visible;
    }


    private void EnsureProperViewWhenChangingSlide(IShapeContainer shapeContainer)
    {
	    // The rule picks Form mode for the container; every other container gets Slide mode.
	    if (ApplicationRules.ShowInFormViewWhenChangingSlide(shapeContainer))
	    {
		    SlideViewMode = SlideViewMode.Form;
	    }
        else
        {
	        SlideViewMode = SlideViewMode.Slide;
        }
    }



    public void Refresh(bool hideSidePanels)
    {
        Refresh();
    }


    /// <summary>
    /// A call from a non-UI thread returns without refreshing anything. The stage is refreshed only
    /// when it needs no invoke, and the timeline only when it exists.
    /// </summary>
    public override void Refresh()
    {
        if (InvokeRequired)
        {
            return;
        }

        base.Refresh();

        if (Stage is not null && !Stage.InvokeRequired)
        {
            Stage.Refresh();
        }

        Timeline?.Refresh();

    }

    /// <summary>
    /// Disposes the form view control and clears the reference, then the throttle subscription,
    /// before the base control tears down.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (this.components is not null))
        {
            this.components.Dispose();
        }

        if (disposing)
        {
            if (FormViewControl is not null)
            {
                FormViewControl.Dispose();
                this.formview = null;
            }

            updateSlideTimeSubscription?.Dispose();
        }

        base.Dispose(disposing);
    }

    #endregion

    #region Variables

    private IFormViewControl formview;

    internal IFormViewControl FormView => formview;

    /// <summary>
    /// Null when the form view is not a Control, and every show, hide and dispose step in this
    /// class checks for that.
    /// </summary>
    private Control FormViewControl => formview as Control;

    #endregion

    #region ThreeSixtyDegreeMedia Editor Overrides

    /// <summary>
    /// Builds the editor from the formatter context's 360 image, the key bindings, the stage, the
    /// panel size, a paste handler named "Trigger" from the Autofac container and a lookup that
    /// finds the copy handler in the active control each time it is asked.
    /// TeardownThreeSixtyDegreeMediaUi unsubscribes the same three events.
    /// </summary>
    private void CreateThreeSixtyDegreeMediaEditor()
    {
        var image = FormatterContext.ThreeSixtyDegreeImage;
        ThreeSixtyDegreeMediaEditor = new ThreeSixtyDegreeMediaEditor(
            image,
            CreateThreeSixtyDegreeMediaEditorKeyBindings(),
            Stage,
            PanelSlide.Size,
            ProjectProvider.Instance,
            ContainerFactoryBase.Container.ResolveNamed<IPasteHandler>("Trigger"),
            () => MainFormBase.Current.ActiveControl as ICopyHandler);

        ThreeSixtyDegreeMediaEditor.ModeChanged += OnThreeSixtyDegreeMediaEditorModeChanged;
        ThreeSixtyDegreeMediaEditor.SelectedMarkerChanged += OnThreeSixtyDegreeMediaEditorSelectedMarkerChanged;
        ThreeSixtyDegreeMediaEditor.EditorClicked += OnThreeSixtyDegreeMediaEditorClicked;
    }

    /// <summary>
    /// Several keys are paired with two commands each. For example, both Delete and Back map to the
    /// two marker delete commands. Bare Keys entries rely on a conversion to BrowserKeyBinding.
    /// </summary>
    private List<(BrowserKeyBinding, BaseCommand)> CreateThreeSixtyDegreeMediaEditorKeyBindings()
    {
        return
        [
            (Keys.Escape, Command.GetCommand<ThreeSixtyDegreeMediaResetEditorModeCommand>()),
            (Keys.Escape, Command.GetCommand<ThreeSixtyDegreeMediaHidePreviewCommand>()),
            (Keys.Delete, Command.GetCommand<ThreeSixtyDegreeMediaDeleteMarkerCommand>()),
            (Keys.Delete, Command.GetCommand<ThreeSixtyDegreeMediaMarkerDeleteCommand>()),
            (Keys.Back, Command.GetCommand<ThreeSixtyDegreeMediaDeleteMarkerCommand>()),
            (Keys.Back, Command.GetCommand<ThreeSixtyDegreeMediaMarkerDeleteCommand>()),
            (Keys.Return, Command.GetCommand<ThreeSixtyDegreeMediaSaveInitialViewCommand>()),
            (Keys.Return, Command.GetCommand<ThreeSixtyDegreeMediaSaveCropCommand>()),
            (new BrowserKeyBinding(Keys.X, BrowserModifierKeys.Control), Command.GetCommand<CutCommand>()),
            (new BrowserKeyBinding(Keys.C, BrowserModifierKeys.Control), Command.GetCommand<CopyCommand>()),
            (new BrowserKeyBinding(Keys.D, BrowserModifierKeys.Control), Command.GetCommand<DuplicateCommand>()),
            (new BrowserKeyBinding(Keys.V, BrowserModifierKeys.Control), Command.GetCommand<PasteCommand>()),
            (new BrowserKeyBinding(Keys.B, BrowserModifierKeys.Control), Command.GetCommand<RibbonThreeSixtyDegreeMediaFontBoldCommand>()),
            (new BrowserKeyBinding(Keys.I, BrowserModifierKeys.Control), Command.GetCommand<RibbonThreeSixtyDegreeMediaFontItalicCommand>()),
            (new BrowserKeyBinding(Keys.U, BrowserModifierKeys.Control), Command.GetCommand<RibbonThreeSixtyDegreeMediaFontUnderlineCommand>()),
            (new BrowserKeyBinding(Keys.W, BrowserModifierKeys.Control), Command.GetCommand<ElbeLia.Commands.CloseTabCommand>()),
            (new BrowserKeyBinding(Keys.S, BrowserModifierKeys.Control | BrowserModifierKeys.Alt), Command.GetCommand<SaveAndCloseThreeSixtyDegreeMediaCommand>()),
            (new BrowserKeyBinding(Keys.F12, BrowserModifierKeys.Shift), Command.GetCommand<RibbonPreviewThreeSixtyDegreeMediaInteractionCommand>()),
            (new BrowserKeyBinding(Keys.F12, BrowserModifierKeys.Control), Command.GetCommand<PreviewThreeSixtyDegreeMediaSlideCommand>())
        ];
    }

    /// <summary>
    /// The editor can raise this off the UI thread, so the notification is marshalled with Invoke.
    /// </summary>
    private void OnThreeSixtyDegreeMediaEditorModeChanged(object sender, ThreeSixtyDegreeMediaEditorMode newMode)
    {
        try
        {
            if (InvokeRequired)
            {
                Invoke(() => Command.NotifyModeChanged());
            }
            else
            {
                Command.NotifyModeChanged();
            }
        }
        catch (ObjectDisposedException)
        {
            // Ignore, we disposed the editor before receiving an event it would have notified us about anyway.
        }
    }

    /// <summary>
    /// A click inside the editor cancels any live preview and closes ribbon popups, always on the
    /// UI thread.
    /// </summary>
    private void OnThreeSixtyDegreeMediaEditorClicked(object sender, EventArgs args)
    {
        void DispatchAction()
        {
            if (LivePreview.LivePreviewing)
            {
                LivePreview.CancelLivePreview();
            }
            MainFormBase.Current.Ribbon.HideAllPopups();
        }

        if (InvokeRequired)
        {
            Invoke(DispatchAction);
            return;
        }

        DispatchAction();
    }

    /// <summary>
    /// Refreshes the command state and marker-related ribbon items, and jumps to the marker options
    /// tab only when a marker is selected. Unless the selection came from the keyboard, it also
    /// dispatches a SelectionChanged for the editor's backing slide with the marker's layer, which
    /// is null after deselection, as a MouseDown selection. The sender must be a
    /// ThreeSixtyDegreeMediaEditor.
    /// </summary>
    private void OnThreeSixtyDegreeMediaEditorSelectedMarkerChanged(object sender, MarkerSelectedEventArgs args)
    {
        void DispatchAction()
        {
            Command.NotifyShapeSelectionChanged();

            if (args.Marker is not null)
            {
                MainFormBase.Current.Ribbon.SelectTab(Command.GetCommand<RibbonTabThreeSixtyDegreeMediaMarkerOptionsCommand>());
            }

            Command.GetCommand<RibbonThreeSixtyDegreeMediaChangeMarkerTypeCommand>().Update();
            Command.GetCommand<RibbonThreeSixtyDegreeMediaMarkerIconCommand>().Update();
            
            Command.GetCommand<RibbonThreeSixtyDegreeMediaMarkerAccentColorCommand>().Update();
            Command.GetCommand<RibbonThreeSixtyDegreeMediaMarkerMediaAccentColorCommand>().Update();
            
            Command.GetCommand<RibbonTabThreeSixtyDegreeMediaMarkerOptionsCommand>().Update();

            if (args.Reason != MarkerSelectionReason.Keyboard)
            {
	            var backingSlide = ((ThreeSixtyDegreeMediaEditor)sender).BackingSlide;
	            var marker = args.Marker;
	            var layer = marker?.Layer;
	            var layerEventArgs = new LayerSelectionEventArgs(layer, SelectionReason.MouseDown);
	            Zaldaren.ApplicationDispatcher.Messages.Dispatch(new Zaldaren.Design.SlideBase.Messages.SelectionChanged(backingSlide, layerEventArgs));
            }
        }

        if (InvokeRequired)
        {
            Invoke(DispatchAction);
            return;
        }

        DispatchAction();
    }

    /// <summary>
    /// Setting the current mode does nothing. A set that arrives while another transition is
    /// running is dropped rather than queued. Leaving Form commits the form before the field
    /// changes.
    /// </summary>
    public SlideViewMode SlideViewMode
    {
        get => slideviewmode;
        set
        {
            if (SlideViewMode != value)
            {
                if (settingViewMode) return;
                settingViewMode = true;

                if (FormView is not null && SlideViewMode == SlideViewMode.Form)
                {
                    FormView.Commit();
                }


                try
                {
                    // Captured before the field is overwritten, because afterwards the old mode is
                    // no longer visible.
                    bool leavingForm = SlideViewMode == SlideViewMode.Form;
                    slideviewmode = value;

                    // Form remembers whether the timeline was minimized, then minimizes it and
                    // covers the stage with the form. When Form is requested but no form control
                    // exists, the last branch below runs instead.
                    if (value == SlideViewMode.Form && FormViewControl is not null)
                    {
                        timelinewasminimized = TimelineMinimized;
                        Stage.Hide();
                        TimelineMinimized = true;
                        FormViewControl.BringToFront();
                        FormViewControl.Show();
                    }
                    else if (value == SlideViewMode.ThreeSixtyDegreeMediaEditor)
                    {
                        if (leavingForm && FormViewControl is not null)
                        {
                            FormViewControl.Hide();
                            Stage.Show();
                            Stage.BringToFront();
                            // The saved value is null when nothing was saved, so the timeline
                            // keeps its state. Example: expanded before Form, saved as false,
                            // minimized, then restored to expanded here and cleared.
                            if (timelinewasminimized is { } wasMinimized)
                            {
                                TimelineMinimized = wasMinimized;
                            }
                            timelinewasminimized = null;
                        }

                        // The editor UI is built only when a Setup operation is pending, and the
                        // flag is reset afterwards so it is built once.
                        if (threeSixtyDegreeMediaEditorUiPendingOperation == ThreeSixtyDegreeMediaEditorUiOperation.Setup)
                        {
                            SetupThreeSixtyDegreeMediaEditorUi();
                            threeSixtyDegreeMediaEditorUiPendingOperation = ThreeSixtyDegreeMediaEditorUiOperation.None;
                        }
                    }
                    else if (value != SlideViewMode.ThreeSixtyDegreeMediaPreview)
                    {
                        if (FormViewControl is not null)
                        {
                            formview?.Commit();
                            FormViewControl.Hide();
                            Stage.Show();
                            Stage.BringToFront();
                            if (timelinewasminimized is { } timelineMinimized)
                            {
                                TimelineMinimized = timelineMinimized;
                            }
                            timelinewasminimized = null;
                        }
                        
                        if (threeSixtyDegreeMediaEditorUiPendingOperation == ThreeSixtyDegreeMediaEditorUiOperation.Teardown)
                        {
                            TeardownThreeSixtyDegreeMediaUi();
                            threeSixtyDegreeMediaEditorUiPendingOperation = ThreeSixtyDegreeMediaEditorUiOperation.None;
                        }
                    }
                }
                finally
                {
                    settingViewMode = false;
                }

            }
        }
    }

    /// <summary>
    /// Does nothing if an editor already exists. It saves ruler, timeline, splitter and left panel
    /// visibility and hides the rulers and timeline, then swaps the stage for a new editor and
    /// keeps it sized on each panel layout. Teardown relies on the saved flags.
    /// </summary>
    private void SetupThreeSixtyDegreeMediaEditorUi()
    {
        if (ThreeSixtyDegreeMediaEditor is not null)
        {
            return;
        }

        MainFormBase.Current.Ribbon.ApplicationMenuEnabled = false;

        topRulerWasVisible = panelRulerTop.Visible;
        leftRulerWasVisible = panelRulerLeft.Visible;
        
        panelRulerLeft.Hide();
        panelRulerTop.Hide();

        panelTimelineWasVisible = panelTimeline.Visible;
        panelTimeline.Hide();

        splitterLeftWasVisible = splitterLeft.Visible;
        panelLeftWasVisible = panelLeft.Visible;
        
        PanelSlide.Controls.Remove(Stage);

        CreateThreeSixtyDegreeMediaEditor();
        PanelSlide.Controls.Add(ThreeSixtyDegreeMediaEditor);
        PanelSlide.Layout += ResizeThreeSixtyDegreeMediaUi;
        
        OnThreeSixtyDegreeMediaEditorChanged?.Invoke(this, ThreeSixtyDegreeMediaEditor);
    }

    /// <summary>
    /// Reverses the setup in order: it restores the saved visibility, swaps the stage back,
    /// unsubscribes, disposes the editor, clears the reference and announces null.
    /// </summary>
    private void TeardownThreeSixtyDegreeMediaUi()
    {
        if (ThreeSixtyDegreeMediaEditor is null)
        {
            return;
        }

        MainFormBase.Current.Ribbon.ApplicationMenuEnabled = true;

        PanelSlide.Layout -= ResizeThreeSixtyDegreeMediaUi;
        
        panelRulerTop.Visible = topRulerWasVisible;
        panelRulerLeft.Visible = leftRulerWasVisible;
        splitterLeft.Visible = splitterLeftWasVisible;
        panelLeft.Visible = panelLeftWasVisible;
        panelTimeline.Visible = panelTimelineWasVisible;

        PanelSlide.Controls.Remove(ThreeSixtyDegreeMediaEditor);
        PanelSlide.Controls.Add(Stage);

        ThreeSixtyDegreeMediaEditor.ModeChanged -= OnThreeSixtyDegreeMediaEditorModeChanged;
        ThreeSixtyDegreeMediaEditor.SelectedMarkerChanged -= OnThreeSixtyDegreeMediaEditorSelectedMarkerChanged;
        ThreeSixtyDegreeMediaEditor.EditorClicked -= OnThreeSixtyDegreeMediaEditorClicked;
        
        ThreeSixtyDegreeMediaEditor.Dispose();
        ThreeSixtyDegreeMediaEditor = null;
        OnThreeSixtyDegreeMediaEditorChanged?.Invoke(this, null);
    }

    private void ResizeThreeSixtyDegreeMediaUi(object sender, EventArgs args)
    {
        // Passes the panel's current size on every layout pass so the editor fills PanelSlide.
        ThreeSixtyDegreeMediaEditor?.OnResize(PanelSlide.Size);
    }
#endregion

    /// <summary>
    /// Starting at None means the first assignment of any other mode always runs the transition.
    /// </summary>
    private SlideViewMode slideviewmode = SlideViewMode.None;
    /// <summary>
    /// Holds the timeline's minimized state from before Form mode, and null when nothing is saved.
    /// </summary>
    private bool? timelinewasminimized;
    /// <summary>
    /// Re-entrancy guard for the SlideViewMode setter, always reset in its finally block.
    /// </summary>
    private bool settingViewMode = false;
    /// <summary>
    /// Written only by SetupThreeSixtyDegreeMediaEditorUi and read only by
    /// TeardownThreeSixtyDegreeMediaUi.
    /// </summary>
    private bool topRulerWasVisible;
    private bool leftRulerWasVisible;
    private bool splitterLeftWasVisible;
    private bool panelLeftWasVisible;
    private bool panelTimelineWasVisible;

    private void InitializeComponent()
    {
        this.SuspendLayout();
        // 
        // exSlideView
        // 
        this.Name = "exSlideView";
        this.ResumeLayout(false);

    }

    public void Bind()
    {
    }

    /// <summary>
    /// Empties the States tab when one was created, and is used when view 1 unbinds the slide.
    /// </summary>
    public void UnBind()
    {
        if (_statestab is not null)
        {
            _statestab.Clear();
        }
    }

    private void Timeline_ScrubbingStart(object sender, ScrubbingEventArgs e)
    {
        UpdateSlideTime(e.Time);
    }

    private void Timeline_Scrubbing(object sender, ScrubbingEventArgs e)
    {
        UpdateSlideTime(e.Time);
    }

    private void Timeline_ScrubbingEnd(object sender, ScrubbingEventArgs e)
    {
        UpdateSlideTime(e.Time);
    }

    private void Timeline_TimeChanged(object sender, ScrubbingEventArgs e)
    {
        UpdateSlideTime(e.Time);
    }

    /// <summary>
    /// Selecting an animation on the timeline switches the ribbon to the Animations tab.
    /// </summary>
    private void Timeline_AnimationSelected(object sender, EventArgs e)
    {
        MainFormBase.Current.Ribbon.SelectTab(Command.GetCommand<Zaldaren.Design.Commands.Ribbon.RibbonTabAnimationsCommand>());
    }

    /// <summary>
    /// Tells the current story about the new timeline time, if a file and story are loaded, then
    /// requests a throttled redraw, so a rapid series of calls collapses into one stage repaint.
    /// </summary>
    private void UpdateSlideTime(int seconds)
    {
        if (StoryFile.CurrentFile is not null && StoryFile.CurrentFile.Story is not null)
        {
            StoryFile.CurrentFile.Story.NotifyTimelineTimeChanged(seconds);
        }
        updateSlideTimeSubject.OnNext(Unit.Default);
        Thread.Sleep(1);
    }

    /// <summary>
    /// Slide commands come from the side panel's slide list, which is null when that side panel is
    /// absent.
    /// </summary>
    ISlideCommands ISlideCommandsProvider.SlideCommands => SceneView;

    /// <summary>
    /// Casts to ShapeLayers, so any other Layers implementation would throw InvalidCastException.
    /// </summary>
    internal static void ClearDimmedLayersCache(Layers layers)
    {
        ((ShapeLayers)layers).ClearDimmedLayersCache();
    }
}
