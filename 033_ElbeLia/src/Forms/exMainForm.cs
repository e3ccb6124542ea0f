/*
 * The program's main window: it builds the project panel with its tab strip, bottom panel and
 * splitter, adds the injected preview on top of them, and reports or switches the active view. The
 * View getter works out the current view from which area is showing, checking each in a fixed
 * order. The setter configures the master layout, preview, start page and slide view for the new
 * view, then selects the matching tab page and ribbon state, all while painting is suspended. The
 * bottom panel's height is kept in Workspace as a ratio of the form height; a negative ratio marks
 * a panel that is collapsed or too short. The splitter and the resize handler keep that height
 * between the panel's minimum and three quarters of the form height. A tray icon is created on
 * first use.
 */
namespace ElbeLia.Forms
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using ICSharpCode.AvalonEdit;
    using Zaldaren;
    using Zaldaren.Capture.Recording;
    using Zaldaren.Design;
    using Zaldaren.Design.AccessibilityChecker;
    using Zaldaren.Design.Commands;
    using Zaldaren.Design.Controls;
    using Zaldaren.Design.ThreeSixtyDegreeMedia.View;
    using Zaldaren.Design.UI;
    using Zaldaren.Design.UI.Ribbon;
    using Zaldaren.Design.UI.SlideLayers;
    using Zaldaren.Licensing;
    using Zaldaren.Model;
    using Zaldaren.Model.Licensing;
    using ElbeLia.Ai.SidePanel;
    using ElbeLia.Capture.Settings;
    using ElbeLia.CloudManager;
    using ElbeLia.Commands;
    using ElbeLia.Controls;
    using ElbeLia.Forms.SidePanels;
    using ElbeLia.ReviewComments;
    using ElbeLia.TeamSlides;
    using ElbeLia.Triggers.Internal.View;
    using Zaldaren.ThreeSixty.Model;
    using Zaldaren.ThreeSixty.Remoting.Model;
    using Zaldaren.Windows.Forms;
    using Zaldaren.Windows.Forms.Metro;
    using NotifyIcon = System.Windows.Forms.NotifyIcon;
    using TextEditor = ICSharpCode.AvalonEdit.TextEditor;

    public sealed partial class exMainForm : MainForm, IRecordingMainForm, ISynchronizeInvoke, ILoadable, ILoadableProvider, ISubscriptionApplication
    {
        const string ContextPicture        = "Picture";
        const string    ContextDecision    = "Decision";
        const string    ContextSound       = "Sound";
        const string    ContextDrawing     = "Drawing";
        const string    ContextMovie       = "Movie";
        const string    ContextWidget      = "Widget";
        const string    ContextButton      = "Button";
        const string    ContextWebObject   = "WebObject";
        const string    ContextCharacter   = "Character";
        const string    ContextRadioButton = "RadioButton";
        const string    ContextCheckBox    = "CheckBox";
        const string    ContextQuestion    = "Question";
        const string    ContextResult      = "Result";
        const string    ContextSvg         = "Svg";

        private ContextMenuStrip contextMenuTabs;
        private CollapsibleControl _sidepanel;
        private CollapsibleControl sidePanelComments;
        private AiCollapsibleControl sidePanelAi;
        private AiSidePanelHost sidePanelAiHost;
        private CollapsibleControl.SidePanelHost _threeSixtyDegreeMediaMarkerListSidePanel;
        private ThreeSixtyDegreeMediaMarkerList _threeSixtyDegreeMediaMarkerList;
        private int _storyBoardSidePanelSize;
        private ClosablePinnableBottomTabPanel closablePinnableBottomPanel;
        private IAccessibilityIssueListView accessibilityIssueList;
        private Splitter closablePinnableBottomPanelSplitter;
        private readonly IPreviewView previewView;
        private readonly ITemplateFileOpener templateFileOpener;
        private readonly StorylineSlideLayersPanelPresenter.Factory slideLayersPanelPresenterFactory;
        private bool showtabs;
        /// <summary>
        /// When no earlier check in the View getter matches, a true value makes View report
        /// MasterLayout; IsMasterSlideViewOpen returns this same flag.
        /// </summary>
        private bool masterlayout = false;
        private ISlide saveslide;
        private bool isHidden;

        private IContainer components = null;

        private Zaldaren.Model.Licensing.ILicensee licensee;

        private NotifyIcon notifyIcon;

        private bool performingViewChange;
        private bool updatingEvents;

        private readonly RibbonEditingContextRules editingContextRules;
        private readonly KeyboardShortcutSettings keyboardSettings;
        private RightPanelTabControl rightPanelTabControl;
        private bool? timelineMinimizedOnBottomPanelOpen;
        /// <summary>
        /// Height the bottom panel's content asks for; UpdateBottomPanelMinimumSize caps it at the
        /// panel's maximum height before using it as the minimum size.
        /// </summary>
        private int bottomPanelContentMinimumHeight;
        private CloudProjectFileCache cloudProjectFileCache;
        private CloudSaveTransition cloudSaveTransition;
        private CloudProjectSync cloudProjectSync;
        private ICloudProjectAvailability cloudProjectAvailability;



        /// <summary>
        /// Reads RootSlide through CurrentSlide with no null check, so it needs a current slide to
        /// exist.
        /// </summary>
        private static Zaldaren.Design.ISlideBase RootSlide
        {
            get { return Zaldaren.Design.ProjectProvider.CurrentSlide.RootSlide; }
        }

        #region IMainForm Members


        public event EventHandler QuestionBanksVisibleChanged;
        private IDesktopServiceConfiguration desktopServiceConfiguration;

        /// <summary>
        /// The first read creates the licensee and stores it through the assignment inside the
        /// getter, so every later read returns that same object.
        /// </summary>
        public override ILicensee Licensee
        {
            get { return licensee = licensee ?? new Licensee(Zaldaren.Instances.ProductInformation); }
        }


        /// <summary>
        /// Gets the text editor that has the focus.
        /// </summary>
        public TextEditor FocusedTextEditor { get; private set; }

        // The program's settings and UI commands, as 031's and 042's classes reach them.
        private static IEnvironmentSettings EnvironmentSettings => Zaldaren.Windows.Forms.Instances.EnvironmentSettings;

        private static Zaldaren.Windows.Forms.Configuration.IFileEnvironmentSettings FileEnvironmentSettings => Zaldaren.Windows.Forms.Instances.FileEnvironmentSettings;

        private static Zaldaren.Windows.Forms.Commands.IUICommands UICommands => Zaldaren.Windows.Forms.Instances.UICommands;

        /// <summary>The user interface's undo manager (the commands' one), beside the project file's.</summary>
        private static Zaldaren.Undo.IUndoManager UndoManager => Zaldaren.Windows.Forms.CommandBase.UndoManager;

        /// <summary>
        /// Gets whether the focused text editor has the keyboard focus or not.
        /// </summary>
        /// <value><c>true</c> if has focus; otherwise, <c>false</c>.</value>
        public bool TextEditorHasFocus
        {
            get
            {
                // The property is copied to a local so the null test and the focus test both use
                // the same editor.
                var editor = FocusedTextEditor;
                return editor != null && editor.IsKeyboardFocusWithin;
            }
        }


        protected override bool SupportsLivePreview
        {
            get { return true; }
        }

        protected override bool ListenToLivePreview
        {
            get { return base.ListenToLivePreview; }
            set
            {
                // Acts only on a real change, so each switch to true attaches the two handlers
                // once and each switch to false removes them once, and they are never attached
                // twice.
                if (ListenToLivePreview != value)
                {
                    base.ListenToLivePreview = value;
                    
                    // Branches on the base property as read back after the assignment, not on the
                    // value passed in.
                    if (ListenToLivePreview)
                    {
                        LivePreview.Preview      += LivePreview_Preview;
                        LivePreview.BeginPreview += LivePreview_BeginPreview;
                    }
                    else
                    {
                        LivePreview.Preview      -= LivePreview_Preview;
                        LivePreview.BeginPreview -= LivePreview_BeginPreview;
                    }
                }
            }
        }


        /// <summary>
        /// The program's main window, made by the container: the preview, the template opener, the
        /// slide layers panel's presenter, the ribbon's editing-context rules and the recording
        /// shortcuts come from it, and the accessibility checker's list goes in the bottom panel.
        /// </summary>
        public exMainForm(IPreviewView previewView, ITemplateFileOpener templateFileOpener,
            StorylineSlideLayersPanelPresenter.Factory slideLayersPanelPresenterFactory,
            RibbonEditingContextRules editingContextRules, KeyboardShortcutSettings keyboardSettings,
            IAccessibilityIssueListView accessibilityIssueListView)
        {
            this.previewView = previewView;
            this.templateFileOpener = templateFileOpener;
            this.slideLayersPanelPresenterFactory = slideLayersPanelPresenterFactory;
            this.editingContextRules = editingContextRules;
            this.keyboardSettings = keyboardSettings;

            // InitializeComponent creates closablePinnableBottomPanel and the components
            // container, so it has to run before SetupBottomPanel and before anything touches the
            // tray icon.
            InitializeComponent();
            SetupBottomPanel(accessibilityIssueListView);

            // The preview is added only when it is a Control. It fills the form, starts hidden and
            // is brought to the front, so showing it covers the project panel.
            if (previewView is Control previewControl)
            {
                previewControl.Dock = DockStyle.Fill;
                previewControl.Visible = false;
                Controls.Add(previewControl);
                previewControl.BringToFront();
            }

            // The main side panel and the comments panel come from the same factory method;
            // PopulateSidePanel runs only after all three side panels exist.
            _sidepanel = CreateSidePanelInstance();
            sidePanelComments = CreateSidePanelInstance();
            sidePanelAi = new AiCollapsibleControl();
            PopulateSidePanel();
        }

        static exMainForm()
        {
            // Runs once, before the first instance is made, and points the live preview context at
            // the shared LivePreview instance.
            LivePreviewContext.LivePreviewService = LivePreview.Instance;
        }

        protected override INonClientControl NonClient
        {
            // We only show the non-client area when not using startpage
            get
            {
                // The start page supplies the non-client area only while it is visible; otherwise
                // the base form's area is used.
                return StartPage != null && StartPage.Visible ? (INonClientControl)StartPage : base.NonClient;
            }
        }

        private CustomTabPage ProjectPage { get; set; }

        public override int View
        {
            // The checks run in order and the first match wins. For example, a visible preview
            // returns Preview even while the question banks tab is selected, and before loading
            // the main form returns StartPage whatever else is showing.
            get
            {
                if (PreviewView != null && PreviewView.Visible)
                {
                    return ViewType.Preview;
                }

                if (TabControl != null)
                {
                    if (TabControl.SelectedPage is QuestionBanksTabPage)
                    {
                        return ViewType.QuestionBanks;
                    }
                }

                if (Loaded == false)
                {
                    return IsMain ? ViewType.StartPage : ViewType.Form;
                }

                if (StartPage != null)
                {
                    if (StartPage.Visible)
                    {
                        return ViewType.StartPage;
                    }
                }

                if ((PreviewView != null) &&
                    (PreviewView.Visible))
                {
                    return ViewType.Preview;
                }

                // An open 360-degree media editor in the slide view takes precedence over the
                // master layout flag and over tab state.
                if (ExSlideView?.ThreeSixtyDegreeMediaEditor != null)
                {
                    return ViewType.ThreeSixtyDegreeMedia;
                }

                if (masterlayout)
                {
                    return ViewType.MasterLayout;
                }

                if (TabControl != null &&
                    TabControl.ShowingQuickTabs == true)
                {
                    return ViewType.Welcome;
                }

                // While the project page is selected, the result is Project if panelProject is
                // visible and Form if it is not.
                if (TabControl?.SelectedPage != null && ProjectPage != null && TabControl.SelectedPage == ProjectPage)
                {
                    return panelProject != null && panelProject.Visible ? ViewType.Project : ViewType.Form;
                }

                // A slide view in Form mode reports KnowledgeStackMetadata; any other state falls
                // through to CloseableTab.
                if (ExSlideView?.SlideViewMode == FormView.SlideViewMode.Form)
                {
                    return ViewType.KnowledgeStackMetadata;
                }

                return ViewType.CloseableTab;
            }
            set
            {
                if (Zaldaren.Configuration.IDE.DesignMode)
                {
                    return;
                }

                // When called from another thread, the setter re-posts itself to the UI thread
                // with BeginInvoke and returns at once, so the caller continues before the view
                // has changed.
                if (InvokeRequired)
                {
                    BeginInvoke(new Action(() => View = value));
                    return;
                }

                // The stage is captured once so the finally block resumes the same stage it
                // suspended, even if the view change swaps the slide view's stage.
                var stage = Stage;
                stage?.SuspendPainting();
                TabControl.SuspendPainting();
                Ribbon.SuspendPainting();

                try
                {
                    // Returns early when the form is already on the requested view, except for the
                    // main form before it has loaded, so its first switch always runs. The finally
                    // block still resumes painting and refreshes.
                    if (View == value &&
                        (IsMain == false || Loaded == true))
                    {
                        return;
                    }

                    // Remember the most recent view we were on
                    if (View == ViewType.CloseableTab ||
                        View == ViewType.Project ||
                        View == ViewType.ThreeSixtyDegreeMedia)
                    {
                        lastview = View;
                    }

                    // These configuration calls run for every value before the switch, including a
                    // value the switch later rejects.
                    ConfigureMasterLayout(value);
                    ConfigurePreview(value);
                    ConfigureStartPage(value);
                    ExSlideView?.ConfigureSlideView(value);

                    switch (value)
                    {
                        case ViewType.StartPage:

                            // The start page unbinds, saves the ribbon's current minimized state
                            // into RibbonMinimized and then minimizes the ribbon; the other views
                            // restore that saved state.
                            UnBind();
                            RibbonMinimized = Ribbon.Minimized;
                            Ribbon.Minimized = true;
                            break;

                        case ViewType.QuestionBanks:
                            break;

                        case ViewType.Project:
                        case ViewType.Form:

                            if (ProjectPage != null)
                            {
                                TabControl.SelectedPage = ProjectPage;
                            }

                            Ribbon.Minimized = RibbonMinimized;
                            break;

                        case ViewType.CloseableTab:
                        case ViewType.KnowledgeStackMetadata:
                            // With no current slide, the setter falls back to the project page
                            // instead of showing a slide page.
                            if (Zaldaren.Design.ProjectProvider.CurrentSlide == null)
                            {
                                if (ProjectPage != null)
                                {
                                    TabControl.SelectedPage = ProjectPage;
                                }
                            }
                            else
                            {
                                ShowSlidePage(Zaldaren.Design.ProjectProvider.CurrentSlide as ISlidePage);
                            }

                            Ribbon.Minimized = RibbonMinimized;
                            break;

                        case ViewType.Preview:
                        case ViewType.MasterLayout:
                        case ViewType.ThreeSixtyDegreeMedia:

                            Ribbon.Minimized = RibbonMinimized;
                            break;

                        default:
                            // An unknown value throws here, after the configure calls have already
                            // run; the finally block still resumes painting.
                            throw new ArgumentOutOfRangeException("View", value, String.Empty);
                    }

                    // Listeners are notified only after a switch that completes; the early return
                    // and the throw both skip this.
                    NotifyViewChanged();
                }
                finally
                {
                    Ribbon.ResumePainting();
                    TabControl.ResumePainting();
                    stage?.ResumePainting();
                    Refresh();
                }
            }
        }

        /// <summary>
        /// Null whenever ProjectView is not a StoryBoard.
        /// </summary>
        public ElbeLia.Storyboard.StoryBoard StoryBoard => ProjectView as ElbeLia.Storyboard.StoryBoard;


        public static new string DefaultTemplateFolder => StoryFile.DefaultTemplateFolder;

        #endregion

        #region Context Menu


        /// <summary>
        /// Gets or sets whether this form shows an icon in the system tray.
        /// </summary>
        public bool ShowInStatusTray
        {
            get
            {
                return NotifyIcon.Visible;
            }
            set
            {
                // The capture settings are created again on each set. The non-short-circuit &
                // evaluates both operands, and the icon shows only when the setting and the value
                // are both true; for example, setting true while the setting is false hides the
                // icon.
                var settings = new ElbeLia.Capture.Settings.CaptureSettings();
                if (settings.ShowSystemTrayDuringRecording & value)
                {
                    ShowNotifyIcon(true);
                }
                else
                {
                    ShowNotifyIcon(false);
                }
            }
        }
        NotifyIcon NotifyIcon
        {
            get
            {
                // Created on first access and added to the components container, so disposing the
                // container disposes the icon. The tooltip includes the product version and the
                // icon starts hidden.
                if (notifyIcon == null)
                {
                    notifyIcon = new NotifyIcon(this.components);
                    notifyIcon.Icon = this.Icon;
                    notifyIcon.Text = String.Format(ElbeLia.Properties.Resources.NotifyIconText, this.ProductVersion);
                    notifyIcon.Visible = false;
                    notifyIcon.DoubleClick += notifyIcon_DoubleClick;
                }

                return notifyIcon;
            }
        }
        #endregion

        public ISlideListSidePanel SlidesListSidePanel { get; private set; }
        public ISlideLayersView SlideLayersPanel { get; set; }

        public CommentsFloatableSidePanel CommentsSidePanel { get; private set; }

        public TriggersSidePanel TriggersSidePanelV2 { get; private set; }
        
        public bool IsTriggerSidePanelPresent => TriggersSidePanelV2 != null;

        public SlideSidePanel SlideSidePanel { get; set; }

        #region Private
        /// <summary>
        /// Shows the tab pages.
        /// </summary>
        public override CustomTabControl TabControl { get; set; }

        public override bool Loading
        {
            // Reads the static loading flag of ProjectFileBase, which belongs to the project file
            // type, not to this form instance.
            get { return ProjectFileBase<IProject>.Loading; }
        }


        public bool CommentsPanelHasFocus { get; set; }

        /// <summary>
        /// Gets the loadable.
        /// </summary>
        /// <value>The loadable.</value>
        public override global::Zaldaren.Model.ILoadable Loadable
        {
            get { return this; }
        }


        /// <summary>
        /// Gets the stage of the slide view.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Stage Stage => ExSlideView?.Stage;

        /// <summary>
        /// Gets the tab page which has the context menu open.
        /// </summary>
        public override Zaldaren.Windows.Forms.Controls.TabPage ContextTabPage => TabControl?.ContextTabPage;

        #region IDesktopService Members
        public override SignedOutMessageBoxButtons SignedOutButtons => 0;

        /// <summary>
        /// Returns whether the main form is ready to be interacted with
        /// by a remoted object
        /// </summary>
        /// <value></value>
        public override bool IsReady
        {
            // True as soon as the window handle exists, whether or not a project has loaded.
            get { return this.IsHandleCreated; }
        }
        #endregion

        public override SlideView SlideView => ExSlideView;

        public exSlideView ExSlideView { get; private set; }

        public ThreeSixtyDegreeMediaMarkerList ThreeSixtyDegreeMediaMarkerListSidePanel
        {
            get { return _threeSixtyDegreeMediaMarkerList; }
        }

        /// <summary>
        /// Gets the side panel at the right of the application.
        /// </summary>
        [Browsable(false)]
        public override CollapsibleControl SidePanel
        {
            get { return _sidepanel; }
        }

        /// <summary>
        /// Gets the preview view
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override IPreviewView PreviewView
        {
            get
            {
                return previewView;
            }
        }

        /// <summary>
        /// Gets or sets the project view.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override IZoomControl ProjectView { get; set; }

        internal bool IsMasterSlideViewOpen
        {
            get { return masterlayout; }
        }

        /// <summary>
        /// Returns if the current view is the Default View.
        /// </summary>
        private bool IsCloseableTabView
        {
            get { return View == ViewType.CloseableTab; }
        }
        #endregion

        #region Bottom Panel Properties

        public Zaldaren.Windows.Forms.Controls.CollapsiblePanel.CollapsibleBottomTabPanel ClosablePinnableBottomPanel => closablePinnableBottomPanel;
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        bool CloseSlideTabOnEmptyScene => false;

        #endregion

        private void SetupEnvironmentToggle()
        {
        }

        private void PositionEnvironmentToggle()
        {
        }
        private void SetupGlassOverlay()
        {
            // The overlay is shown anchored but is not kept in a field.
            var overlay = new GlassOverlay();
            overlay.ShowAnchored();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            // The bottom panel may not exist yet when a resize comes in, so nothing else in this
            // method runs until it does.
            if (closablePinnableBottomPanel == null)
            {
                return;
            }

            // The minimum is updated first because its cap depends on the new form height.
            UpdateBottomPanelMinimumSize();

            // Math.Abs restores the stored height even when the ratio has been made negative; for
            // example, a ratio of -0.25 on an 800-pixel form gives a 200-pixel panel.
            closablePinnableBottomPanel.PanelSize = (int)Math.Round(Math.Abs(Workspace.BottomClosablePinnablePanelHeightRatio) * Height);
        }

        private int GetBottomPanelMaximumHeight()
        {
            // Three quarters of the form height, rounded; a 660-pixel form gives 495.
            return (int)Math.Round(Height * .75);
        }

        private void UpdateBottomPanelMinimumSize()
        {
            // The minimum never exceeds the maximum: content asking for 600 on a 660-pixel form
            // gets a minimum of 495.
            closablePinnableBottomPanel.MinimumPanelSize = Math.Min(bottomPanelContentMinimumHeight, GetBottomPanelMaximumHeight());
        }

        /// <summary>
        /// Controls.Add places each control behind the earlier ones, and docking lays them out from
        /// the back. So the bottom panel docks first at the bottom, the splitter sits above it, and
        /// the tab control fills what is left. The tab context menu carries the close-tab and
        /// close-other-tabs commands.
        /// </summary>
        private void InitializeComponent()
        {
            this.closablePinnableBottomPanel = new ClosablePinnableBottomTabPanel();
            this.closablePinnableBottomPanelSplitter = new Splitter();
            this.TabControl = new CustomTabControl();
            this.contextMenuTabs = new CommandContextMenuStrip();
            this.contextMenuTabs.Items.AddRange(new ToolStripItem[]
            {
                new CommandContextMenuStripItem(Command.GetCommand<ElbeLia.Commands.CloseTabCommand>())
                {
                    Text = Zaldaren.Resources.Properties.Resources.CloseButtonText
                },
                new CommandContextMenuStripItem(Command.GetCommand<CloseOtherTabsCommand>())
                {
                    Text = Zaldaren.Design.Properties.Resources.CloseOtherTabs
                }
            });
            this.components = new System.ComponentModel.Container();
            this.panelProject.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelProject
            // 
            this.panelProject.Controls.Add(this.TabControl);
            this.panelProject.Controls.Add(this.closablePinnableBottomPanelSplitter);
            this.panelProject.Controls.Add(closablePinnableBottomPanel);

            this.panelProject.Name = "panelProject";
            this.panelProject.Size = new System.Drawing.Size(894, 601);
            // 
            // tabControl
            // 
            this.TabControl.Location = new System.Drawing.Point(0, 0);
            this.TabControl.Name = "tabControl";
            this.TabControl.Size = new System.Drawing.Size(894, 601);
            this.TabControl.AllowTabClosing = true;
            this.TabControl.BackColor = System.Drawing.Color.Transparent;
            this.TabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TabControl.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TabControl.QuickTabs = true;
            this.TabControl.ShowTabs = true;
            this.TabControl.TabContextMenuStrip = contextMenuTabs;
            this.TabControl.BorderStyle = Zaldaren.Windows.Forms.Controls.TabBorderStyle.Flat;
            this.TabControl.TabIndex = 39;
            this.TabControl.Resize += new System.EventHandler(this.tabControl_Resize);
            this.TabControl.SelectedPageChanged += new System.EventHandler(this.tabControl_SelectedPageChanged);
            this.TabControl.SelectedSlideChanged += new Zaldaren.Design.Controls.SlidePageEventHandler(this.tabControl_SelectedSlideChanged);
            this.TabControl.SelectedPageChanging += new System.EventHandler(this.tabControl_SelectedPageChanging);
            // 
            // closablePinnableBottomPanelSplitter
            // 
            this.closablePinnableBottomPanelSplitter.BackColor = System.Drawing.Color.White;
            this.closablePinnableBottomPanelSplitter.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.closablePinnableBottomPanelSplitter.Location = new System.Drawing.Point(0, 518);
            this.closablePinnableBottomPanelSplitter.Name = "closablePinnableBottomPanelSplitter";
            this.closablePinnableBottomPanelSplitter.Size = new System.Drawing.Size(533, 6);
            this.closablePinnableBottomPanelSplitter.SplitterMoving += closablePinnableBottomPanelSplitter_SplitterMoving;
            this.closablePinnableBottomPanelSplitter.SplitterMoved += closablePinnableBottomPanelSplitter_SplitterMoved;
            this.closablePinnableBottomPanelSplitter.Paint += closablePinnableBottomPanelSplitter_Paint;
            // 
            // closablePinnableBottomPanel
            // 
            this.closablePinnableBottomPanel.BackColor = SystemColors.Control;
            this.closablePinnableBottomPanel.Collapsed = false;
            this.closablePinnableBottomPanel.Dock = DockStyle.Bottom;
            this.closablePinnableBottomPanel.Location = new Point(0, 524);
            this.closablePinnableBottomPanel.MinimumPanelSize = 98;
            this.closablePinnableBottomPanel.Name = "closablePinnableBottomPanel";
            this.closablePinnableBottomPanel.PanelSize = 100;
            this.closablePinnableBottomPanel.Size = new Size(533, 100);
            this.closablePinnableBottomPanel.Resize += closablePinnableBottomPanel_Resize;
            this.closablePinnableBottomPanel.CollapsedChanged += closablePinnableBottomPanel_CollapsedChanged;

            // 
            // exMainForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(900, 660);
            this.Name = "exMainForm";
            this.panelProject.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Keeps the dragged split between the panel's minimum and maximum heights, measured up
        /// from the panel's bottom edge. With a bottom edge at 600, a minimum of 98 and a maximum
        /// of 495, a SplitY of 550 becomes 502 and a SplitY of 50 becomes 105.
        /// </summary>
        private void closablePinnableBottomPanelSplitter_SplitterMoving(object sender, SplitterEventArgs e)
        {
            // A missing panel counts as 0 for both values, so only the maximum-height clamp still
            // has any effect.
            var bottomPanelBottom = closablePinnableBottomPanel?.Bottom ?? 0;
            var bottomPanelMinimumHeight = closablePinnableBottomPanel?.MinimumPanelSize ?? 0;
            var maximumHeight = GetBottomPanelMaximumHeight();

            var splitY = e.SplitY;
            
            if (e.SplitY > bottomPanelBottom - bottomPanelMinimumHeight)
            {
                splitY = bottomPanelBottom - bottomPanelMinimumHeight;
            }

            else if (e.SplitY < bottomPanelBottom - maximumHeight)
            {
                splitY = bottomPanelBottom - maximumHeight;
            }

            e.SplitY = splitY;
        }

        private void closablePinnableBottomPanelSplitter_SplitterMoved(object sender, SplitterEventArgs e)
        {
            // The ratio is stored only while the panel is expanded, so a move while it is
            // collapsed keeps the last expanded ratio; a 200-pixel panel on an 800-pixel form
            // stores 0.25.
            if (closablePinnableBottomPanel.Collapsed == false)
            {
                // This keeps the BottomPanel's expanded height ratio in sync with the SplitDistance
                Workspace.BottomClosablePinnablePanelHeightRatio = (float)(closablePinnableBottomPanel.Height / (float)Height);
            }
        }

        private void closablePinnableBottomPanel_Resize(object sender, EventArgs e)
        {
            closablePinnableBottomPanelSplitter.Invalidate();
        }

        private void closablePinnableBottomPanel_CollapsedChanged(object sender, EventArgs eventArgs)
        {
            // The height is saved before the early return, so it is recorded even when the
            // splitter has no handle yet.
            SaveBottomPanelHeight();
            if (closablePinnableBottomPanelSplitter.IsHandleCreated == false)
            {
                return;
            }

            // The splitter is visible only while the panel is expanded.
            closablePinnableBottomPanelSplitter.Visible = closablePinnableBottomPanel.Collapsed == false;
        }

        private void closablePinnableBottomPanelSplitter_Paint(object sender, PaintEventArgs e)
        {
            var lineRectangle = closablePinnableBottomPanelSplitter.ClientRectangle;
            // The fill is 51 pixels high, but drawing is clipped to the splitter's own client
            // area, so only the part that fits is painted.
            lineRectangle.Height = 51;
            using (var brush = new SolidBrush(MetroTheme.ColorTable.WindowTitleColor))
            {
                e.Graphics.FillRectangle(brush, lineRectangle);
                
                // draw a line on top of splitter to form a divider
                using (var pen = new Pen(MetroTheme.ColorTable.TimelineSplitterColor))
                {
                    // The line runs along the splitter's top edge and forms the divider above the
                    // bottom panel.
                    e.Graphics.DrawLine(pen, lineRectangle.Left, closablePinnableBottomPanelSplitter.ClientRectangle.Top, lineRectangle.Right, closablePinnableBottomPanelSplitter.ClientRectangle.Top);

                    Zaldaren.Windows.Forms.Controls.FloatablePanelBorderRenderer.DrawLeftBorder(e.Graphics, this, Rectangle.Empty);
                }
            }
        }

        private void SaveBottomPanelHeight()
        {
            // A positive ratio is stored only when the panel is expanded and taller than its
            // minimum; both conditions must hold.
            if (closablePinnableBottomPanel.Height > closablePinnableBottomPanel.MinimumPanelSize && closablePinnableBottomPanel.Collapsed == false)
            {
                // This keeps the BottomPanel's expanded height ratio in sync with the SplitDistance (Position of the Splitter)
                Workspace.BottomClosablePinnablePanelHeightRatio = (float)(closablePinnableBottomPanel.Height / (float)Height);
            }
            else
            {
                // Otherwise the ratio keeps its size but becomes negative, which marks the state
                // while OnResize still uses the size. A ratio of 0.3 becomes -0.3, and later calls
                // leave it at -0.3.
                Workspace.BottomClosablePinnablePanelHeightRatio = -Math.Abs(Workspace.BottomClosablePinnablePanelHeightRatio);
            }
        }
    }
}
