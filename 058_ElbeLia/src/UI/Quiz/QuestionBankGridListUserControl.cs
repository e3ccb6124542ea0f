/*
 * A WinForms control that lists the slides of one simulation scene as rows with question, attempts
 * and points columns, and keeps the grid's selection and the project's current slide in step in
 * both directions. Setting Scene moves the project event handlers to the new scene and installs a
 * fresh scene translator as the grid's group. Project events then merge into one deferred rebuild
 * through QueueUpdateGrid, and undo, redo and language messages rebuild on the main form's thread.
 * The flags currentslidechanging and selectingslide keep the grid-to-project and project-to-grid
 * paths from re-entering each other. While focused, the control is the clipboard target, and cut,
 * paste and duplicate run inside undo groups.
 */
using Drawing = Zaldaren.Drawing;
using Zaldaren.Globalization.Translation;
using Zaldaren.Undo;
using System;
using System.ComponentModel;
using System.Reactive.Linq;
using System.Windows.Forms;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Model;
using ElbeLia.Quiz;
using ElbeLia.UI.Interaction.FormView;
using ElbeLia.Forms.FormView.GridListTranslators;
using GridListSlideTranslator = ElbeLia.Forms.FormView.GridListTranslators.GridListSlideTranslator;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;
using Zaldaren.ApplicationDispatcher;
using static Zaldaren.Globalization.Translation.Messages;
using Zaldaren.Collections;
using System.Reactive.Disposables;
using Resources = ElbeLia.Properties.CaptureResources.Resources;

namespace ElbeLia.UI.Quiz;

/// <summary>
/// Instance holds the most recently constructed control and is cleared again in Dispose.
/// </summary>
[ToolboxItem(false)]
public sealed class QuestionBankGridListUserControl : UserControl, IClipboard
{
    /// <summary>
    /// Held so Dispose can end the message subscription; otherwise the stream would keep calling
    /// into a disposed control.
    /// </summary>
    private readonly IDisposable undoManagerSubscription;

    public QuestionBankGridListUserControl()
    {
        InitializeComponent();
        Instance = this;
        InitGridList();

        // ObserveOn moves the handler onto the main form's thread, so the grid is only touched
        // there. A hidden control skips the rebuild because OnVisibleChanged rebuilds when it is
        // shown again.
        this.undoManagerSubscription = Zaldaren.ApplicationDispatcher.Messages.Observe(new[] { typeof(AfterUndo), typeof(AfterRedo), typeof(DisplayLanguageUpdated) })
            .ObserveOn(MainFormBase.Current)
            .Subscribe(_ =>
            {
                if (Visible)
                {
                    // Focus is recorded before the rebuild and resync so it can be given back to
                    // the grid afterwards, but only if the grid had it and a parent form exists.
                    var hadFocus = gridList.ContainsFocus;
                    gridList.UpdateGrid();
                    SyncGridSelectionFromCurrentSlide();
                    if (hadFocus && ParentForm != null)
                    {
                        ParentForm.ActiveControl = gridList;
                        gridList.Focus();
                    }
                }
            });
    }

    public static QuestionBankGridListUserControl Instance { get; set; }

    /// <summary>
    /// True while a deferred rebuild is posted. Further queue requests are ignored and
    /// ProjectFile_CurrentSlideChanged skips its sync, because the posted callback resyncs after
    /// rebuilding.
    /// </summary>
    private bool updateGridPending = false;

    public ISimulationScene? Scene
    {
        get => scene;
        set
        {
            // Unbind must run while scene still holds the old value, since both Unbind and Bind
            // act only on a non-null scene. Switching from one scene to another therefore removes
            // each handler once and adds it once, and switching to null leaves none attached.
            if (scene != value)
            {
                Unbind();
                scene = value;
                Bind();
                // At this point gridList.Group is still the previous scene's translator, so it is
                // disposed before being replaced.
                DisposeScene();
                if (scene is not null)
                {
                    // The translator's own slide numbers are turned off because the grid shows
                    // Numeric numbering, set in InitGridList. IsSomethingSelected treats any
                    // EmptyDisplayItem as no selection.
                    var sceneTranslator = new GridListSceneTranslator(scene, new EmptyDisplayItem())
                    {
                        ShowSlideNumbers = false
                    };
                    this.gridList.Group = sceneTranslator;
                }
                else
                {
                    this.gridList.Group = null;
                }
            }
            // The grid is rebuilt even when the same scene is assigned again, so reassigning works
            // as a refresh.
            gridList.UpdateGrid();
        }
    }

    private void DisposeScene()
    {
        if (gridList.Group is GridListSceneTranslator g)
        {
            g.Dispose();
        }
    }

    /// <summary>
    /// Unbind mirrors this list, so the two lists must be kept identical or handlers will leak or
    /// be removed twice.
    /// </summary>
    private void Bind()
    {
        if (scene is not null)
        {
            ProjectFile.DirtyChanged += this.ProjectFile_Changed;
            ProjectFile.SlideAdded += this.ProjectFile_SlideAdded;
            ProjectFile.SlideRemoved += this.ProjectFile_SlideRemoved;
            ProjectFile.ScenesPasted += this.ProjectFile_ScenesPasted;
            ProjectFile.CurrentSlideChanged += this.ProjectFile_CurrentSlideChanged;
        }
    }

    private void ProjectFile_ScenesPasted(object sender, ScenesEventArgs e)
    {
        QueueUpdateGrid();
    }

    private void ProjectFile_CurrentSlideChanged(object sender, SlideEventArgs e)
    {
        // Skips when this control is itself setting the selection or the current slide, when it is
        // hidden, or when a queued rebuild will resync anyway.
        if (currentslidechanging || !this.Visible || selectingslide || updateGridPending) return;

        SyncGridSelectionFromCurrentSlide();
    }

    /// <summary>
    /// Selects the question bank list item that matches <see cref="Zaldaren.Design.ProjectProvider.CurrentSlide"/>.
    /// </summary>
    private void SyncGridSelectionFromCurrentSlide()
    {
        if (currentslidechanging || !this.Visible || selectingslide || gridList.Group is null) return;

        // Setting SelectedItem raises SelectedItemChanged. This flag makes
        // gridList_SelectedItemChanged ignore that event, so the selection is not written back
        // into the project.
        this.currentslidechanging = true;
        try
        {
            if (Zaldaren.Design.ProjectProvider.CurrentSlide is null)
            {
                gridList.SelectedItem = null;
                return;
            }

            // The match is by slide reference. If no row matches, the previous selection is left
            // as it was.
            foreach (IGridListItem item in gridList.Group.GridListItems)
            {
                if (item is GridListSlideTranslator glst && glst.Slide == Zaldaren.Design.ProjectProvider.CurrentSlide)
                {
                    gridList.SelectedItem = glst;
                    return;
                }
            }
        }
        finally
        {
            this.currentslidechanging = false;
        }
    }

    /// <summary>
    /// Slide removal, slide addition and dirty-state changes all funnel into the same single
    /// deferred rebuild.
    /// </summary>
    private void ProjectFile_SlideRemoved(object sender, SlideEventArgs e) =>
        QueueUpdateGrid();

    private void ProjectFile_SlideAdded(object sender, SlideEventArgs e) =>
        QueueUpdateGrid();

    private void ProjectFile_Changed(object sender, EventArgs e) =>
        QueueUpdateGrid();

    private void RefreshGrid()
    {
        gridList.Refresh();
    }

    /// <summary>
    /// Removes only when scene is non-null, matching the condition under which Bind added the
    /// handlers.
    /// </summary>
    private void Unbind()
    {
        if (scene is not null)
        {
            ProjectFile.DirtyChanged -= this.ProjectFile_Changed;
            ProjectFile.SlideAdded -= this.ProjectFile_SlideAdded;
            ProjectFile.SlideRemoved -= this.ProjectFile_SlideRemoved;
            ProjectFile.ScenesPasted -= this.ProjectFile_ScenesPasted;
            ProjectFile.CurrentSlideChanged -= this.ProjectFile_CurrentSlideChanged;
        }
    }

    public GridList GridList => gridList;

    private GridList gridList;

    /// <summary>
    /// Designer-style setup. InitGridList runs right after it and overrides RowHeight,
    /// NumberingStyle, Columns and the selection options set here.
    /// </summary>
    private void InitializeComponent()
    {
            gridList = new GridList();
            SuspendLayout();
            // 
            // gridList
            // 
            gridList.AllowBigThumbnail = false;
            gridList.AllowDragDrop = true;
            gridList.AllowDrop = true;
            gridList.AllowMultiSelect = true;
            GridListAppearance gridListAppearance = new GridListAppearance();
            gridListAppearance.SuppressSelectedBorder = true;
            gridList.Appearance = gridListAppearance;
            gridList.CausesValidation = false;
            gridList.CheckCheckBoxOnClick = false;
            gridList.Columns = null;
            gridList.DisplayCountMode = GridListDisplayCount.Unlimited;
            gridList.Dock = DockStyle.Fill;
            gridList.EditableGroupHeaders = true;
            gridList.FixedRowCount = 0;
            gridList.Group = null;
            gridList.InMouseUp = false;
            gridList.LastGroupLocked = false;
            gridList.Location = new System.Drawing.Point(0, 0);
            gridList.LockedLastGroupCheckText = Resources.DisplayQuizResults;
            gridList.Name = "gridList";
            gridList.NumberingStyle = GridListNumberingStyle.None;
            gridList.OverrideUndoRedo = false;
            gridList.Project = null;
            gridList.RowHeight = 23;
            gridList.SelectedGroup = null;
            gridList.SelectedItem = null;
            gridList.ShowGroupIncludeCombo = false;
            gridList.ShowGroupIncludeOption = false;
            gridList.ShowHeader = true;
            gridList.ShowItemLinks = true;
            gridList.ShowScrollbar = true;
            gridList.Size = new System.Drawing.Size(323, 276);
            gridList.SmallListMode = false;
            gridList.SuspendUpdates = false;
            gridList.TabIndex = 0;
            gridList.Text = "gridList1";
            gridList.UseFixedRowCount = false;
            // 
            // QuestionBankGridListUserControl
            // 
            this.BackColor = System.Drawing.Color.Transparent;
            Controls.Add(gridList);
            Name = "QuestionBankGridListUserControl";
            Size = new System.Drawing.Size(323, 303);
            ResumeLayout(false);
        }

        /// <summary>
        /// Must run after InitializeComponent, which creates gridList.
        /// </summary>
        private void InitGridList()
        {
            gridList.SelectedItemChanged += gridList_SelectedItemChanged;
            gridList.DoubleClick += gridList_DoubleClick;
            gridList.MoveBeginning += gridList_MoveBeginning;
            gridList.ItemsMoved += gridList_ItemsMoved;
            gridList.GroupMoved += gridList_GroupMoved;
            gridList.DeletePressed += gridList_DeletePressed;
            gridList.RowHeight = 51;
            gridList.Appearance.AlternateRowColors = false;
            // Keeps the current item font face and only changes the size to 8.
            gridList.Appearance.ItemFont = Drawing.Text.Fonts.CreateDefaultFont(gridList.Appearance.ItemFont.Name, 8f);
            gridList.ShowItemLinks = true;
            gridList.AllowMultiSelect = true;
            gridList.AllowControlMultiSelect = true;

            // The question column stretches from a base width of 100, while attempts and points
            // stay fixed at 83 each. The 65x40 thumbnail fits inside the 51-pixel rows set above.
            var titleColumn = new GridListColumn(Resources.Question, "questionText", GridListItemDisplayType.Text, 100, GridListColumnWidthType.Stretch);
            titleColumn.CustomImageSize = new(65, 40);
            titleColumn.DrawImageBorder = true;

            var attempts = new GridListColumn(Resources.Attempts, "questionAttempts", GridListItemDisplayType.Custom, 83, GridListColumnWidthType.Fixed);
            attempts.CenterText = true;
            attempts.UseHeaderFont = true;

            var points = new GridListColumn(Resources.Points, "questionPoints", GridListItemDisplayType.Custom, 83, GridListColumnWidthType.Fixed);
            points.CenterText = true;

            gridList.NumberingStyle = GridListNumberingStyle.Numeric;

            GridListColumn?[] columns =
            {
                titleColumn,
                attempts,
                points,
            };
            gridList.Columns = columns;

            AddContextMenu();
        }

        /// <summary>
        /// While hidden, rebuilds are skipped, so showing the control rebuilds first. It then
        /// pushes the grid's selection into the project; with no slide row selected, the current
        /// slide is cleared.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (this.Visible)
            {
                this.UpdateGrid();
                SelectCurrentSlideInProject();
            }
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            // Cut, copy and paste commands are routed to this control only while focus is inside
            // it, and the binding is dropped on leave.
            FormatterContext.ClipboardBinding = this;
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            FormatterContext.ClipboardBinding = null;
        }

        /// <summary>
        /// When called from another thread, the method re-posts itself to the UI thread. If the
        /// handle is missing or the control is disposed, the call is dropped. A hidden control does
        /// not rebuild.
        /// </summary>
        public void UpdateGrid()
        {
            if (InvokeRequired)
            {
                if (IsHandleCreated && !IsDisposed)
                {
                    BeginInvoke(new MethodInvoker(UpdateGrid));
                }
                return;
            }

            if (Visible)
            {
                this.gridList.UpdateGrid();
            }
        }

        /// <summary>
        /// Defers grid rebuild.
        /// </summary>
        private void QueueUpdateGrid()
        {
            // Example: DirtyChanged and SlideAdded fire in the same message-loop turn. The first
            // call sets the flag and posts, the second sees the flag and returns, and only one
            // rebuild and resync runs. BeginInvoke needs a handle, so requests made before the
            // handle exists are dropped.
            if (this.updateGridPending || !IsHandleCreated || IsDisposed)
                return;
            this.updateGridPending = true;
            BeginInvoke(new MethodInvoker(() =>
            {
                // The flag is cleared before rebuilding, so events raised during the rebuild can
                // queue one more pass.
                this.updateGridPending = false;
                UpdateGrid();
                SyncGridSelectionFromCurrentSlide();
            }));
        }

        private void AddContextMenu()
        {
            // Items are commands looked up by name. The move and link commands are grouped into
            // two submenus.
            this.contextMenuStrip = new CommandContextMenuStrip();

            this.contextMenuStrip.Items.Add(new CommandContextMenuStripItem(Command.GetCommand("QBContextCut")));
            this.contextMenuStrip.Items.Add(new CommandContextMenuStripItem(Command.GetCommand("QBContextCopy")));
            this.contextMenuStrip.Items.Add(new CommandContextMenuStripItem(Command.GetCommand("QBContextPaste")));
            this.contextMenuStrip.Items.Add(new ToolStripSeparator());
            this.contextMenuStrip.Items.Add(new CommandContextMenuStripItem(Command.GetCommand("QBContextDuplicate")));
            this.contextMenuStrip.Items.Add(new CommandContextMenuStripItem(Command.GetCommand("QBContextDelete")));
            this.contextMenuStrip.Items.Add(new ToolStripSeparator());
            this.contextMenuStrip.Items.Add(new CommandContextMenuStripItem(Command.GetCommand("QBContextEdit")));
            this.contextMenuStrip.Items.Add(new ToolStripSeparator());
            this.contextMenuStrip.Items.Add(new CommandContextMenuStripItem(Command.GetCommand("RibbonMoveQuestionQB"))
            {
                DropDownItems =
                {
                    new CommandContextMenuStripItem(Command.GetCommand("MoveQuestionsUp")),
                    new CommandContextMenuStripItem(Command.GetCommand("MoveQuestionsDown"))
                }
            });

            this.contextMenuStrip.Items.Add(new CommandContextMenuStripItem(Command.GetCommand("RibbonLockQuestionQB"))
            {
                DropDownItems =
                {
                    new CommandContextMenuStripItem(Command.GetCommand("LinkQuestionAbove")),
                    new CommandContextMenuStripItem(Command.GetCommand("LinkQuestionBelow")),
                    new ToolStripSeparator(),
                    new CommandContextMenuStripItem(Command.GetCommand("LinkTopGroup")),
                    new CommandContextMenuStripItem(Command.GetCommand("LinkBottomGroup")),
                    new ToolStripSeparator(),
                    new CommandContextMenuStripItem(Command.GetCommand("RemoveLink"))
                }
            });

            gridList.ContextMenuStrip = contextMenuStrip;
        }

        private void gridList_DeletePressed(object? sender, EventArgs e)
        {
            // The Delete key runs the same command as the ribbon's delete question button.
            Command.GetCommand("RibbonDeleteQuestionQB").Execute();
        }

        private void gridList_GroupMoved(object? sender, GridList.GroupMovedEventArgs e)
        {
        }

        private void gridList_ItemsMoved(object? sender, GridList.ItemsMovedEventArgs e)
        {
            // One undo group covers the whole drag, so a single undo reverts every moved slide.
            // Scene must be set here because its UndoManager is used.
            using (Scene.UndoManager.BeginUndoGrouping(Resources.MoveItems))
            {
                // Only moved rows that are also selected have their slide's Index updated. For
                // example, a selected row dragged from position 3 to 0 sets that slide's Index to
                // 0.
                foreach (GridList.ItemMovedInfo imi in e.ItemsMoved)
                {
                    if (imi.Item is GridListSlideTranslator glst)
                    {
                        foreach (var item in gridList.SelectedItems)
                        {
                            if (item is GridListSlideTranslator itemGlst)
                            {
                                if (itemGlst.Slide == glst.Slide)
                                {
                                    glst.Slide.Index = imi.NewIndexWithinGroup;
                                }
                            }
                        }
                    }
                }
            }
        }

        private void gridList_MoveBeginning(object? sender, EventArgs e)
        {
        }

        /// <summary>
        /// Makes the double-clicked row's slide the current slide and switches the view to
        /// exView.Slide.
        /// </summary>
        private void gridList_DoubleClick(object? sender, EventArgs e)
        {
            var glst = gridList.SelectedItem as GridListSlideTranslator;
            if (glst is not null)
            {
                if (glst.Slide is not null)
                {
                    var slide = glst.Slide;
                    if (slide is not null)
                    {
                        ProjectProvider.CurrentSlide = slide;
                        BaseCommand.View = ElbeLia.Design.exView.Slide;
                    }
                }
            }
        }

        // prevents underlying bug in gridlist change from firing selectedindexchanged
        bool currentslidechanging = false;
        CommandContextMenuStrip contextMenuStrip;
        private ISimulationScene scene;

        /// <summary>
        /// This is the grid-to-project path: it notifies commands of the scene and slide change,
        /// then writes the selection into the project. It is ignored while
        /// SyncGridSelectionFromCurrentSlide is setting the selection, while a push is already
        /// running, when hidden, or when no scene is set.
        /// </summary>
        private void gridList_SelectedItemChanged(object? sender, EventArgs e)
        {
            if (Scene != null && this.Visible && !this.currentslidechanging && !this.selectingslide)
            {
                Command.NotifyCurrentSceneChanged();
                Command.NotifyCurrentSlideChanged();
                SelectCurrentSlideInProject();
            }
        }

        /// <summary>
        /// Set while SelectCurrentSlideInProject writes ProjectProvider.CurrentSlide, so the
        /// CurrentSlideChanged event it causes does not sync back into the grid.
        /// </summary>
        bool selectingslide = false;

        private void SelectCurrentSlideInProject()
        {
            this.selectingslide = true;
            try
            {
                if (this.gridList.SelectedItem is GridListSlideTranslator glst)
                {
                    var slide = glst.Slide;
                    if (slide is not null)
                    {
                        ProjectProvider.CurrentSlide = slide;
                    }
                }
                else
                {
                    // With no slide row selected, the scene shown by the grid becomes the current
                    // scene and the current slide is cleared.
                    if (this.gridList.Group is GridListSceneTranslator grp)
                    {
                        ProjectProvider.CurrentScene = grp.Scene;
                    }
                    ProjectProvider.CurrentSlide = null;
                }

                // Raised after every push, so listeners can check CanCut, CanCopy and CanPaste
                // again for the new selection.
                if (this.ClipboardChanged != null)
                    ClipboardChanged(this, EventArgs.Empty);
            }
            finally
            {
                this.selectingslide = false;
            }
        }

        /// <summary>
        /// Releases the message subscription, the project handlers, the static Instance and the
        /// scene translator.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                undoManagerSubscription?.Dispose();
                Unbind();
                Instance = null!;
                DisposeScene();
            }
        }

        /// <summary>
        /// True only for a real row, not for no selection or the EmptyDisplayItem placeholder.
        /// </summary>
        private bool IsSomethingSelected() =>
            GridList.SelectedItem is IGridListItem item && item is not EmptyDisplayItem;

        /// <summary>
        /// Copies only the slide in SelectedItem. If it is not already current, that slide is made
        /// current before copying, and focus then returns to the grid.
        /// </summary>
        public void Copy()
        {
            if (GridList.SelectedItem is GridListSlideTranslator glst)
            {
                var slide = glst.Slide;
                if (slide is not null)
                {
                    if (ProjectProvider.CurrentSlide != slide)
                    {
                        SelectCurrentSlideInProject();
                    }
                    (slide.Slides as ISlides)?.Copy(slide);
                }
                ParentForm.ActiveControl = gridList;
            }
        }

        public bool CanCopy => IsSomethingSelected();

        /// <summary>
        /// Duplicate is Copy followed by Paste, so it overwrites what the clipboard held before.
        /// </summary>
        public void Duplicate()
        {
            this.Copy();
            this.Paste(PasteFormatting.All);
        }

        public bool CanDuplicate => IsSomethingSelected();

        /// <summary>
        /// Runs in one undo group. Result slides and drawing slides are refused with a warning, and
        /// other slides go into the current scene. The method returns true whether or not anything
        /// was pasted.
        /// </summary>
        public bool Paste(PasteFormatting pasteFormatting)
        {
            using (StoryFile.CurrentProject.UndoManager.BeginUndoGrouping(Resources.Paste))
            {
                var dataObject = ClipboardEx.GetDataObject();
                if (dataObject is not null)
                {
                    if (dataObject.ContainsSlides())
                    {
                        if (QuestionBankScene.DataContainsResultSlide(dataObject))
                        {
                            MessageBoxEx.ShowWarning(Shared.Properties.Resources.CantInsertResultInQuestionBank);
                        }
                        else if (QuestionBankScene.DataContainsDrawSlide(dataObject))
                        {
                            MessageBoxEx.ShowWarning(Shared.Properties.Resources.CantInsertDrawingQuestionBank);
                        }
                        else if (ProjectProvider.CurrentScene is not null)
                        {
                            ProjectProvider.CurrentScene.Slides.Paste(dataObject, pasteFormatting);
                        }
                    }

                    if (ParentForm is not null)
                    {
                        ParentForm.ActiveControl = gridList;
                    }
                }
            }
            return true;
        }

        public bool CanPaste
        {
            get
            {
                // Any exception while reading the clipboard gives false. CanPaste is also true for
                // result or drawing slides, which Paste then refuses with a warning.
                var result = false;
                try
                {
                    var dataObject = ClipboardEx.GetDataObject();
                    if (dataObject is not null)
                    {
                        if(dataObject.ContainsSlides())
                        {
                            result = true;
                        }
                    }
                }
                catch
                {
                    result = false;
                }

                return result;
            }
        }

        public void Cut()
        {
            if (GridList.SelectedItem is GridListSlideTranslator glst)
            {
                var slide = glst.Slide;
                if (slide is not null && slide.Slides is not null)
                {
                    // The cut runs in its own undo group so it can be undone as one step.
                    using (StoryFile.CurrentProject.UndoManager.BeginUndoGrouping(Resources.Cut))
                    {
                        (slide.Slides as ISlides)?.Cut(slide);
                    }
                }
                ParentForm.ActiveControl = gridList;
            }
        }

        public bool CanCut => IsSomethingSelected();

        /// <summary>
        /// Raised from SelectCurrentSlideInProject each time the grid's selection is pushed to the
        /// project.
        /// </summary>
        public event EventHandler? ClipboardChanged;
}
