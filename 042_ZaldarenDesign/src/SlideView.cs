using System;
using System.Windows.Forms;
using Zaldaren.Design.ThreeSixtyDegreeMedia;
using Zaldaren.Design.Timeline.Presenter;
using Zaldaren.Design.UI;
using Zaldaren.Design.UI.Ribbon;

namespace Zaldaren.Design;

/// <summary>
/// The view a slide (or layout, master or shape state) is edited in: its stage, the in-place text
/// editor open on it, the box its notes are edited in, and the 360° media editor when one is shown.
/// The program's view derives from it, supplies its own stage and shows the notes box in its notes tab.
/// </summary>
public partial class SlideView : UserControl
{
    private IShapeContainer slide;
    private Stage stage;
    private TimelinePresenter timeline;
    private SlideMasterStrip strip;
    private Panel stripPanel;

    /// <summary>
    /// The box the current slide's notes are edited in: it shows the slide's notes, and hands its
    /// edited text back to the slide when it loses the focus and before another slide is shown.
    /// </summary>
    protected readonly NotesTextPane richTextBoxSlideNote;

    /// <summary>The notes box's document state as loaded from the slide, to tell an edit from none.</summary>
    private string loadedNotesState;

    public SlideView()
    {
        richTextBoxSlideNote = new NotesTextPane { Dock = DockStyle.Fill };
        richTextBoxSlideNote.Leave += (_, _) => StoreNotes(slide as ISlide);
        InitializeLayout();
        InplaceEditor = new TextEditor(new TextHost(this));
        InplaceEditor.Control.Control.Visible = false;
        InplaceEditor.Control.Control.VisibleChanged += (_, _) => OnInplaceEditorVisibleChanged();
    }

    /// <summary>
    /// The setup or teardown of the 360° media editor's UI that the next change of the slide view's
    /// mode is to run.
    /// </summary>
    protected ThreeSixtyDegreeMediaEditorUiOperation threeSixtyDegreeMediaEditorUiPendingOperation;

    /// <summary>Raised after <see cref="Slide"/> changed.</summary>
    public event EventHandler SlideChanged;

    /// <summary>The stage the slide is drawn and edited on, made on first use.</summary>
    public Stage Stage => stage ??= InitStage();

    private Stage InitStage()
    {
        var created = CreateStageInstance();
        created.SlideView = this;
        return created;
    }

    /// <summary>The stage's zoom in percent (100 is actual size).</summary>
    public float ZoomPercent => Stage.ZoomPercent;

    /// <summary>
    /// The strip of masters and layouts shown beside the stage in the master view, made on first use.
    /// </summary>
    public SlideMasterStrip Strip => strip ??= CreateMasterStripInstance();

    /// <summary>
    /// Shows the master strip at the left of the view with the masters and layouts of the theme of
    /// <paramref name="slideBase"/> (the master or layout being edited), and selects it there.
    /// </summary>
    public void ShowStrip(ISlideBase slideBase)
    {
        if (stripPanel == null)
        {
            // The strip's width is its panel's (SlideMasterStrip.Width), so it fills a panel of its own.
            stripPanel = new Panel { Dock = DockStyle.Left, Width = 200 };
            Strip.Dock = DockStyle.Fill;
            stripPanel.Controls.Add(Strip);
            Controls.Add(stripPanel);
        }

        if (slideBase?.Theme != null)
        {
            Strip.Theme = slideBase.Theme;
        }

        stripPanel.Show();
        if (Strip.Project?.ShapeContainer is ISlide)
        {
            Strip.SelectCurrentSlide();
        }
    }

    /// <summary>
    /// Enters the master view from the slide view: the edits in progress are committed and the main
    /// window shows the master view (view 12), whose view change shows the master strip.
    /// </summary>
    public virtual void EnterMasterSlideView()
    {
        Commit(updateCurrentSlide: true, noMasterThumbsUpdate: false);
        SetMainFormView(Views.Master);
    }

    /// <summary>
    /// Leaves the master view for the slide view: the edits in progress are committed, the master
    /// strip is hidden and the main window shows the slide view (view 11).
    /// </summary>
    public virtual void ExitMasterSlideView()
    {
        Commit(updateCurrentSlide: true, noMasterThumbsUpdate: false);
        HideStrip();
        SetMainFormView(Views.Slide);
    }

    /// <summary>Hides the master strip (when the view leaves the master view).</summary>
    public void HideStrip() => stripPanel?.Hide();

    /// <summary>True while a video shape is previewed on the stage.</summary>
    public bool VideoPreviewing => stage?.VideoPreviewing == true;

    /// <summary>True while a web object is previewed on the stage.</summary>
    public bool WebObjectPreviewing => stage?.WebObjectPreviewing == true;

    /// <summary>Stops the video preview on the stage, if one runs.</summary>
    public void HideVideoPreview()
    {
        if (VideoPreviewing)
        {
            Stage.VideoPreview.HidePreview();
        }
    }

    /// <summary>The timeline of the edited slide, made on first use; null when the view makes none.</summary>
    public TimelinePresenter Timeline => timeline ??= DockTimeline(CreateTimelineInstance());

    /// <summary>True while the slide view or one of its controls has the input focus.</summary>
    public bool IsFocused => ContainsFocus;

    /// <summary>The slide being edited; null when none is.</summary>
    public virtual IShapeContainer Slide
    {
        get => slide;
        set
        {
            if (ReferenceEquals(slide, value))
            {
                return;
            }

            StoreNotes(slide as ISlide);
            Commit(updateCurrentSlide: false);
            slide = value;
            Stage.Slide = value;
            if (ProjectFile.TimelineService is { } timelineService)
            {
                // The timeline shows the objects of the slide (or of the slide that holds the layer) being edited.
                timelineService.TimeManagerController = (value as Zaldaren.Timeline.Model.ITimeManagerCollectionItem)?.TimeManagerController;
            }

            richTextBoxSlideNote.LoadNotes((slide as ISlide)?.Note);
            loadedNotesState = richTextBoxSlideNote.Document.State;
            OnSlideChanged(EventArgs.Empty);
        }
    }

    /// <summary>
    /// The in-place text editor of the stage: its text pane is shown over the shape whose text is
    /// edited (the editor's shape) and hidden while no text is edited.
    /// </summary>
    public ITextEditor InplaceEditor { get; protected set; }

    /// <summary>
    /// Opens the in-place editor on the text that the layer's shape edits (its text formatter):
    /// the text is loaded into the editor's pane, laid over the shape on the stage, and the editor
    /// becomes the formatter context's text editor. An edit open on another shape is committed first.
    /// </summary>
    internal void BeginTextEdit(ShapeLayer layer)
    {
        var formatter = layer.Shape?.GetTextFormatter(new Zaldaren.Drawing.Imaging.EditEventArgs(layer, 0, 0));
        if (formatter is null || ReferenceEquals(InplaceEditor.Shape, formatter))
        {
            return;
        }

        Commit(updateCurrentSlide: false);
        InplaceEditor.Shape = formatter;
        ((ILoadableTextEditor)InplaceEditor).LoadRtfOrState(formatter.EditText);
        formatter.IsEditing = true;
        formatter.NotifyEditing();

        var pane = InplaceEditor.Control.Control;
        var bounds = formatter.Location;
        var topLeft = Stage.StageToClient(System.Drawing.Point.Round(bounds.Location));
        var bottomRight = Stage.StageToClient(System.Drawing.Point.Round(new System.Drawing.PointF(bounds.Right, bounds.Bottom)));
        pane.Bounds = System.Drawing.Rectangle.FromLTRB(topLeft.X, topLeft.Y, bottomRight.X, bottomRight.Y);
        if (pane.Parent != Stage)
        {
            Stage.Controls.Add(pane);
        }

        pane.Show();
        pane.BringToFront();
        pane.Focus();
        FormatterContext.TextEditor = InplaceEditor;
    }

    /// <summary>
    /// Starts editing the text of the layer's shape in place (the layer takes the focus); false
    /// when the event names no shape layer or its shape can't be edited in place.
    /// </summary>
    public virtual bool InlineEdit(Zaldaren.Drawing.Imaging.EditEventArgs e)
    {
        if (e?.Layer is not ShapeLayer layer || layer.Shape is not { CanInlineEdit: true })
        {
            return false;
        }

        layer.InlineEdit('\0', null);
        return true;
    }

    /// <summary>The box the current slide's notes are edited in.</summary>
    public NotesTextPane NotesTextBox => richTextBoxSlideNote;

    /// <summary>
    /// Brings the notes box into view. This view shows no tabs, so the box takes the focus when it
    /// is shown; the program's view selects the notes tab it shows the box in.
    /// </summary>
    public virtual void SelectNotesTab()
    {
        if (richTextBoxSlideNote.Visible)
        {
            richTextBoxSlideNote.Focus();
        }
    }

    /// <summary>
    /// The view's own entry for the text context menu; this view has none (null), the program's
    /// view offers its variable references.
    /// </summary>
    public virtual Zaldaren.Windows.Forms.Ribbon.RibbonMenuItem GetCustomContextMenuItem() => null;

    /// <summary>
    /// Cancels the text editing in progress on the slide (the in-place editor's), for the given
    /// reason; an undo or redo that the editor can still do itself is left to it.
    /// </summary>
    public virtual void CancelEdit(CancelEditReason reason)
    {
        InplaceEditor?.CancelEdit(reason);
    }

    /// <summary>
    /// The editor hides its pane as it cancels the edit (an undo past the typing): the edit ends
    /// without its text going back to the shape, so a later Commit writes nothing.
    /// </summary>
    private void OnInplaceEditorVisibleChanged()
    {
        if (InplaceEditor is { Cancelled: true, Shape: { } shape } editor && !editor.Control.Control.Visible)
        {
            editor.Shape = null;
            if (FormatterContext.TextEditor == editor)
            {
                FormatterContext.TextEditor = null;
            }

            shape.IsEditing = false;
            shape.NotifyEdited();
        }
    }

    /// <summary>The 360° media editor shown in place of the stage; null while none is.</summary>
    public ThreeSixtyDegreeMediaEditor ThreeSixtyDegreeMediaEditor { get; protected set; }

    /// <summary>
    /// Ends the in-place editing: the edited text goes back to its shape (one undo step when it
    /// changed) and the editor's pane is hidden; then lets the edited slide's thumbnail update
    /// unless it is a master or layout whose thumbnails are to stay as they are.
    /// </summary>
    public virtual void Commit(bool updateCurrentSlide = true, bool noMasterThumbsUpdate = false)
    {
        var editor = InplaceEditor;
        if (editor?.Shape is { } shape)
        {
            editor.Shape = null;
            editor.Control.Control.Hide();
            if (FormatterContext.TextEditor == editor)
            {
                FormatterContext.TextEditor = null;
            }

            shape.IsEditing = false;
            var state = editor.Control.Document.State;
            if (state != shape.EditText)
            {
                using (var group = FormatterContext.BeginUndoGrouping(Properties.Resources.TypingTransationName))
                {
                    group.Add(shape);
                    shape.SetEditText(state, null, shape.ThemeColors, shape.ColorScheme);
                    shape.PlainText = editor.Control.Document.Text;
                }
            }

            shape.NotifyEdited();
        }

        if (updateCurrentSlide && Slide is ISlideBase slideBase && !(noMasterThumbsUpdate && slideBase is IBaseLayout))
        {
            slideBase.NotifyThumbnailChanged();
        }
    }

    /// <summary>
    /// Keeps the in-place editor open while the focus moves to another window (such as the AI
    /// writer) until the returned scope is disposed. The editor here ends through Commit (a click on
    /// the stage commits it), not on a change of focus, so the scope has nothing to hold off.
    /// </summary>
    public IDisposable SuppressInplaceEditorLostFocusCommit() => System.Reactive.Disposables.Disposable.Empty;

    /// <summary>Stops the slide's timeline playback and closes the preview laid over the stage.</summary>
    public virtual void CancelPreview()
    {
        timeline?.PausePlayback();
        stage?.HidePreview();
    }

    /// <summary>Ends the in-place editing and any preview, so that the slide is drawn afresh.</summary>
    public virtual void Reset()
    {
        Commit(updateCurrentSlide: true, noMasterThumbsUpdate: false);
        CancelPreview();
    }

    /// <summary>Shows the 360° media editor in place of the stage (main window view 14).</summary>
    public void SetupThreeSixtyDegreeMediaEditor()
    {
        threeSixtyDegreeMediaEditorUiPendingOperation = ThreeSixtyDegreeMediaEditorUiOperation.Setup;
        SetMainFormView(14);
    }

    /// <summary>Closes the 360° media editor and goes back to editing the slide (main window view 11).</summary>
    public void TeardownThreeSixtyDegreeMediaEditor()
    {
        threeSixtyDegreeMediaEditorUiPendingOperation = ThreeSixtyDegreeMediaEditorUiOperation.Teardown;
        SetMainFormView(11);
    }

    private static void SetMainFormView(int view)
    {
        if (Zaldaren.Windows.Forms.Forms.MainFormBase.Current is UI.MainForm mainForm)
        {
            mainForm.View = view;
        }
        else
        {
            Zaldaren.Windows.Forms.Forms.MainFormBase.CurrentView = view;
        }
    }

    /// <summary>Hands the notes box's text to <paramref name="notesSlide"/> as one undo step, when it differs from the slide's notes.</summary>
    private void StoreNotes(ISlide notesSlide)
    {
        if (notesSlide is null)
        {
            return;
        }

        var state = richTextBoxSlideNote.Document.State;
        if (state == loadedNotesState || state == notesSlide.Note)
        {
            return;
        }

        loadedNotesState = state;

        using (var group = FormatterContext.BeginUndoGrouping(Properties.Resources.SlideNotes))
        {
            group.Add(notesSlide);
            notesSlide.Note = state;
        }
    }

    protected virtual Stage CreateStageInstance() => new Stage();

    /// <summary>Makes the master strip; the program's slide view supplies its own.</summary>
    protected virtual SlideMasterStrip CreateMasterStripInstance() => new SlideMasterStrip(this);

    /// <summary>Makes the timeline presenter; the program's slide view supplies its own.</summary>
    protected virtual TimelinePresenter CreateTimelineInstance() => null;

    protected virtual void OnSlideChanged(EventArgs e) => SlideChanged?.Invoke(this, e);

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            InplaceEditor?.Dispose();
            InplaceEditor = null;
            richTextBoxSlideNote.Dispose();
            stage?.Dispose();
            stage = null;
            timeline?.Dispose();
            timeline = null;
            strip?.Dispose();
            strip = null;
        }

        base.Dispose(disposing);
    }
}

/// <summary>The 360° media editor UI change that a slide view runs at its next mode change.</summary>
public enum ThreeSixtyDegreeMediaEditorUiOperation
{
    None,
    Setup,
    Teardown,
}
