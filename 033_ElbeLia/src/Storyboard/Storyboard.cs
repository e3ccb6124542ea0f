/*
 * Holds the state and properties of the storyboard control that lays out scenes and their slides,
 * tracks selection, zoom and drag state, and follows a bound project. Context menus, tooltip
 * provider, inline text box, update counter, offscreen buffer, logger, dispatcher and thumbnail
 * cache are all created on first access rather than up front. Assigning Project detaches every
 * ProjectFile and project handler, swaps the reference, and reattaches them only for a non-null
 * project. Setting SelectedItem moves the Selected flag, syncs the current scene with its own
 * change handlers detached, then scrolls, resizes scenes and repaints. Zoom changes run between
 * BeginZoom and EndZoom before ZoomChanged is raised.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows.Forms;
using Zaldaren.ApplicationDispatcher;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Publish.Player.Toc.Model;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Diagnostics;
using Zaldaren.Drawing;
using Zaldaren.Globalization;
using Zaldaren.Model;
using ElbeLia.Shapes;
using Zaldaren.Utility;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.Ribbon;
using Autofac;
using CefSharp;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Presentation;
using Serilog;
using Serilog.Events;
using BufferedGraphics = Zaldaren.Drawing.BufferedGraphics;
using BufferedGraphicsContext = Zaldaren.Drawing.BufferedGraphicsContext;
using Control = System.Windows.Forms.Control;

using ViewType = Zaldaren.Design.UI.ViewType;
using Command = Zaldaren.Design.Commands.Command;
using BufferedGraphicsManager = Zaldaren.Drawing.BufferedGraphicsManager;
namespace ElbeLia.Storyboard
{
    /// <summary>
    /// The StoryBoard control. Implements the <see cref="Control" />
    /// </summary>
    /// <seealso cref="Control" />
    [ToolboxItem(false)]
    public sealed partial class StoryBoard : Control, IZoomControl, IStoryBoard, ISlideListControl, ISlideCommands, IClipboard, IDisposable, ITableOfContentsProvider, ISelectedSlideCountProvider
    {
        private ILogger logger;
        /// <summary>
        /// Taken once when the control is constructed; the BufferedGraphics property allocates its
        /// offscreen buffer from this context.
        /// </summary>
        private BufferedGraphicsContext context = BufferedGraphicsManager.Current;
        private BufferedGraphics _graphics;
        /// <summary>
        /// Window Graphics created by CreateGraphics on first use of BufferedGraphics and reused as
        /// the target of the buffer allocation.
        /// </summary>
        private Graphics gphs;
        private Guid lastProjectGuid = Guid.Empty;
        private RibbonMenuContextPopup editMenu;
        private RibbonMenuContextPopup linkmenu;
        private RibbonMenuItem collapseAllItem;
        private RibbonMenuItem startingSceneItem;
        private RibbonMenuItem newSceneItem;
        private RibbonMenuItem newSlideItem;
        private RibbonMenuItem editItem;
        private RibbonMenuItem cutItem;
        private RibbonMenuItem copyItem;
        private RibbonMenuItem pasteItem;
        private RibbonMenuItem renameItem;
        private RibbonMenuItem duplicateItem;
        private RibbonMenuItem deleteItem;
        private RibbonMenuItem layoutItem;
        private LayoutRibbonPopup layoutPopup;
        private RibbonMenuItem resetItem;
        private RibbonMenuItem formatItem;
        private RibbonMenuItem fineTuneItem;
        /// <summary>
        /// Last value assigned through the SelectedItem setter; the getter does not read this field
        /// but scans Items, so the two can differ when Selected flags are changed elsewhere.
        /// </summary>
        private IStoryBoardItem selecteditem;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        private IToolTipProvider tooltipprovider;
        private IProject project;
        private readonly ISubject<Unit> UpdatingCompleteSubject = new Subject<Unit>();
        private readonly IDisposable UpdatingCompleteSubscription;
        private int lastview;

        private readonly ISubject<Unit> UpdateSubject = new Subject<Unit>();
        private readonly IDisposable UpdateSubscription;
        private bool SelectionStartedInSB;
        private int lastVscroll;
        private int lastHscroll;
        private bool dirty;
        private bool projectModified;
        private bool singlescenebound;
        private bool pendingResize;
        private int beginzoomVScrollPos;
        private int beginzoomHScrollPos;
        private bool zoomtofit;
        private bool inbind;
        private IStoryBoardItem currentitem;
        private IStoryBoardItem ScrollIntoViewitem;
        private bool updating;
        private IStoryBoardItem dropitem;
        private bool dragStarted;
        private IList<IStoryBoardItem> dragitems;
        private bool dropabove;
        private StoryBoardLine activeline;
        private bool hadactiveline;
        private readonly IDisposable displayLanguageChangedSubscription;
        private readonly IDisposable sceneNameChangedSubscription;
        private readonly IDisposable undoManagerBeforeUndoRedoSubscription;
        private readonly IDisposable undoManagerAfterUndoRedoSubscription;
        private readonly StoryBoardItemSelector storyBoardItemSelector;
        private readonly IClipboard storyBoardClipboard;
        /// <summary>
        /// Weak reference, so a hot item held here does not keep that item alive.
        /// </summary>
        private WeakReference lasthotitemref;
        private StoryboardTextBox textbox;
        private int titleupdatecount;
        private ReferenceCounter _updatecounter;
        /// <summary>
        /// Size the current offscreen buffer was allocated with, never smaller than 100 by 100.
        /// </summary>
        private Size currentBufferSize;
        private int invalidatecount;
        /// <summary>
        /// Starts true so the vertical scroll maximum is recomputed on the first pass.
        /// </summary>
        private bool UpdateVScrollMax = true;
        private List<StoryBoardLine> _lines;
        private StoryBoardItemsCollection _items;
        private IMessageDispatcher messageDispatcher;
        /// <summary>
        /// Static, so every StoryBoard instance shares one cache, resolved from the container on
        /// the first ThumbCache access.
        /// </summary>
        private static IStoryboardThumbnailCache storyboardThumbnailCache;

        #region **Automation compatibility methods**

        /// <summary>
        /// Shows automation edit menu if possible.
        /// </summary>
        /// <param name="clientPoint">The client point.</param>
        /// <returns>
        /// <c>true</c> if edit menu popup was displayed.
        /// </returns>
        public bool ShowAutomationEditMenu(Point clientPoint)
        {
            // Reading EditMenu builds and populates the menu on first access, so this call can
            // create it.
            return EditMenu.CanShowStandaloneForAuthoringAutomation(this, clientPoint, true);
        }

        /// <summary>
        /// Tries to show the automation link menu.
        /// </summary>
        /// <param name="clientPoint">The client point.</param>
        /// <returns>
        ///   <c>true</c> if link menu was displayed.
        /// </returns>
        public bool TryShowAutomationLinkMenu(Point clientPoint)
        {
            // Goes on only for a single-scene storyboard in Scenes view or a multi-scene
            // storyboard in Story view; for example View Story with SingleScene false makes both
            // clauses false, so the method continues.
            if ((Command.View != ViewType.Scenes || !SingleScene) && (Command.View != ViewType.Story || SingleScene))
            {
                return false;
            }

            if (!Visible)
            {
                return false;
            }

            // The link menu is repopulated on every request so its entries match the current state
            // when it is shown.
            PopulateLinkMenu();

            return LinkMenu.CanShowStandaloneForAuthoringAutomation(this, clientPoint, true);
        }
        #endregion **Automation compatibility methods**

        #region ISlideCommands Members

        public event EventHandler SlideSelectionChanged;
        public event EventHandler MultiSelectionChanged;
        public event EventHandler<SceneCountChangeEventArgs> SceneCountChange;
        public event EventHandler CurrentSlideChange;
        public event EventHandler ZoomChanged;
        #endregion ISlideCommands Members

        /// <summary>
        /// Resolved lazily from the container; later calls return the stored instance.
        /// </summary>
        public static IStoryboardThumbnailCache ThumbCache
        {
            get
            {
                if (storyboardThumbnailCache == null)
                {
                    storyboardThumbnailCache = ContainerFactoryBase.Container.Resolve<IStoryboardThumbnailCache>();
                }
                return storyboardThumbnailCache;

            }
        }

        #region Properties

        /// <summary>
        /// Built on first access; needs Command.MainForm to be set because its ribbon manager is
        /// read with the null-forgiving operator. BeforePopup is hooked before the items are added.
        /// </summary>
        public RibbonMenuContextPopup EditMenu
        {
            get
            {
                if (editMenu == null)
                {
                    editMenu = new RibbonMenuContextPopup();
                    editMenu.Manager = Command.MainForm!.Ribbon.Manager;
                    editMenu.BeforePopup += editmenu_BeforePopup;
                    PopulateEditMenu();
                }
                return editMenu;
            }
        }

        public RibbonMenuContextPopup LinkMenu
        {
            get
            {
                if (linkmenu == null)
                {
                    linkmenu = new RibbonMenuContextPopup();
                    linkmenu.Manager = Command.MainForm!.Ribbon.Manager;
                    PopulateLinkMenu();
                }
                return linkmenu;
            }
        }

        /// <summary>
        /// Counts items whose Selected flag is set, whereas SelectedItem tests IsSelected().
        /// </summary>
        public int SelectedItemCount
        {
            get
            {
                return Items.Count(i => i.Selected);
            }
        }

        /// <summary>
        /// Get-only, so it can only be assigned during construction; it switches zoom limits, top
        /// margin, dirty notification and table-of-contents handling.
        /// </summary>
        private bool SingleScene { get; }

        /// <summary>
        /// A selected slide maps to its parent scene's guid and a selected scene to its own; with
        /// nothing selected the result is Guid.Empty.
        /// </summary>
        private Guid CurrentSceneGuid
        {
            get
            {
                if (SelectedItem == null)
                {
                    return Guid.Empty;
                }

                if (!SelectedItem.IsScene)
                {
                    return SelectedItem.ParentGuid;
                }

                return SelectedItem.Guid;
            }
        }

        /// <summary>
        /// Walks Items in order and, for each scene, checks its slides before the scene itself, so
        /// a selected slide wins over its own selected scene. Returns the first match, or null when
        /// nothing is selected.
        /// </summary>
        public IStoryBoardItem SelectedItem
        {
            get
            {
                if (Items != null)
                {
                    foreach (IStoryBoardItem item in Items)
                    {
                        if (item.IsScene)
                        {
                            foreach (IStoryBoardItem slideInGroup in SlideItemsInGroup(item.Guid))
                            {
                                if (slideInGroup.IsSelected())
                                {
                                    return slideInGroup;
                                }
                            }
                        }
                        if (item.IsSelected())
                        {
                            return item;
                        }
                    }
                }
                return null;
            }
            // The previous item is cleared only if it differs from the new one, while the new one
            // is always marked Selected, even when reassigned.
            set
            {
                bool equals = selecteditem == value;
                if (!equals && (selecteditem != null))
                {
                    selecteditem.Selected = false;
                }

                if (value != null)
                {
                    value.Selected = true;
                }

                selecteditem = value;

                if (!equals)
                {
                    if (selecteditem != null)
                    {
                        // A scene selects itself and a slide selects its parent scene as the
                        // project's current scene.
                        IScene scene = selecteditem.IsScene ? FindSceneByGuid(selecteditem.Guid) : FindSceneByGuid(selecteditem.ParentGuid);

                        //not sending these events because we would be nested inside our CurrentSceneChanged and CurrentSlideChanged event
                        //handlers and they would've been called already for that and so we don't need to call twice
                        ProjectFile.CurrentSlideChanged -= ProjectFile_CurrentSlideChanged;
                        ProjectFile.CurrentSceneChanged -= ProjectFile_CurrentSceneChanged;

                        // The finally block reattaches both handlers even if SetCurrentScene
                        // throws, otherwise the control would stop following project changes.
                        try
                        {
                            SetCurrentScene(scene);
                        }
                        finally
                        {
                            //restore events
                            ProjectFile.CurrentSceneChanged += ProjectFile_CurrentSceneChanged;
                            ProjectFile.CurrentSlideChanged += ProjectFile_CurrentSlideChanged;
                        }

                        ScrollIntoView();

                        // Records the guid of the newly selected item.
                        lastGuid = selecteditem.Guid;
                    }

                    // Runs on every real change, including a change to null, since scene sizes can
                    // depend on what is selected.
                    UpdateSceneSizes();
                }

                // Repaints only the new selection's rectangle, or Rectangle.Empty when the
                // selection was cleared.
                Invalidate(selecteditem?.Location ?? Rectangle.Empty);
            }
        }

        /// <summary>
        /// Looks the scene up by the item's own guid, unlike CurrentSceneGuid, so a selected slide
        /// is not mapped to its parent scene here.
        /// </summary>
        private IScene InternalSelectedScene
        {
            get
            {
                if (SelectedItem == null)
                {
                    return null;
                }

                return FindSceneByGuid(SelectedItem.Guid);
            }
        }

        /// <summary>
        /// Looks the slide up by the selected item's own guid; null when nothing is selected.
        /// </summary>
        private ISlide InternalSelectedSlide
        {
            get
            {
                if (SelectedItem == null)
                {
                    return null;
                }
                return FindSlideByGuid(SelectedItem.Guid);
            }
        }

        /// <summary>
        /// Created on first access with a tooltip width limit of 300.
        /// </summary>
        public IToolTipProvider ToolTipProvider
        {
            get
            {
                if (tooltipprovider == null)
                {
                    tooltipprovider = new ToolTipEx();
                    tooltipprovider.SetToolTipMaxWidth(300);
                }
                return tooltipprovider;
            }
        }

        /// <summary>
        /// The setter pushes the text to the provider only when it changes and never in design
        /// mode.
        /// </summary>
        [DefaultValue("")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string Tooltip
        {
            get
            {
                return tooltip;
            }
            set
            {
                if (tooltip != value)
                {
                    tooltip = value;

                    if (!IDE.DesignMode)
                        ToolTipProvider?.SetToolTip(this, Tooltip, false);
                }
            }
        }

        /// <summary>
        /// Builds a Templates folder under roaming ApplicationData, for example entry assembly
        /// App.exe gives ...\Zaldaren\App\Templates. Creation errors are swallowed, so the path is
        /// returned even when the folder could not be made.
        /// </summary>
        public static string TemplatesDirectory
        {
            get
            {
                string path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
                path = Path.Combine(path, $@"Zaldaren\{Path.GetFileNameWithoutExtension(AssemblyEx.GetEntryAssemblyLocation())}\Templates");

                if (!Directory.Exists(path))
                {
                    try
                    {
                        Directory.CreateDirectory(path);
                    }
                    catch
                    {
                    }
                }

                return path;
            }
        }

        /// <summary>
        /// Order matters: handlers come off before the reference changes and go back on afterwards,
        /// so a non-null project gets one set of handlers and a null project leaves the control
        /// listening to nothing. TocGenerating is detached and attached only for the multi-scene
        /// storyboard, matching each other.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
        public IProject Project
        {
            get
            {
                return project;
            }
            set
            {
                if (project != value)
                {
                    ProjectFile.CurrentSlideChanged -= ProjectFile_CurrentSlideChanged;
                    ProjectFile.SlideAdded -= ProjectFile_SlideAdded;
                    ProjectFile.ShapeRemoving -= ProjectFile_ShapeRemoving;
                    ProjectFile.ShapeRemoved -= ProjectFile_ShapeRemoved;
                    ProjectFile.SlideRemoved -= ProjectFile_SlideRemoved;
                    ProjectFile.SceneAdded -= ProjectFile_SceneAdded;
                    ProjectFile.SceneRemoved -= ProjectFile_SceneRemoved;
                    ProjectFile.TriggerLinkToChanged -= ProjectFile_TriggerLinkToChanged;
                    ProjectFile.TriggerAdded -= ProjectFile_TriggerAdded;
                    ProjectFile.TriggerRemoved -= ProjectFile_TriggerRemoved;
                    ProjectFile.TriggerChanged -= ProjectFile_TriggerChanged;
                    ProjectFile.CurrentSceneChanged -= ProjectFile_CurrentSceneChanged;
                    ProjectFile.PrimarySceneChanged -= ProjectFile_PrimarySceneChanged;
                    if (Command.MainForm != null)
                    {
                        Command.MainForm.ViewChanged -= MainForm_ViewChanged;
                    }

                    ProjectFile.BatchOperationDone -= ProjectFile_BatchOperationDone;

                    if (project != null && !SingleScene)
                    {
                        project.TableOfContents.TocGenerating -= TableOfContents_TocGenerating;
                    }

                    if (project != null)
                    {
                        project.Disposing -= project_Disposing;
                        project.ProjectSizeChanged -= Project_ProjectSizeChanged;
                    }

                    project = value;

                    if (project != null)
                    {
                        // Binding a project clears the disposing flag so a reused control handles
                        // events again.
                        StoryDisposing = false;
                        ProjectFile.CurrentSlideChanged += ProjectFile_CurrentSlideChanged;
                        ProjectFile.SlideAdded += ProjectFile_SlideAdded;
                        ProjectFile.SlideRemoved += ProjectFile_SlideRemoved;
                        ProjectFile.ShapeRemoving += ProjectFile_ShapeRemoving;
                        ProjectFile.ShapeRemoved += ProjectFile_ShapeRemoved;
                        ProjectFile.SceneAdded += ProjectFile_SceneAdded;
                        ProjectFile.SceneRemoved += ProjectFile_SceneRemoved;
                        ProjectFile.TriggerLinkToChanged += ProjectFile_TriggerLinkToChanged;
                        ProjectFile.TriggerAdded += ProjectFile_TriggerAdded;
                        ProjectFile.TriggerRemoved += ProjectFile_TriggerRemoved;
                        ProjectFile.TriggerChanged += ProjectFile_TriggerChanged;
                        ProjectFile.CurrentSceneChanged += ProjectFile_CurrentSceneChanged;
                        ProjectFile.PrimarySceneChanged += ProjectFile_PrimarySceneChanged;
                        if (Command.MainForm != null)
                        {
                            Command.MainForm.ViewChanged += MainForm_ViewChanged;
                        }

                        ProjectFile.BatchOperationDone += ProjectFile_BatchOperationDone;

                        if (!SingleScene)
                        {
                            project.TableOfContents.TocGenerating += TableOfContents_TocGenerating;
                        }

                        project.Disposing += project_Disposing;
                        project.ProjectSizeChanged += Project_ProjectSizeChanged;
                    }
                }
            }
        }

        /// <summary>
        /// Upper zoom bound, taken from a separate limit when the storyboard shows a single scene.
        /// </summary>
        private int MaxZoomPercent
        {
            get
            {
                if (!SingleScene)
                    return maxzoompercent;

                return maxsinglescenezoom;
            }
        }

        /// <summary>
        /// The new value is stored between BeginZoom and EndZoom(true), and the finally block ends
        /// the zoom even on failure. Values under 30 are still kept but log a throttled warning.
        /// ZoomChanged fires only after EndZoom and only when the value actually changed.
        /// </summary>
        public int Zoom
        {
            get
            {
                return zoom;
            }
            set
            {
                if (zoom != value)
                {
                    BeginZoom();
                    try
                    {
                        zoom = value;

                        if (zoom < 30)
                        {
                            Logger.ForContext("Zoom", value)
                                .LogWithThrottling(LogEventLevel.Warning, "StoryBoard.Zoom: zoom set to less than min. Value: {Zoom}", nameof(StoryBoard) + "." + nameof(Zoom));
                        }
                    }
                    finally
                    {
                        EndZoom(true);
                    }

                    OnZoomChanged();
                }
            }
        }

        public bool Closing
        {
            get;
            set;
        }

        /// <summary>
        /// The flag is always stored, but a notification goes out only when it is set to true on a
        /// multi-scene storyboard while the main window is not in Scenes view; that path reads
        /// Command.MainForm with the null-forgiving operator.
        /// </summary>
        public bool Dirty
        {
            get
            {
                return dirty;
            }
            set
            {
                dirty = value;
                if (value && !SingleScene && Command.MainForm!.View != ViewType.Scenes)
                {
                    NotifyStoryBoardDirty();
                }
            }
        }

        private bool Frozen { get; set; }

        private bool StoryDisposing { get; set; }

        /// <summary>
        /// Spacing scaled by zoom percent with integer division plus 2; if Spacing were 20 at Zoom
        /// 150, 20*150/100 = 30, plus 2 gives 32.
        /// </summary>
        public int ZoomedSpacingScrollbars => (StoryBoardConstants.Spacing * Zoom / 100) + 2;
        public int ZoomedSpacing => ZoomedSpacingScrollbars;

        /// <summary>
        /// Integer third of ZoomedSpacing, so 32 gives 10.
        /// </summary>
        public int HalfZoomedSpacing => this.ZoomedSpacing / 3;

        /// <summary>
        /// A single-scene storyboard uses a fixed top margin of 11.
        /// </summary>
        public int DefaultTop => SingleScene ? 11 : DefaultTopForScrollBars;
        private int DefaultTopForScrollBars => StoryBoardConstants.DefaultTop;

        /// <summary>
        /// Moves left as the horizontal scroll bar moves right, so content scrolls with it.
        /// </summary>
        public int DefaultLeft => StoryBoardConstants.DefaultLeft - hscroll.Value;

        /// <summary>
        /// Needs Project to be set. If the primary guid has no item, falls back to the first entry
        /// of SceneItems, which lists primary scenes first; null when there are no scenes.
        /// </summary>
        private IStoryBoardItem PrimaryScene
        {
            get
            {
                IStoryBoardItem primaryItem = FindItemByGuid(Project.PrimaryGuid);
                if (primaryItem == null)
                {
                    // most likely due to permissions that we don't have a scene, grab the first if I have one
                    primaryItem = SceneItems.Count > 0 ? SceneItems[0] : null;
                }
                return primaryItem;
            }
        }

        /// <summary>
        /// Built from a snapshot of Items on each call: primary scenes first, then the rest, each
        /// group keeping Items order. Callers get a new list and cannot change Items through it.
        /// </summary>
        private List<IStoryBoardItem> SceneItems
        {
            get
            {
                IStoryBoardItem[] tmp = Items.ToArray();
                var result = tmp.Where(item => item.IsScene && item.IsPrimary).Concat(
                        tmp.Where(item => item.IsScene && !item.IsPrimary)).ToList();
                return result;
            }
        }

        /// <summary>
        /// New list of the non-scene items, taken from a snapshot on each call.
        /// </summary>
        private List<IStoryBoardItem> SlideItems => Items.ToArray().Where(item => !item.IsScene).ToList();

        /// <summary>
        /// Exact comparison, so Ctrl together with Shift or Alt does not count; ShiftPressed works
        /// the same way.
        /// </summary>
        private bool ControlPressed => ModifierKeys == Keys.Control;

        private bool ShiftPressed => ModifierKeys == Keys.Shift;

        /// <summary>
        /// Returns the entry at dragitemindex when that index is in range, otherwise the last
        /// dragged item; null when no drag list exists or it is empty.
        /// </summary>
        private IStoryBoardItem DragItem
        {
            get
            {
                if (dragitems != null
                    && dragitems.Count > 0)
                {
                    if (dragitemindex >= 0 && dragitemindex <= (dragitems.Count - 1))
                    {
                        return dragitems[dragitemindex];
                    }
                    return dragitems[dragitems.Count - 1];
                }
                return null;
            }
        }

        /// <summary>
        /// True only when more than one item is being dragged.
        /// </summary>
        public bool MultiDragging
        {
            get
            {
                return (dragitems != null) && (dragitems.Count > 1);
            }
        }

        /// <summary>
        /// Created hidden on first access with its visibility, focus-loss and key-up handlers
        /// attached; HideSelection false keeps the selected text visible when the box loses focus.
        /// </summary>
        private StoryboardTextBox TextBox
        {
            get
            {
                if (textbox == null)
                {
                    textbox = new StoryboardTextBox();
                    textbox.Visible = false;
                    textbox.VisibleChanged += textbox_VisibleChanged;
                    textbox.LostFocus += textbox_LostFocus;
                    textbox.KeyUp += textbox_KeyUp;
                    textbox.HideSelection = false;
                }
                return textbox;
            }
        }

        /// <summary>
        /// Created on first access with OnBeginUpdate and OnEndUpdate as its callbacks.
        /// </summary>
        private ReferenceCounter UpdateCounter
        {
            get
            {
                if (_updatecounter == null)
                {
                    _updatecounter = new ReferenceCounter("Storyboard", OnBeginUpdate, OnEndUpdate);
                }
                return _updatecounter;
            }
        }

        /// <summary>
        /// The window Graphics and the buffer are each created only once, the buffer sized to the
        /// control at that moment but at least 100 by 100; for example Width 80 and Height 300 give
        /// a 100 by 300 buffer.
        /// </summary>
        private BufferedGraphics BufferedGraphics
        {
            get
            {
                if (gphs == null)
                {
                    gphs = CreateGraphics();
                }

                if (_graphics == null)
                {
                    currentBufferSize = new Size(Math.Max(Width, 100), Math.Max(Height, 100));
                    _graphics = context.Allocate(gphs, new Rectangle(0, 0, currentBufferSize.Width, currentBufferSize.Height));
                }

                return _graphics;
            }
        }

        /// <summary>
        /// Client area minus visible scroll bars: the vertical bar narrows the width and the
        /// horizontal bar shortens the height.
        /// </summary>
        private Rectangle PaintRectangle
        {
            get
            {
                Rectangle rect = ClientRectangle;
                int vscrollwidth = vscroll.Visible ? vscroll.Width : 0;
                int hscrollwidth = hscroll.Visible ? hscroll.Height : 0;
                rect.Width = rect.Width - vscrollwidth;
                rect.Height = rect.Height - hscrollwidth;
                return rect;
            }
        }

        /// <summary>
        /// Created empty on first access, so callers never get null.
        /// </summary>
        public List<StoryBoardLine> Lines
        {
            get
            {
                if (_lines == null)
                {
                    _lines = new List<StoryBoardLine>();
                }
                return _lines;
            }
        }

        /// <summary>
        /// Created empty on first access, so callers never get null.
        /// </summary>
        public StoryBoardItemsCollection Items
        {
            get
            {
                if (_items == null)
                {
                    _items = new StoryBoardItemsCollection();
                }
                return _items;
            }
        }

        /// <summary>
        /// The clipboard checks are delegated to the storyboard clipboard object, as are CanPaste
        /// and CanCut.
        /// </summary>
        private bool CanCopy
        {
            get
            {
                return storyBoardClipboard.CanCopy;
            }
        }

        private bool CanPaste
        {
            get
            {
                return storyBoardClipboard.CanPaste;
            }
        }

        private bool CanCut
        {
            get
            {
                return storyBoardClipboard.CanCut;
            }
        }

        #endregion Properties

        #region ISlideCommands implementation

        /// <summary>
        /// Number of entries returned by MultiSelectedSlides.
        /// </summary>
        public int SelectedSlideCount => this.MultiSelectedSlides().Count;

        /// <summary>
        /// True for the multi-scene storyboard, false when only one scene is shown.
        /// </summary>
        public bool IsStoryView => !SingleScene;
        #endregion ISlideCommands implementation
        /// <summary>
        /// Resolved from the container on first use and stored.
        /// </summary>
        private IMessageDispatcher MessageDispatcher => messageDispatcher ?? (messageDispatcher = ContainerFactoryBase.Container.Resolve<IMessageDispatcher>());
        /// <summary>
        /// Resolved on first use and tagged with the StoryBoard context so its events carry this
        /// source type.
        /// </summary>
        private ILogger Logger => logger ?? (logger = ContainerFactoryBase.Container.Resolve<ILogger>().ForContext<StoryBoard>());
    }
}
