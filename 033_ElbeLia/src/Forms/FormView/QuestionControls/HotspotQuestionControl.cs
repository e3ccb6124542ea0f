/*
 * Edits a hotspot question: a hotspot editor fills the left panel, the choices grid fills the
 * right, and a feedback grid sits in the bottom panel. The selection in the hotspot editor and the
 * selection in the choices grid follow each other through event handlers in both directions. The
 * control also acts as an IImageContext so that slide shapes can paint into an off-screen
 * thumbnail. That thumbnail is rendered on a BackgroundWorker whenever UpdateControls runs, the
 * question text box loses focus or the side panel updates; it is stored as Image, and the hotspot
 * editor is then refreshed. FixSize and the minimum-width properties keep the left panel at least
 * SplitterLeftMin wide and the right side at least AbsoluteMinRightWidth wide, and
 * UpdateFeedbackList shows columns and sizes the bottom panel to fit the feedback and score types.
 */
namespace ElbeLia.Forms.FormView.QuestionControls
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    using Zaldaren.Design;
    using Zaldaren.Drawing;
    using Zaldaren.Drawing.Imaging;
    using Zaldaren.Drawing.Theme;
    using Zaldaren.Enums;
    using Zaldaren.Model.Text.TextStyles;
    using ElbeLia.Forms.FormView.GridListTranslators;
    using ElbeLia.Properties;
    using Resources = ElbeLia.Properties.Resources;
    using ElbeLia.Shapes;
    using ElbeLia.Shapes.Interactions;
    using Zaldaren.Translation;
    using Zaldaren.Windows.Forms;

    /// <summary>
    /// Most IImageContext members return fixed, empty or null values, or do nothing. The exceptions
    /// are the paint-state flags, StageSize and ViewPort (read from the current slide), and the
    /// Invalidate and PointToClient pass-throughs at the end of the class.
    /// </summary>
    public sealed class HotspotQuestionControl : QuestionControlBase, IImageContext
    {
        #region Constants

        /// <summary>
        /// Floor for the left panel width in MaximizeGridBasedOnThumbWidth and FixSize, and also
        /// the value returned for MinimumMainPanelHeight.
        /// </summary>
        private const int SplitterLeftMin = 330;
        /// <summary>
        /// AbsoluteMinRightWidth chooses between these two right-side minimums based on the
        /// feedback type.
        /// </summary>
        private const int AbsoluteMinRightWidthDefault = 300;
        private const int AbsoluteMinRightWidthChoiceFeedback = 460;

        #endregion

        #region Fields

        /// <summary>
        /// Hotspot editor docked in PanelLeftOfMain. It is created once in the constructor with
        /// this control as its owner and is disposed in Dispose.
        /// </summary>
        private readonly HotspotQuestionHotspotControl hc;
        /// <summary>
        /// Correct-points spinner column. It is created in InitFeedbackGridList, placed in the grid
        /// by AddGridListFeedbackColumns, and shown only when both scoring and feedback are
        /// question-level.
        /// </summary>
        private GridListColumn columnoppositepoints;
        /// <summary>
        /// Latest rendered thumbnail, or null before the first render finishes. UpdateThumbTask
        /// swaps in each new image and disposes the old one.
        /// </summary>
        private Image slideImage;
        private bool isfreeform;
        /// <summary>
        /// Set when a render request arrives while another render is running, so that one more
        /// render follows.
        /// </summary>
        private bool skipped;
        /// <summary>
        /// True while a render is in progress. It is read and set under thumbLock.
        /// </summary>
        private bool updating;
        private readonly object thumbLock = new object();

        private System.ComponentModel.IContainer components;
        private Zaldaren.Windows.Forms.Metro.MetroComboBox comboBoxSubmit;
        private Zaldaren.Windows.Forms.Metro.MetroLabel labelSubmit;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// At this point the control is not yet Created, so the FixSize call here does nothing; the
        /// real split is applied later from OnLoad and the size-change handlers.
        /// </summary>
        public HotspotQuestionControl(IInteractionBaseShape interaction)
            : base(interaction)
        {
            // Runs first so that the designer-created panels and grids exist before they are
            // configured below.
            this.InitializeComponent();

            this.labelChoices.Text = Resources.HotspotQuestionControlLabelChoices;

            this.PanelLeftOfMain.Padding = new Padding(1, 0, 0, 0);

            this.hc = new HotspotQuestionHotspotControl(this);
            this.PanelLeftOfMain.Controls.Add(this.hc);
            this.hc.Dock = DockStyle.Fill;
            this.hc.SelectedChoiceChanged += this.HcSelectedChoiceChanged;
            this.hc.DeletePressed += this.HcDeletePressed;

            this.PanelLeftOfMain.Width = 450;
            this.SplitterLeft.Show();
            this.SplitterLeft.MinSize = SplitterLeftMin;
            // MinExtra holds the right side at its minimum while the splitter is dragged; FixSize
            // resets it because the minimum changes with the feedback type.
            this.SplitterLeft.MinExtra = this.AbsoluteMinRightWidth;

            this.ChoicesGridList.SelectedItemChanged += this.ChoicesGridListSelectedItemChanged;

            this.PanelLeftOfMain.Show();
            this.FixSize();

            // This first UpdateControls call already starts a thumbnail render. It happens before
            // the Leave handler is attached.
            this.UpdateControls(false);
            this.TextBoxQuestion.Leave += this.TextBoxQuestionLeave;

            // The top panel is only kept for HotspotInteraction; any other interaction type hides
            // it.
            if (!(interaction is HotspotInteraction))
            {
                this.PanelTopHidden.Hide();
            }
        }

        #endregion

        #region IImageContext Members

        /// <summary>
        /// Each read returns a new empty list, so no guides are ever offered to painting code.
        /// </summary>
        public IList<IGuide> VerticalGuides
        {
            get
            {
                return new List<IGuide>();
            }
        }

        public IList<IGuide> HorizontalGuides
        {
            get
            {
                return new List<IGuide>();
            }
        }

        /// <summary>
        /// The Matrix property returns null, while GetMatrix at the end of the class returns a new
        /// identity matrix.
        /// </summary>
        System.Drawing.Drawing2D.Matrix IImageContext.Matrix
        {
            get
            {
                return null;
            }
        }

        Graphics IImageContext.CreateGraphics()
        {
            return null;
        }

        public void InlineEdit(EditEventArgs e)
        {
        }

        void IImageContext.NotifyEvent(string eventName, object extraInfo)
        {
        }

        /// <summary>
        /// Reads the project's current slide, not Interaction.Slide, which the thumbnail render
        /// uses. Returns SizeF.Empty when no slide is current.
        /// </summary>
        public SizeF StageSize
        {
            get
            {
                if (ProjectProvider.CurrentSlide == null)
                {
                    return SizeF.Empty;
                }

                return ProjectProvider.CurrentSlide.Size;
            }
        }

        /// <summary>
        /// Like StageSize, it is empty when there is no current slide. GetClipRectangle returns
        /// this value.
        /// </summary>
        public RectangleF ViewPort
        {
            get
            {
                if (ProjectProvider.CurrentSlide == null)
                {
                    return RectangleF.Empty;
                }

                return ProjectProvider.CurrentSlide.ViewPort;
            }
        }

        float IImageContext.Scale
        {
            get
            {
                return 1;
            }
        }

        public Point ScrollPosition
        {
            get
            {
                return new Point(0, 0);
            }
        }

        public void HoverChanged(LayerEventArgs e)
        {
        }

        public HoverState Hover
        {
            get
            {
                return HoverState.None;
            }
        }

        /// <summary>
        /// Bit flags, changed one flag at a time through SetPaintState or replaced whole through
        /// the PaintState property.
        /// </summary>
        private PaintState paintstate = PaintState.Default;

        Cursor IImageContext.Cursor
        {
            get
            {
                return Cursors.Default;
            }

            set
            {
            }
        }

        void IImageContext.Invalidate(Rectangle rc)
        {
        }

        void IImageContext.Invalidate(Region rgn)
        {
        }

        void IImageContext.Resize()
        {
        }

        bool IImageContext.ShowSmartGuides
        {
            get
            {
                return false;
            }
        }

        public bool ShowSnapGuides
        {
            get
            {
                return false;
            }
        }

        bool IImageContext.SnapToGrid
        {
            get
            {
                return false;
            }
        }

        bool IImageContext.SnapToObjects
        {
            get
            {
                return false;
            }
        }

        SizeF IImageContext.GridSpacing
        {
            get
            {
                return SizeF.Empty;
            }
        }

        public IThemeColors ThemeColorsOverride
        {
            get
            {
                return null;
            }
        }

        public IThemeFonts ThemeFontsOverride
        {
            get
            {
                return null;
            }
        }

        public ITextStyles TextStylesOverride
        {
            get
            {
                return null;
            }
        }

        public bool HideBackgroundGraphics
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// True until FixSize first runs while Created, which applies the default two-thirds split
        /// once.
        /// </summary>
        private bool initialSizeChange = true;

        public void SelectionChanged(LayerSelectionEventArgs e)
        {
        }

        public void Changed(LayerEventArgs e)
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        void IImageContext.SetPaintState(PaintState state, bool value)
        {
            // Example: with value true, flag A is ORed in; with value false, A is removed with AND
            // NOT, and all other flags stay unchanged.
            this.paintstate = value ? this.paintstate | state : this.paintstate & ~state;
        }

        PaintState IImageContext.PaintState
        {
            get
            {
                return this.paintstate;
            }

            set
            {
                this.paintstate = value;
            }
        }

        /// <summary>
        /// Adds InBackgroundThread to the caller's state on every call and never reads the
        /// paintstate field.
        /// </summary>
        void IImageContext.GetPaintState(ref PaintState state)
        {
            state |= PaintState.InBackgroundThread;
        }

        Layers IImageContext.Layers
        {
            get
            {
                return null;
            }
        }

        void IImageContext.AddDragRects(IList<DragRectangle> dragRects)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// The right-side minimum is wider (460 instead of 300) only for question-level (ByInteraction) feedback. A null
        /// interaction falls back to the default of 300.
        /// </summary>
        int AbsoluteMinRightWidth
        {
            get
            {
                if (this.Interaction == null || this.Interaction.FeedbackType != InteractionFeedbackType.ByInteraction)
                {
                    return AbsoluteMinRightWidthDefault;
                }

                return AbsoluteMinRightWidthChoiceFeedback;
            }
        }

        protected override IGridListItem EmptyItem
        {
            get
            {
                // A new empty placeholder item is created on each read.
                return new EmptyHotspotDisplayItem();
            }
        }

        /// <summary>
        /// Setting true hides the top panel and recomputes the minimum size. Setting false only
        /// stores the flag and does not show the panel again.
        /// </summary>
        public bool IsFreeForm
        {
            get
            {
                return this.isfreeform;
            }

            set
            {
                this.isfreeform = value;

                if (this.isfreeform)
                {
                    this.PanelTopHidden.Visible = false;
                    this.UpdateMinimumSize();
                }
            }
        }

        protected override string ValidationChoiceCountMessage
        {
            get
            {
                return Resources.QuestionMustIncludeHotSpot;
            }
        }

        public HotspotQuestionHotspotControl HotspotControl
        {
            get
            {
                return this.hc;
            }
        }

        public override bool ShouldShowMediaPanel
        {
            get
            {
                return false;
            }
        }

        public override string DisplayName
        {
            get
            {
                return Resources.HotspotQuestion;
            }
        }

        /// <summary>
        /// Assigned from the background render thread and may be null until the first render
        /// completes.
        /// </summary>
        public Image Image
        {
            get
            {
                return this.slideImage;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Leaving the question text box starts a fresh thumbnail render.
        /// </summary>
        private void TextBoxQuestionLeave(object sender, EventArgs e)
        {
            this.UpdateThumb();
        }

        protected override void OnPanelBottomSizeChanged()
        {
            base.OnPanelBottomSizeChanged();
            this.FixSize();
        }

        protected override void UpdateQuestionSidePanel()
        {
            base.UpdateQuestionSidePanel();

            this.UpdateThumb();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Starts the right panel at half the width of the top panel, then lets FixSize enforce
            // the minimums.
            this.PanelRight.Width = this.PanelTopHidden.Width / 2;
            this.FixSize();
        }

        private void ChoicesGridListSelectedItemChanged(object sender, EventArgs e)
        {
            // The as cast gives null for items that are not choice translators, such as the empty
            // placeholder, which clears the editor's selection.
            this.hc.SelectedChoice = this.ChoicesGridList.SelectedItem as GridListChoiceTranslator;
        }

        private void HcSelectedChoiceChanged(object sender, EventArgs e)
        {
            // A null selection in the editor leaves the grid selection as it is, so only actual
            // choices are pushed to the grid.
            if (this.hc.SelectedChoice != null)
            {
                this.ChoicesGridList.SelectedItem = this.hc.SelectedChoice;
            }
        }

        /// <summary>
        /// Delete in the hotspot editor removes the selected choice from the grid's group, and the
        /// grid is then redrawn to drop its row.
        /// </summary>
        private void HcDeletePressed(object sender, EventArgs e)
        {
            if (this.hc.SelectedChoice != null)
            {
                this.ChoicesGridList.Group.RemoveItem(this.hc.SelectedChoice);
                this.ChoicesGridList.UpdateGrid();
            }
        }

        protected override void OnInteractionTranslatorItemCorrectChanged(object sender, EventArgs e)
        {
            base.OnInteractionTranslatorItemCorrectChanged(sender, e);
            // Changing whether a choice is correct changes how it is drawn, so the hotspot panel
            // is redrawn.
            this.HotspotControl.RefreshPanel();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Runs before FixSize, so FixSize can widen the left panel back if the right side
            // falls below its minimum.
            this.MaximizeGridBasedOnThumbWidth();
            this.FixSize();
        }

        /// <summary>
        /// When the hotspot editor is wider than it needs, the left panel shrinks to DesiredWidth,
        /// but never below 330, and the grid gets the freed width. Example: editor width 600 and
        /// DesiredWidth 250 give a left panel of 330.
        /// </summary>
        private void MaximizeGridBasedOnThumbWidth()
        {
            if (this.HotspotControl != null
                && this.HotspotControl.Width > this.HotspotControl.DesiredWidth)
            {
                this.PanelLeftOfMain.Width = Math.Max(SplitterLeftMin, this.HotspotControl.DesiredWidth);
            }
        }

        /// <summary>
        /// Only acts once the control is Created. Example: Width 900 under question-level feedback
        /// sets the minimum right width to 460. The default split of 600 leaves 300, which is less
        /// than 460, so the left panel becomes 440. Later, if PanelMain is narrower than 460 at
        /// Width 700, the left panel becomes max(240, 330) = 330.
        /// </summary>
        private void FixSize()
        {
            if (this.Created)
            {
                if (this.initialSizeChange)
                {
                    var defaultWidth = (this.Width / 3) * 2;
                    if (this.Width - defaultWidth < this.AbsoluteMinRightWidth)
                    {
                        defaultWidth = this.Width - this.AbsoluteMinRightWidth;
                    }

                    this.panelLeftOfMain.Width = defaultWidth;
                    this.MaximizeGridBasedOnThumbWidth();

                    this.initialSizeChange = false;
                }

                if (this.PanelMain.Width < this.AbsoluteMinRightWidth)
                {
                    this.panelLeftOfMain.Width = Math.Max(this.Width - this.AbsoluteMinRightWidth, SplitterLeftMin);
                }

                this.SplitterLeft.MinExtra = this.AbsoluteMinRightWidth;

                // Recomputed last so that MinimumWidth reflects the final left panel width.
                this.UpdateMinimumSize();
            }
        }

        protected override int MinimumMainPanelHeight
        {
            get
            {
                return SplitterLeftMin;
            }
        }

        /// <summary>
        /// Example: a left panel of 440 plus a right minimum of 460 gives 900; the result never
        /// falls below 680.
        /// </summary>
        protected override int MinimumWidth
        {
            get
            {
                return Math.Max(680, this.panelLeftOfMain.Width + this.AbsoluteMinRightWidth);
            }
        }

        protected override void InitGridList()
        {
            base.InitGridList();

            this.ColumnChoice.Title = Resources.GridListColumnHeaderHotspotName;
            // Hotspots are added in the editor rather than by fixed rows, so the grid grows with
            // the choices and rows cannot be reordered by dragging.
            this.ChoicesGridList.UseFixedRowCount = false;
            this.ChoicesGridList.AllowDragDrop = false;
        }

        protected override void InitFeedbackGridList()
        {
            base.InitFeedbackGridList();

            // The DataID set here is the key UpdateFeedbackList matches to show or hide this
            // column. The fixed width of 60 is replaced by 100 just below.
            this.columnoppositepoints = new GridListColumn(
                Resources.GridListColumnNameCorrectPoints,
                "dataIDInteractionOppositePoints",
                GridListItemDisplayType.Spinner,
                60,
                GridListColumnWidthType.Fixed) { CenterText = true };

            this.ColumnFeedbackPoints.Width = 100;
            this.columnoppositepoints.Width = 100;
        }

        /// <summary>
        /// Column order: title, feedback, correct points, then the standard points column, which
        /// UpdateFeedbackList may rename to Incorrect. InitFeedbackGridList must run first, or the
        /// correct-points entry is null.
        /// </summary>
        protected override void AddGridListFeedbackColumns()
        {
            var columns = new List<GridListColumn>
                              {
                                  this.ColumnFeedbackTitle,
                                  this.ColumnFeedbackFeedback,
                                  this.columnoppositepoints,
                                  this.ColumnFeedbackPoints
                              };

            this.columnoppositepoints.CenterText = true;

            this.FeedbackGridList.Columns = columns.ToArray();
        }

        /// <summary>
        /// Every call starts a new thumbnail render, so frequent updates rely on the skipped flag
        /// to merge overlapping renders.
        /// </summary>
        public override void UpdateControls(bool historyChange)
        {
            base.UpdateControls(historyChange);

            if (this.HotspotControl != null)
            {
                this.HotspotControl.UpdateEnabledControls();
            }

            this.UpdateThumb();
        }

        /// <summary>
        /// A new BackgroundWorker is created for each request and disposed in its completion
        /// handler. No render is started once the control is disposed.
        /// </summary>
        private void UpdateThumb()
        {
            if (!this.IsDisposed)
            {
                var wt = new System.ComponentModel.BackgroundWorker
                {
                    WorkerReportsProgress = false
                };

                wt.DoWork += this.WtDoWork;
                wt.RunWorkerCompleted += this.wt_RunWorkerCompleted;
                wt.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Exceptions from the render reach this handler through e.Error; they are written to the
        /// trace and not rethrown.
        /// </summary>
        private void wt_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                System.Diagnostics.Trace.TraceError(e.Error.ToString());
            }

            ((System.ComponentModel.BackgroundWorker)sender).Dispose();
        }

        private void WtDoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            this.UpdateThumbTask();
        }

        /// <summary>
        /// Regenerates the thumbnail on a BackgroundWorker thread. If a render is already running,
        /// the request is only flagged in skipped and replayed once the current render finishes, so
        /// overlapping requests collapse into a single extra render instead of stacking up. The
        /// updating flag is checked and set under a lock, so only one render runs at a time.
        /// </summary>
        private void UpdateThumbTask()
        {
            lock (this.thumbLock)
            {
                if (this.updating)
                {
                    this.skipped = true;
                    return;
                }

                this.updating = true;
            }

            try
            {
                // The slide size comes from the interaction's own slide and sets the clip bounds
                // for the painted image.
                if (this.hc != null)
                {
                    var slidesize = this.Interaction.Slide.Size;
                    var sliderect = new Rectangle(0, 0, slidesize.Width, slidesize.Height);
                    DrawingHelper.ShrinkRectangleToFit(new Rectangle(0, 0, 400, 400), sliderect);

                    Image newImage;
                    // All painting happens inside the GdiSafeLock scope; the using block releases
                    // it even when painting throws.
                    using (GdiSafeLock.Enter())
                    {
                        newImage = ImagePainter.PaintToImage(
                            graphics =>
                            {
                                // Clearing to transparent leaves any area the slide does not paint
                                // see-through in the thumbnail.
                                graphics.Clear(Color.Transparent);

                                graphics.SetClip(new Rectangle(0, 0, slidesize.Width, slidesize.Height));
                                graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

                                var state = this.Interaction.Slide;
                                var theme = state.DrawingTheme;
                                // The background is drawn first and the shapes after it in
                                // collection order, so later shapes appear on top.
                                state.DrawBackground(graphics, sliderect, this.Interaction.Slide as IImageContext, theme, null, null);
                                foreach (var item in this.Interaction.Shapes)
                                {
                                    // Non-visual shapes and the freeform, oval and rectangle
                                    // clickable areas are skipped, so hotspot areas are not baked
                                    // into the image.
                                    if (!(item.IsNonVisual || item is IClickableAreaFreeformShape || item is IClickableAreaOvalShape || item is IClickableAreaRectangleShape))
                                    {
                                        // This control is passed as the image context, which is
                                        // why most of its IImageContext members return neutral
                                        // values.
                                        item.Layer.PaintTo(this, graphics, item.OverrideDrawingTheme(theme));
                                    }
                                }
                            },
                            out var _);
                    }

                    // The new image is stored before the old one is disposed, so the field never
                    // refers to a disposed image.
                    var oldImage = this.slideImage;
                    this.slideImage = newImage;
                    if (oldImage != null)
                    {
                        oldImage.Dispose();
                    }

                    this.hc.RefreshPanel();
                }
            }
            finally
            {
                // Runs even when painting throws, so a failed render does not block all later
                // renders. In that case the replay below is not reached.
                lock (this.thumbLock)
                {
                    this.updating = false;
                }
            }

            // The replayed render runs again on the same worker thread, after updating has been
            // cleared.
            if (this.skipped)
            {
                this.skipped = false;
                this.UpdateThumbTask();
            }
        }

        protected override void UpdateChoicesList()
        {
            foreach (var col in this.ChoicesGridList.Columns)
            {
                if (col.DataID == "dataIDInteractionText")
                {
                    // Under question-level feedback, the hotspot name column is fixed at 100 pixels to
                    // leave room for the other columns.
                    if (this.InteractionData.FeedbackType == InteractionFeedbackType.ByInteraction)
                    {
                        col.WidthType = GridListColumnWidthType.Fixed;
                        col.Width = 100;
                    }
                    else
                    {
                        col.WidthType = GridListColumnWidthType.Stretch;
                    }
                }
            }

            // The base rebuild runs after the name column's width type is set, so it uses the
            // chosen width.
            base.UpdateChoicesList();
        }

        /// <summary>
        /// Shows and sizes the feedback grid to match the feedback and score type. The bottom panel
        /// height is chosen per branch and applied at the end: 118 for per-choice scoring under
        /// per-choice feedback, 250 for per-choice feedback with more than one attempt, 162 for question-level feedback, and 206
        /// otherwise.
        /// </summary>
        protected override void UpdateFeedbackList()
        {
            var interaction = this.InteractionData;

            // The title is reset on every call so that the Incorrect title from the question-level
            // branch does not remain after the mode changes.
            this.ColumnFeedbackPoints.Title = Resources.ColumnFeedbackPointsTitle;

            var height = 206;
            if (interaction.FeedbackType == InteractionFeedbackType.ByChoice)
            {
                // Under per-choice feedback, default True/False feedback mode is always turned
                // off.
                interaction.FeedbackTranslator.DefaultFeedbackMode = false;

                if (interaction.ScoreType == InteractionScoreType.ByChoice)
                {
                    height = 118;
                }
                else if (interaction.Attempts != InteractionAttempts.One)
                {
                    height = 250;
                }

                this.PanelBottom.Show();
                this.Padding = new Padding(0);

                GridListColumn col = null;
                var visibleFeedback = false;
                // In this branch, the feedback column is shown only if per-choice feedback is
                // supported, the points column is shown only under question-level scoring, and the
                // correct-points column is always hidden.
                foreach (var c in this.FeedbackGridList.Columns)
                {
                    if (c.DataID == "dataIDInteractionFeedback")
                    {
                        if ((interaction.SupportedFeedbackTypes & InteractionFeedbackType.ByChoice) != 0)
                        {
                            c.Visible = interaction.FeedbackType == InteractionFeedbackType.ByChoice;
                            visibleFeedback = c.Visible;
                        }
                    }
                    else if (c.DataID == "dataIDInteractionPoints")
                    {
                        if ((interaction.SupportedScoreTypes & InteractionScoreType.ByInteraction) != 0)
                        {
                            c.Visible = interaction.ScoreType == InteractionScoreType.ByInteraction;
                            col = c;
                        }
                    }
                    else if (c.DataID == "dataIDInteractionOppositePoints")
                    {
                        c.Visible = false;
                    }
                }

                if (col != null)
                {
                    // The points column keeps a fixed width when it shares the grid with a visible
                    // feedback column, and stretches to fill the row otherwise.
                    col.WidthType = visibleFeedback ? GridListColumnWidthType.Fixed : GridListColumnWidthType.Stretch;
                }
            }
            else if (interaction.FeedbackType == InteractionFeedbackType.None && interaction.ScoreType != InteractionScoreType.ByInteraction)
            {
                // With no feedback and no question-level scoring the bottom panel is hidden, and
                // 14 pixels of bottom padding take its place. The height of 206 is still assigned
                // at the end.
                this.PanelBottom.Hide();
                this.Padding = new Padding(0, 0, 0, 14);
            }
            else
            {
                this.PanelBottom.Show();
                this.Padding = new Padding(0);

                GridListColumn col = null;
                var visibleFeedback = false;

                // Set to false to ensure that the Show default True/False feedback setting
                // is NOT on when not in the correct feedback mode.
                interaction.FeedbackTranslator.DefaultFeedbackMode = interaction.FeedbackType == InteractionFeedbackType.ByInteraction;

                if (interaction.FeedbackType == InteractionFeedbackType.ByInteraction)
                {
                    if (this.InteractionData.Attempts == InteractionAttempts.One)
                    {
                        height = 162;
                    }
                    else
                    {
                        // This branch is entered only when FeedbackType is ByInteraction, so the
                        // condition always gives 162.
                        height = this.InteractionData.FeedbackType == InteractionFeedbackType.ByInteraction ? 162 : 206;
                    }
                }

                foreach (var c in this.FeedbackGridList.Columns)
                {
                    if (c.DataID == "dataIDInteractionFeedback")
                    {
                        if ((interaction.SupportedFeedbackTypes & InteractionFeedbackType.ByChoice) != 0)
                        {
                            // Here the feedback column is tied to question-level feedback,
                            // although the guarding check still tests support for per-choice
                            // feedback.
                            c.Visible = interaction.FeedbackType == InteractionFeedbackType.ByInteraction;
                            visibleFeedback = c.Visible;
                        }
                    }
                    else if (c.DataID == "dataIDInteractionPoints")
                    {
                        if ((interaction.SupportedScoreTypes & InteractionScoreType.ByInteraction) != 0)
                        {
                            c.Visible = interaction.ScoreType == InteractionScoreType.ByInteraction;
                            col = c;
                        }
                    }
                    else if (c.DataID == "dataIDInteractionOppositePoints")
                    {
                        // Under question-level feedback and scoring, the grid shows both a
                        // correct-points column and an incorrect-points column. The existing
                        // points column is renamed to Incorrect for this case.
                        if (interaction.ScoreType == InteractionScoreType.ByInteraction && interaction.FeedbackType == InteractionFeedbackType.ByInteraction)
                        {
                            this.ColumnFeedbackPoints.Title = Resources.ColumnIncorrectPoints;
                            c.Visible = true;
                        }
                        else
                        {
                            c.Visible = false;
                        }
                    }
                }

                if (col != null)
                {
                    col.WidthType = visibleFeedback ? GridListColumnWidthType.Fixed : GridListColumnWidthType.Stretch;
                }

                // Only this branch redraws the feedback grid after changing column visibility.
                this.FeedbackGridList.UpdateGrid();
            }

            // The height chosen in any branch is applied here, including when the panel is hidden.
            this.PanelBottom.Height = height;
        }
        #endregion

        /// <summary>
        /// Disposes the designer components, the hotspot editor and the current thumbnail, then the
        /// base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            if (disposing)
            {
                if (this.hc != null)
                {
                    this.hc.Dispose();
                }

                if (this.slideImage != null)
                {
                    this.slideImage.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #region Region

        /// <summary>
        /// Designer layout: the submit combo box and its label are added to panelBelowMain,
        /// localized values are applied from the resource manager, and auto-scaling is turned off.
        /// Layout stays suspended until every control is set up.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(HotspotQuestionControl));
            this.comboBoxSubmit = new Zaldaren.Windows.Forms.Metro.MetroComboBox();
            this.labelSubmit = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.panelBelowMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelQuestion
            // 
            resources.ApplyResources(this.labelQuestion, "labelQuestion");
            // 
            // labelChoices
            // 
            resources.ApplyResources(this.labelChoices, "labelChoices");
            // 
            // panelBelowMain
            // 
            resources.ApplyResources(this.panelBelowMain, "panelBelowMain");
            this.panelBelowMain.Controls.Add(this.labelSubmit);
            this.panelBelowMain.Controls.Add(this.comboBoxSubmit);
            // 
            // panelLeftOfMain
            // 
            resources.ApplyResources(this.panelLeftOfMain, "panelLeftOfMain");
            // 
            // comboBoxSubmit
            // 
            resources.ApplyResources(this.comboBoxSubmit, "comboBoxSubmit");
            this.comboBoxSubmit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSubmit.FormattingEnabled = true;
            this.comboBoxSubmit.Name = "comboBoxSubmit";
            // 
            // labelSubmit
            // 
            resources.ApplyResources(this.labelSubmit, "labelSubmit");
            this.labelSubmit.Name = "labelSubmit";
            // 
            // HotspotQuestionControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Name = "HotspotQuestionControl";
            this.panelBelowMain.ResumeLayout(false);
            this.panelBelowMain.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        #region Interface Methods

        /// <summary>
        /// Invalidate and PointToClient pass straight through to the control; the other Invalidate
        /// overloads do nothing.
        /// </summary>
        void IImageContext.Invalidate() { this.Invalidate(); }
        Point IImageContext.PointToClient(Point p) { return this.PointToClient(p); }
        /// <summary>
        /// A new identity matrix is returned on each call, unlike the Matrix property, which
        /// returns null.
        /// </summary>
        System.Drawing.Drawing2D.Matrix IImageContext.GetMatrix() { return new System.Drawing.Drawing2D.Matrix(); }
        /// <summary>
        /// The clip rectangle is the current slide's viewport, or empty when no slide is current.
        /// </summary>
        RectangleF IImageContext.GetClipRectangle() { return this.ViewPort; }

        #endregion
    }
}
