using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Design;
using Zaldaren.Design.Questions;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using Zaldaren.Model.Text;
using Zaldaren.Timeline.Interfaces.Model;
using ElbeLia.Forms.FormView.GridListTranslators;
using ElbeLia.Shapes;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using Resources = ElbeLia.Properties.Resources;
using IShape = Zaldaren.Design.IShape;

namespace ElbeLia.Forms.FormView.QuestionControls
{
    /// <summary>
    /// The form view's editor for one question: the question text on top, the choices grid in the
    /// middle (with an optional panel left of it and one below it) and the feedback grid at the
    /// bottom. Subclasses pick the columns, the validation rules and the extra controls of their
    /// question type.
    /// </summary>
    [ToolboxItem(false)]
    public class QuestionControlBase : BaseUserControl, IQuestionControl, ITextHostProvider
    {
        private const int DefaultMinimumWidth = 600;
        private const int DefaultMinimumMainPanelHeight = 200;

        protected MetroLabel labelQuestion;
        protected MetroLabel labelChoices;
        protected PanelEx panelMain;
        protected PanelEx panelBelowMain;
        protected PanelEx panelLeftOfMain;
        protected PanelEx panelBottom;

        private PanelEx panelTop;
        private PanelEx panelTopHidden;
        private PanelEx panelRight;
        private Splitter splitterLeft;
        private InteractionTextBox textBoxQuestion;
        private GridList choicesGridList;
        private GridList feedbackGridList;
        private MetroLabel labelValidation;

        private IInteractionBaseShape interaction;
        private GridListInteractionTranslator interactionData;
        private bool modalDialogWhileEditingText;

        public event EventHandler MinimumSizeChanged;

        /// <summary>
        /// Used by the designer-style constructors of the free-form controls; no interaction is
        /// bound.
        /// </summary>
        public QuestionControlBase()
        {
            InitializeComponent();
        }

        public QuestionControlBase(IInteractionBaseShape interaction)
        {
            InitializeComponent();
            this.interaction = interaction;
            InitGridList();
            InitFeedbackGridList();
            LoadInteraction();
            UpdateMinimumSize();
        }

        #region Properties

        /// <summary>
        /// The name of the question type, shown by the form view.
        /// </summary>
        public virtual string DisplayName => string.Empty;

        public IInteractionBaseShape Interaction => interaction;

        Zaldaren.Design.Shapes.IInteraction IQuestionControl.Interaction => interaction;

        /// <summary>
        /// The grid-list view of the interaction that both grids edit; rebuilt by SyncInteraction.
        /// </summary>
        public GridListInteractionTranslator InteractionData => interactionData;

        public IHyperlinkList Hyperlinks => interactionData?.Hyperlinks;

        public List<ITriggerBase> Triggers => interactionData?.Triggers;

        /// <summary>
        /// True while a modal dialog (such as the hyperlink dialog) is open over a text box of
        /// this control; the question text is not written back when the box loses focus to it.
        /// </summary>
        public bool ModalDialogWhileEditingText
        {
            get => modalDialogWhileEditingText;
            set => modalDialogWhileEditingText = value;
        }

        /// <summary>
        /// Whether the media panel right of the question text is shown when the question has media.
        /// </summary>
        public virtual bool ShouldShowMediaPanel => true;

        protected PanelEx PanelTop => panelTop;
        protected PanelEx PanelTopHidden => panelTopHidden;
        protected PanelEx PanelRight => panelRight;
        protected PanelEx PanelMain => panelMain;
        protected PanelEx PanelBelowMain => panelBelowMain;
        protected PanelEx PanelLeftOfMain => panelLeftOfMain;
        protected PanelEx PanelBottom => panelBottom;
        protected Splitter SplitterLeft => splitterLeft;
        protected InteractionTextBox TextBoxQuestion => textBoxQuestion;
        protected GridList ChoicesGridList => choicesGridList;
        protected GridList FeedbackGridList => feedbackGridList;

        protected GridListColumn ColumnCorrect { get; private set; }
        protected GridListColumn ColumnChoice { get; private set; }
        protected GridListColumn ColumnFeedback { get; private set; }
        protected GridListColumn ColumnPoints { get; private set; }
        protected GridListColumn ColumnFeedbackTitle { get; private set; }
        protected GridListColumn ColumnFeedbackFeedback { get; private set; }
        protected GridListColumn ColumnFeedbackPoints { get; private set; }

        /// <summary>
        /// The row shown by the choices grid while the question has no choices; none by default.
        /// </summary>
        protected virtual IGridListItem EmptyItem => null;

        /// <summary>
        /// The fewest choices with text that the question needs.
        /// </summary>
        protected virtual int ValidationChoiceCount => 1;

        protected virtual string ValidationChoiceCountMessage => ValidationChoiceCount == 1
            ? Resources.QuestionMustHaveOneChoice
            : string.Format(Resources.QuestionMustHaveXChoices, ValidationChoiceCount);

        protected virtual string ValidationCorrectChoiceMessage => Resources.SpecifyCorrectChoice;

        protected virtual int MinimumWidth => DefaultMinimumWidth;

        protected virtual int MinimumMainPanelHeight => labelChoices.Bottom + DefaultMinimumMainPanelHeight;

        #endregion

        #region Choice menu (FormViewChoicesMenu commands)

        private GridListChoiceTranslator SelectedChoice => choicesGridList.SelectedItem as GridListChoiceTranslator;

        public bool CanDeleteSelectedChoice => choicesGridList.Visible && SelectedChoice != null;

        public void DeleteSelectedChoice()
        {
            var choice = SelectedChoice;
            if (choice != null)
            {
                choicesGridList.Group.RemoveItem(choice);
                choicesGridList.UpdateGrid();
                UpdateValidation();
            }
        }

        public bool CanMoveSelectedChoice(bool up)
        {
            return choicesGridList.Visible && choicesGridList.AllowDragDrop && SelectedChoice != null && choicesGridList.CanMoveSelectedItems(up);
        }

        public void MoveSelectedChoice(bool up)
        {
            if (CanMoveSelectedChoice(up))
            {
                choicesGridList.MoveSelectedItems(up);
            }
        }

        /// <summary>
        /// An anchored choice keeps its place when the choices are shuffled.
        /// </summary>
        public bool CanAnchorSelectedChoice => choicesGridList.Visible && SelectedChoice?.Choice != null;

        public bool AnchorWillRemove => SelectedChoice is { Choice: not null } choice && (choice.Link & GridListItemLinkType.anchored) != 0;

        public string AnchorChoiceText => AnchorWillRemove ? Resources.RemoveAndAnchor : Resources.AndAnchorChoice;

        public void AnchorSelectedChoice()
        {
            var choice = SelectedChoice;
            if (choice?.Choice != null)
            {
                choice.Link = AnchorWillRemove ? GridListItemLinkType.none : GridListItemLinkType.anchored;
                choicesGridList.UpdateGrid();
            }
        }

        #endregion

        #region Text boxes

        public ITextHost GetTextHost(ITextControl textControl)
        {
            return new QuestionTextHost(textControl, this);
        }

        /// <summary>
        /// Only the question text carries hyperlinks.
        /// </summary>
        public virtual bool TextBoxSupportsHyperlinks(ITextControl textBox)
        {
            return ReferenceEquals(textBox, textBoxQuestion);
        }

        public virtual bool TextBoxSupportsFormatting(ITextControl textBox)
        {
            return true;
        }

        /// <summary>
        /// A hyperlink added or removed in the question text is written to the interaction at once.
        /// </summary>
        public void NotifyEditHyperlinkComplete(ITextControl textControl)
        {
            if (ReferenceEquals(textControl, textBoxQuestion))
            {
                CommitQuestionText();
            }
        }

        /// <summary>
        /// Holds an open grid editor open while the context menu shows, and hands the question
        /// text's hyperlinks and triggers to the editor.
        /// </summary>
        internal void BeforeShowContextMenu(ITextEditor textEditor)
        {
            if (ReferenceEquals(textEditor.Control, choicesGridList.TextBox))
            {
                choicesGridList.BeginEdit();
            }
            else if (ReferenceEquals(textEditor.Control, feedbackGridList.TextBox))
            {
                feedbackGridList.BeginEdit();
            }
            else if (ReferenceEquals(textEditor.Control, textBoxQuestion) && interactionData != null)
            {
                textEditor.Hyperlinks = interactionData.Hyperlinks;
                textEditor.Triggers = new TriggerList(interactionData.Triggers);
            }
        }

        internal void AfterShowContextMenu(ITextEditor textEditor)
        {
            GridList grid = null;
            if (ReferenceEquals(textEditor.Control, choicesGridList.TextBox))
            {
                grid = choicesGridList;
            }
            else if (ReferenceEquals(textEditor.Control, feedbackGridList.TextBox))
            {
                grid = feedbackGridList;
            }

            if (grid != null)
            {
                grid.EndEdit();
                if (grid.TextBox.CanFocus)
                {
                    grid.TextBox.Focus();
                }
            }
            else if (ReferenceEquals(textEditor.Control, textBoxQuestion))
            {
                CommitQuestionText();
            }
        }

        private void CommitQuestionText()
        {
            if (interactionData == null || interaction.IsDisposed)
            {
                return;
            }

            var state = textBoxQuestion.Document.State;
            if (state != interactionData.Text)
            {
                interactionData.Text = state;
            }
        }

        private void TextBoxQuestionLeave(object sender, EventArgs e)
        {
            if (!modalDialogWhileEditingText)
            {
                CommitQuestionText();
            }
        }

        #endregion

        #region IQuestionControl

        /// <summary>
        /// Reloads the control from the interaction (after its feedback, scoring or language
        /// changed, or after undo).
        /// </summary>
        public virtual void SyncInteraction()
        {
            if (interaction == null || interaction.IsDisposed)
            {
                return;
            }

            LoadInteraction();
        }

        public void DoInitialFocusTitle()
        {
            if (textBoxQuestion.Visible && panelTopHidden.Visible && textBoxQuestion.CanFocus)
            {
                textBoxQuestion.Focus();
            }
            else if (choicesGridList.Visible && choicesGridList.CanFocus)
            {
                choicesGridList.Focus();
            }
        }

        public void UnBind()
        {
            CommitControls();
            UnbindTranslator();
        }

        public void CommitControls()
        {
            if (interactionData == null)
            {
                return;
            }

            choicesGridList.Commit();
            feedbackGridList.Commit();
            CommitQuestionText();
        }

        public virtual void UpdateControls(bool historyChange)
        {
            if (interactionData == null)
            {
                return;
            }

            if (!textBoxQuestion.Focused || historyChange)
            {
                textBoxQuestion.LoadRtfOrState(interactionData.Text);
            }

            panelRight.Visible = ShouldShowMediaPanel && interactionData.HasMedia;
            UpdateChoicesList();
            UpdateFeedbackList();
            UpdateValidation();
            UpdateMinimumSize();
        }

        /// <summary>
        /// An add that is still open when undo or redo starts is dropped, so the undo does not
        /// run inside it.
        /// </summary>
        public void NotifyBeforeUndoRedo(bool redo)
        {
            interactionData?.KillAddHistory();
        }

        public void NotifyUndoRedo(bool redo)
        {
            SyncInteraction();
            UpdateControls(true);
        }

        #endregion

        #region Grid setup (overridden per question type)

        protected virtual void InitGridList()
        {
            ColumnCorrect = new GridListColumn(Resources.Correct, GridListChoiceTranslator.DataIdCorrectCheck, GridListItemDisplayType.Radio, 60, GridListColumnWidthType.Fixed) { CenterText = true };
            ColumnChoice = new GridListColumn(Resources.Choice, GridListChoiceTranslator.DataIdInteractionText, GridListItemDisplayType.EditableRichtext, 100, GridListColumnWidthType.Stretch);
            ColumnFeedback = new GridListColumn(Resources.Feedback, GridListChoiceTranslator.DataIdInteractionFeedback, GridListItemDisplayType.ImageButton, 120, GridListColumnWidthType.Fixed);
            ColumnPoints = new GridListColumn(Resources.Points, GridListChoiceTranslator.DataIdInteractionPoints, GridListItemDisplayType.Spinner, 60, GridListColumnWidthType.Fixed) { CenterText = true };
            choicesGridList.UseFixedRowCount = false;
            choicesGridList.AllowDragDrop = true;
        }

        protected virtual void AddGridListColumns()
        {
            choicesGridList.Columns = new[] { ColumnCorrect, ColumnChoice, ColumnFeedback, ColumnPoints };
        }

        protected virtual void InitFeedbackGridList()
        {
            ColumnFeedbackTitle = new GridListColumn(string.Empty, InteractionFeedbackItemTranslator.DataIdType, GridListItemDisplayType.Text, 100, GridListColumnWidthType.Fixed);
            ColumnFeedbackFeedback = new GridListColumn(Resources.Feedback, GridListChoiceTranslator.DataIdInteractionFeedback, GridListItemDisplayType.ImageButton, 100, GridListColumnWidthType.Stretch);
            ColumnFeedbackPoints = new GridListColumn(Resources.Points, GridListChoiceTranslator.DataIdInteractionPoints, GridListItemDisplayType.Spinner, 60, GridListColumnWidthType.Fixed) { CenterText = true };
        }

        protected virtual void AddGridListFeedbackColumns()
        {
            feedbackGridList.Columns = new[] { ColumnFeedbackTitle, ColumnFeedbackFeedback, ColumnFeedbackPoints };
        }

        /// <summary>
        /// Builds the grid-list view of the interaction and binds both grids to it.
        /// </summary>
        protected virtual void LoadInteraction()
        {
            if (interaction == null)
            {
                return;
            }

            UnbindTranslator();
            interactionData?.Dispose();

            interactionData = new GridListInteractionTranslator(interaction, EmptyItem);
            interactionData.ItemCorrectChanged += OnInteractionTranslatorItemCorrectChanged;
            interactionData.ChoiceTextChanged += InteractionDataChoiceTextChanged;
            interactionData.ChoiceAdded += InteractionDataChoiceAdded;

            AddGridListColumns();
            AddGridListFeedbackColumns();
            choicesGridList.Group = interactionData;
            feedbackGridList.Group = interactionData.FeedbackTranslator;
            textBoxQuestion.TextEditor.Hyperlinks = interactionData.Hyperlinks;
            textBoxQuestion.TextEditor.Triggers = new TriggerList(interactionData.Triggers);
            textBoxQuestion.LoadRtfOrState(interactionData.Text);
        }

        private void UnbindTranslator()
        {
            if (interactionData != null)
            {
                interactionData.ItemCorrectChanged -= OnInteractionTranslatorItemCorrectChanged;
                interactionData.ChoiceTextChanged -= InteractionDataChoiceTextChanged;
                interactionData.ChoiceAdded -= InteractionDataChoiceAdded;
            }

            choicesGridList.Group = null;
            feedbackGridList.Group = null;
        }

        /// <summary>
        /// Shows the correct, feedback and points columns that the question's scoring and feedback
        /// use.
        /// </summary>
        protected virtual void UpdateChoicesList()
        {
            var data = interactionData;
            foreach (var column in choicesGridList.Columns)
            {
                switch (column.DataID)
                {
                    case GridListChoiceTranslator.DataIdCorrectCheck:
                        column.Visible = !data.IsSurvey;
                        break;
                    case GridListChoiceTranslator.DataIdInteractionFeedback:
                        column.Visible = (data.SupportedFeedbackTypes & InteractionFeedbackType.ByChoice) != 0
                                         && data.FeedbackType == InteractionFeedbackType.ByChoice;
                        break;
                    case GridListChoiceTranslator.DataIdInteractionPoints:
                        column.Visible = (data.SupportedScoreTypes & InteractionScoreType.ByChoice) != 0
                                         && data.ScoreType == InteractionScoreType.ByChoice;
                        break;
                }
            }

            choicesGridList.UpdateGrid();
        }

        /// <summary>
        /// The feedback grid shows unless the question has neither feedback nor question-level
        /// scoring; its points column follows question-level scoring.
        /// </summary>
        protected virtual void UpdateFeedbackList()
        {
            var data = interactionData;
            var scoredByQuestion = data.ScoreType == InteractionScoreType.ByInteraction;
            panelBottom.Visible = data.FeedbackType != InteractionFeedbackType.None || scoredByQuestion;

            foreach (var column in feedbackGridList.Columns)
            {
                if (column.DataID == GridListChoiceTranslator.DataIdInteractionPoints)
                {
                    column.Visible = scoredByQuestion && !data.IsSurvey;
                }
            }

            feedbackGridList.UpdateGrid();
        }

        #endregion

        #region Validation

        protected virtual bool ValidateChoiceCount()
        {
            var count = interactionData.GridListItems.OfType<GridListChoiceTranslator>()
                .Count(choice => !string.IsNullOrEmpty(GridList.GetPlainText(choice.Text)));
            return count >= ValidationChoiceCount;
        }

        /// <summary>
        /// Graded questions need a choice marked correct; surveys and questions scored by points
        /// per choice do not.
        /// </summary>
        protected virtual bool ValidateCorrectChoice()
        {
            if (interactionData.IsSurvey || interactionData.ScoreType == InteractionScoreType.ByChoice)
            {
                return true;
            }

            return interactionData.GridListItems.OfType<GridListChoiceTranslator>().Any(choice => choice.Checked);
        }

        /// <summary>
        /// Shows under the choices what the question still lacks, or nothing when it is complete.
        /// </summary>
        protected void UpdateValidation()
        {
            if (interactionData == null)
            {
                return;
            }

            string message = null;
            if (!ValidateChoiceCount())
            {
                message = ValidationChoiceCountMessage;
            }
            else if (!ValidateCorrectChoice())
            {
                message = ValidationCorrectChoiceMessage;
            }

            labelValidation.Text = message ?? string.Empty;
            labelValidation.Visible = !string.IsNullOrEmpty(message);
        }

        #endregion

        #region Events and notifications

        protected virtual void OnInteractionTranslatorItemCorrectChanged(object sender, EventArgs e)
        {
            UpdateValidation();
        }

        private void InteractionDataChoiceTextChanged(object sender, ChoiceEventArgs e)
        {
            OnChoiceTextChanged(e);
        }

        protected virtual void OnChoiceTextChanged(ChoiceEventArgs args)
        {
            UpdateValidation();
            UpdateQuestionSidePanel();
        }

        private void InteractionDataChoiceAdded(object sender, ChoiceEventArgs e)
        {
            UpdateValidation();
            UpdateQuestionSidePanel();
        }

        private void ChoicesGridListItemsMoved(object sender, GridList.ItemsMovedEventArgs e)
        {
            var order = interactionData.GridListItems.OfType<GridListChoiceTranslator>().ToList();
            foreach (var move in e.ItemsMoved.OrderBy(m => m.NewIndexWithinGroup))
            {
                if (move.Item is GridListChoiceTranslator choice && order.Remove(choice))
                {
                    order.Insert(Math.Min(Math.Max(move.NewIndexWithinGroup, 0), order.Count), choice);
                }
            }

            interactionData.UpdateMovedItems(order);
            choicesGridList.UpdateGrid();
            UpdateQuestionSidePanel();
        }

        /// <summary>
        /// Redraws the slide thumbnail of the question side panel.
        /// </summary>
        protected virtual void UpdateQuestionSidePanel()
        {
            if (interaction?.Slide is ISlide slide)
            {
                QuestionSidePanel.Instance?.UpdateThumbnail(slide);
            }
        }

        /// <summary>
        /// Marks the shape on the question side panel's slide thumbnail; null clears the mark.
        /// </summary>
        protected void HighlightStage(IShape shape)
        {
            QuestionSidePanel.Instance?.UpdateThumbnailHighlight(shape);
        }

        protected virtual void OnPanelMainPaint(PaintEventArgs e)
        {
        }

        protected virtual void OnPanelBottomSizeChanged()
        {
            UpdateMinimumSize();
        }

        protected void NotifyMinimumSizeChanged()
        {
            MinimumSizeChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The minimum height is the top panel, the main panel's minimum, and the panels below it
        /// that show.
        /// </summary>
        protected void UpdateMinimumSize()
        {
            var height = (panelTop.Visible ? panelTop.Height : 0)
                         + MinimumMainPanelHeight
                         + (panelBelowMain.Visible ? panelBelowMain.Height : 0)
                         + (panelBottom.Visible ? panelBottom.Height : 0);
            var size = new Size(MinimumWidth, height);
            if (MinimumSize != size)
            {
                MinimumSize = size;
                NotifyMinimumSizeChanged();
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (!DesignMode)
            {
                UpdateControls(false);
            }
        }

        /// <summary>
        /// Choices and hotspots belong to the slide's base layer, so it is selected before they are
        /// added.
        /// </summary>
        public static void EnsureRootSlide()
        {
            var slide = ProjectProvider.CurrentSlide;
            slide?.RootSlide.SetSelectedTimeManager(null, TimeManagerChangeReason.Selected);
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                UnbindTranslator();
                interactionData?.Dispose();
                interactionData = null;
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            panelTop = new PanelEx();
            panelTopHidden = new PanelEx();
            panelRight = new PanelEx();
            labelQuestion = new MetroLabel();
            textBoxQuestion = new InteractionTextBox(this);
            panelMain = new PanelEx();
            labelChoices = new MetroLabel();
            choicesGridList = new GridList();
            labelValidation = new MetroLabel();
            panelBelowMain = new PanelEx();
            panelLeftOfMain = new PanelEx();
            splitterLeft = new Splitter();
            panelBottom = new PanelEx();
            feedbackGridList = new GridList();
            panelTop.SuspendLayout();
            panelTopHidden.SuspendLayout();
            panelMain.SuspendLayout();
            panelBottom.SuspendLayout();
            SuspendLayout();
            //
            // labelQuestion
            //
            labelQuestion.AutoSize = true;
            labelQuestion.Location = new Point(0, 0);
            labelQuestion.Name = "labelQuestion";
            labelQuestion.Text = Resources.Question;
            //
            // textBoxQuestion
            //
            textBoxQuestion.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom;
            textBoxQuestion.Location = new Point(0, 24);
            textBoxQuestion.Name = "textBoxQuestion";
            textBoxQuestion.Size = new Size(500, 66);
            textBoxQuestion.SupportsHyperlinks = true;
            textBoxQuestion.Leave += TextBoxQuestionLeave;
            //
            // panelTopHidden
            //
            panelTopHidden.Controls.Add(textBoxQuestion);
            panelTopHidden.Controls.Add(labelQuestion);
            panelTopHidden.Dock = DockStyle.Fill;
            panelTopHidden.Name = "panelTopHidden";
            panelTopHidden.Size = new Size(500, 100);
            //
            // panelRight
            //
            panelRight.Dock = DockStyle.Right;
            panelRight.Name = "panelRight";
            panelRight.Size = new Size(200, 100);
            panelRight.Visible = false;
            //
            // panelTop
            //
            panelTop.Controls.Add(panelTopHidden);
            panelTop.Controls.Add(panelRight);
            panelTop.Dock = DockStyle.Top;
            panelTop.Name = "panelTop";
            panelTop.Padding = new Padding(14, 14, 14, 0);
            panelTop.Size = new Size(728, 114);
            //
            // labelChoices
            //
            labelChoices.AutoSize = true;
            labelChoices.Location = new Point(14, 8);
            labelChoices.Name = "labelChoices";
            labelChoices.Text = Resources.Choice;
            //
            // choicesGridList
            //
            choicesGridList.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom;
            choicesGridList.Location = new Point(14, 32);
            choicesGridList.Name = "choicesGridList";
            choicesGridList.Size = new Size(700, 150);
            choicesGridList.TextHostProvider = this;
            choicesGridList.TextBox = new InteractionTextBox(this);
            choicesGridList.ItemsMoved += ChoicesGridListItemsMoved;
            //
            // labelValidation
            //
            labelValidation.Dock = DockStyle.Bottom;
            labelValidation.ForeColor = Color.Firebrick;
            labelValidation.Name = "labelValidation";
            labelValidation.Visible = false;
            //
            // panelMain
            //
            panelMain.Controls.Add(choicesGridList);
            panelMain.Controls.Add(labelChoices);
            panelMain.Controls.Add(labelValidation);
            panelMain.Dock = DockStyle.Fill;
            panelMain.Name = "panelMain";
            panelMain.Size = new Size(728, 210);
            panelMain.Paint += (sender, e) => OnPanelMainPaint(e);
            //
            // panelBelowMain
            //
            panelBelowMain.Dock = DockStyle.Bottom;
            panelBelowMain.Name = "panelBelowMain";
            panelBelowMain.Size = new Size(728, 35);
            panelBelowMain.Visible = false;
            //
            // panelLeftOfMain
            //
            panelLeftOfMain.Dock = DockStyle.Left;
            panelLeftOfMain.Name = "panelLeftOfMain";
            panelLeftOfMain.Size = new Size(58, 245);
            panelLeftOfMain.Visible = false;
            //
            // splitterLeft
            //
            splitterLeft.Dock = DockStyle.Left;
            splitterLeft.Name = "splitterLeft";
            splitterLeft.Visible = false;
            //
            // feedbackGridList
            //
            feedbackGridList.Dock = DockStyle.Fill;
            feedbackGridList.Name = "feedbackGridList";
            feedbackGridList.TextHostProvider = this;
            feedbackGridList.TextBox = new InteractionTextBox(this);
            //
            // panelBottom
            //
            panelBottom.Controls.Add(feedbackGridList);
            panelBottom.Dock = DockStyle.Bottom;
            panelBottom.Name = "panelBottom";
            panelBottom.Padding = new Padding(14, 8, 14, 14);
            panelBottom.Size = new Size(728, 162);
            panelBottom.SizeChanged += (sender, e) => OnPanelBottomSizeChanged();
            //
            // QuestionControlBase (docked from the last control added: top, bottom, left, below, main)
            //
            BackColor = Color.White;
            Controls.Add(panelMain);
            Controls.Add(panelBelowMain);
            Controls.Add(splitterLeft);
            Controls.Add(panelLeftOfMain);
            Controls.Add(panelBottom);
            Controls.Add(panelTop);
            Name = "QuestionControlBase";
            Size = new Size(728, 521);
            panelTop.ResumeLayout(false);
            panelTopHidden.ResumeLayout(false);
            panelTopHidden.PerformLayout();
            panelMain.ResumeLayout(false);
            panelMain.PerformLayout();
            panelBottom.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
