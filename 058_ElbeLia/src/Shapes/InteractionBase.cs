/*
 * Abstract base for interaction shapes: a drag-drop panel that holds choice shapes and keeps its
 * title box, media shape and sound as Guids, which are resolved only when read. Initialize gives a
 * new interaction its placeholder identity, default size, submit trigger and the project's
 * question defaults. ApplyLayout and GetDefaultPlaceholder tie the panel to a matching layout
 * placeholder and then position it below the title. Changing FeedbackType archives the current
 * feedback sub-slides and builds new ones. The asset overrides extend asset checks and updates to
 * those archived sub-slides.
 */
using CaptureResources = ElbeLia.Properties.CaptureResources;
using Zaldaren;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Xml.Linq;
using Zaldaren.AxInterop.ShockwaveFlashObjects;
using Zaldaren.Bridgewater.Player.Accessibility;
using Zaldaren.Collections;
using Zaldaren.Design;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Design.TextStyles;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Properties;
using ElbeLia.Quiz;
using ElbeLia.Shapes.Interactions;
using ElbeLia.Slides;
using Zaldaren.Translation;
using Action = Zaldaren.Design.Triggers.Action;

namespace ElbeLia.Shapes
{
    [Serializable]
    public abstract partial class InteractionBase : DragDropPanel, IInteractionBaseShape
    {
        /// <summary>
        /// Raised only while the TitleText setter runs. It is cleared in a finally block, so an
        /// exception while creating or writing the title box cannot leave it set.
        /// </summary>
        private bool settingTitleText;

        protected string defaultchoicefeedbacktext = CaptureResources.Resources.PleaseAddYourFeedbackTextHere;

        /// <summary>
        /// New instances start with 10 points for a correct answer. For graded interactions,
        /// ApplyDefaults replaces this with the project's PointsAwarded.
        /// </summary>
        internal const int DefaultCorrectPoints = 10;
        internal const int DefaultIncorrectPoints = 0;

        /// <summary>
        /// Initialize stores this subtype on the shape, and GetDefaultPlaceholder looks for a
        /// layout placeholder carrying the same subtype.
        /// </summary>
        private const string InteractionPlaceholderSubType = "Interaction";

        internal const string ArchivedFeedbackSubSlidesLocalName = "archivedFeedbackLayerLst";

        private bool showInteractionReviewFeedback = false;
        /// <summary>
        /// Backing field for ArchivedFeedbackSubSlides. It is created on first read, or assigned a
        /// clone by the copy constructor.
        /// </summary>
        private SubSlides mg;
        private const string Correctame = "Correct";
        private const string Incorrectname = "Incorrect";
        private const string Thankyouname = "Thank you";
        private const string TryAgainName = "Try Again";
        private const string ReviewName = "Review";

        private bool creatingSubSlide = false;
        private InteractionSubmissionType submissiontype;
        private Keys shortcutkeys = Keys.None;
        private int incorrectpoints = DefaultIncorrectPoints;
        private bool usermayskip = false;
        private int importingCount = 0;
        private bool addingchoice = false;
        private bool resizingchoice = false;
        private bool doinglayout = false;
        private bool shuffle = false;

        private InteractionPlaybackType playbacktype;

        private string interactionId;

        /// <summary>
        /// Leaves every field at its initializer; Initialize does the real setup once the shape is
        /// placed on a slide.
        /// </summary>
        protected InteractionBase()
        {
            // empty
        }

        /// <summary>
        /// Copies settings field by field. The archived feedback sub-slides and the quiz-exclusion
        /// set go through ObjectCloner.CloneMember with the same copyOptions instead of a direct
        /// assignment. interactionIdGuid is taken from the source, replacing the fresh Guid from
        /// its field initializer.
        /// </summary>
        protected InteractionBase(InteractionBase other, CopyOptions copyOptions) : base(other, copyOptions)
        {
            this.feedbacktype = other.feedbacktype;
            this.scoretype = other.scoretype;
            this.branchtype = other.branchtype;
            this.correctPoints = other.correctPoints;
            this.incorrectpoints = other.incorrectpoints;
            this.incorrectfeedbackguid = other.incorrectfeedbackguid;
            this.correctfeedbackguid = other.correctfeedbackguid;
            this.thankyoufeedbackguid = other.thankyoufeedbackguid;
            this.tryagainfeedbackguid = other.tryagainfeedbackguid;
            this.ArchivedFeedbackSubSlides = ObjectCloner.CloneMember<SubSlides>(other.ArchivedFeedbackSubSlides, copyOptions);
            this.showinteractioncorrectfeedback = other.showinteractioncorrectfeedback;
            this.showinteractionincorrectfeedback = other.showinteractionincorrectfeedback;
            this.showinteractionthankyoufeedback = other.showinteractionthankyoufeedback;
            this.showinteractiontryagainfeedback = other.showinteractiontryagainfeedback;
            this.defaultfeedback = other.defaultfeedback;
            this.shuffle = other.shuffle;
            this.attempts = other.attempts;
            this.usermayskip = other.usermayskip;
            this.resultsfeedbackguid = other.resultsfeedbackguid;
            this.interactionIdGuid = other.interactionIdGuid;
            this.maxchoices = other.maxchoices;
            this.playbacktype = other.playbacktype;
            this.titleboxguid = other.titleboxguid;
            this.prevbuttonguid = other.prevbuttonguid;
            this.nextbuttonguid = other.nextbuttonguid;
            this.showstarttip = other.showstarttip;
            this.starttiptext = other.starttiptext;
            this.soundguid = other.soundguid;
            this.reviewfeedbackguid = other.reviewfeedbackguid;
            this.submissiontype = other.submissiontype;
            this.mediaguid = other.mediaguid;
            this.shortcutkeys = other.shortcutkeys;
            this.excludeFromQuizIDs = ObjectCloner.CloneMember<HashSet<Guid>>(other.excludeFromQuizIDs, copyOptions);
            this.enableRevisitNavigation = other.enableRevisitNavigation;
        }

        /// <summary>
        /// Only forwards to the base XML constructor, so fields not read there keep their
        /// initializer values.
        /// </summary>
        protected InteractionBase(XElement xelement, IXContext context) : base(xelement, context)
        {
        }

        /// <summary>
        /// Returns the base placeholder at once if its subtype is "Interaction". Otherwise, for a
        /// shape with a placeholder type, it asks the layout for that type with the "Interaction"
        /// subtype, but only if this shape has a subtype set. Failing that, it takes the tallest
        /// layout placeholder of the type. With PlaceholderType None, the base result is returned
        /// even when its subtype differs.
        /// </summary>
        protected override IPlaceholder GetDefaultPlaceholder()
        {
            var placeholder = base.GetDefaultPlaceholder();
            if (placeholder != null && placeholder.PlaceHolderSubType == InteractionPlaceholderSubType) return placeholder;
            if (this.PlaceholderType != PlaceholderType.None)
            {
                if (!string.IsNullOrEmpty(this.PlaceHolderSubType))
                {
                    placeholder = Slide.Layout.GetPlaceholder(this.PlaceholderType, InteractionPlaceholderSubType);
                }
                if (placeholder == null)
                {
                    // Keeps the tallest candidate; `<=` skips ties, so the first of equal heights
                    // wins. Example: heights 100, 250, 250 pick the first 250.
                    foreach (var item in Slide.Layout.GetPlaceholders(PlaceholderType))
                    {
                        if (placeholder != null)
                        {
                            if (item.Location.Height <= placeholder.Location.Height) continue;
                        }
                        placeholder = item;
                    }
                }
            }
            return placeholder;
        }

        /// <summary>
        /// Direct cast, so a slide that is not an IStorylineSlideBase raises InvalidCastException.
        /// </summary>
        public IStorylineSlideBase ExSlideBase => (IStorylineSlideBase)Slide;

        public virtual void ApplyLayout(PlaceholderType type)
        {
            this.ApplyLayoutInternal(type);
        }

        /// <summary>
        /// Chooses the media or plain question layout by name. It searches the slide's master
        /// first, then every master of the project's default theme, switching the slide's master
        /// when the layout is found there. All repositioning runs only when a layout is found and
        /// differs from the current one; otherwise the call changes nothing.
        /// </summary>
        protected void ApplyLayoutInternal(PlaceholderType type)
        {
            var layoutName = type == PlaceholderType.InteractionWithMedia ? QuestionWithMediaLayoutName : QuestionLayoutName;

            var matchingLayout = Slide.MasterSlide.FindLayoutByName(layoutName);
            if (matchingLayout == null)
            {
                foreach (var masterSlide in Slide.Project.DefaultTheme.MasterSlides)
                {
                    matchingLayout = masterSlide.FindLayoutByName(layoutName);
                    if (matchingLayout != null)
                    {
                        // The master is switched before Slide.Layout is assigned, so the chosen
                        // layout belongs to the slide's master.
                        Slide.MasterSlide = masterSlide;
                        break;
                    }
                }
            }

            if (matchingLayout != null && Slide.Layout != matchingLayout)
            {
                // Clearing the user-defined flags lets the shape follow the placeholder instead of
                // keeping a hand-set position and size.
                UserDefinedLocation = false;
                UserDefinedSize = false;

                // The layout switch and the move to the placeholder are bracketed by OnMoving and
                // OnMoved with MoveReason.Resize.
                OnMoving(MoveReason.Resize);
                Slide.Layout = matchingLayout;

                // Read after Slide.Layout is assigned, so the placeholder comes from the new
                // layout.
                var placeholder = this.Placeholder;
                if (placeholder != null)
                {
                    this.Location = placeholder.Location;
                }

                if (placeholder != null)
                {
                    SetPlaceholder(placeholder);
                    this.Appearance.CopyFrom(placeholder.Appearance);
                    // The placeholder is detached only when its owner is a layout; other owners
                    // are left in place.
                    if (placeholder.Owner is IBaseLayout) placeholder.Owner = null;
                }
                OnMoved(MoveReason.Resize);

                this.SetLocationRelativeToTitle(this.TitleBox as ITextBox, true);

                // Cleared again after the location changes and the title relocation, so the shape
                // ends flagged as layout-positioned.
                UserDefinedLocation = false;
                UserDefinedSize = false;

                // The media shape is also released to follow the layout.
                var mediaShape = this.MediaShape;
                if (mediaShape != null)
                {
                    mediaShape.UserDefinedLocation = false;
                    mediaShape.UserDefinedSize = false;
                }
            }
        }

        /// <summary>
        /// Public entry point; with the base hook, it passes the new feedback text on to
        /// UpdateReviewSubSlide.
        /// </summary>
        public void NotifyFeedbackTextChanged(ISubSlide subSlide, string text)
        {
            this.OnFeedbackTextChanged(subSlide, text);
        }

        protected virtual void OnFeedbackTextChanged(ISubSlide subSlide, string text)
        {
            UpdateReviewSubSlide(subSlide, text);
        }

        public void NotifyLayoutChanged()
        {
            this.OnLayoutChanged();
        }

        /// <summary>
        /// Re-places the interaction relative to the current title box; PositionMediaShape calls
        /// this after placing media.
        /// </summary>
        private void OnLayoutChanged()
        {
            this.SetLocationRelativeToTitle(this.TitleBox as ITextBox, true);
        }

        /// <summary>
        /// Sorts a snapshot of the children with ChoiceZOrderComparer, then renumbers ZOrder from 0
        /// in sorted order. Example: three children get 0, 1 and 2, so earlier gaps or duplicates
        /// disappear.
        /// </summary>
        protected void UpdateChoiceZOrder()
        {
            var children = new List<IShape>(Children.AsReadOnly());
            children.Sort(new ChoiceZOrderComparer());

            for (int i = 0; i < children.Count; i++)
            {
                children[i].ZOrder = i;
            }
        }

        /// <summary>
        /// Accessibility type given to choice shapes unless a derived class overrides it.
        /// </summary>
        protected virtual eAccType DefaultChoiceAccType => eAccType.button;

        /// <summary>
        /// Can gets overridden where needed (in the case of checklists that should support mobile).
        /// </summary>
        public virtual bool IsInteractionAccessible => true;

        /// <summary>
        /// Only shapes in ChoiceShapes are changed; for those, the default action becomes
        /// "onrelease" and the type comes from DefaultChoiceAccType.
        /// </summary>
        public virtual void AssignAccessibility(IAccessibleShape shape, bwIAccessibility accObj)
        {
            if (!ShapeIsInteractive(shape)) return;

            //For accessibility we need to change the default action to onrelease.
            accObj.AssignDefaultAction("onrelease");
            accObj.AssignAccType(this.DefaultChoiceAccType);
        }

        /// <summary>
        /// Switches to the media layout and records the media shape's Guid. If no media placeholder
        /// exists, it applies Decision and then InteractionWithMedia again. With the base
        /// ApplyLayout, which acts only when the layout changes, this toggle forces the media
        /// layout to be fully reapplied.
        /// </summary>
        public virtual void PositionMediaShape(IShape mediaShape)
        {
            this.ApplyLayout(PlaceholderType.InteractionWithMedia);
            this.MediaShape = mediaShape;
            var mediaPlaceholder = this.Slide.GetPlaceholder(PlaceholderType.InteractionWithMedia);
            if (mediaPlaceholder == null)
            {
                this.ApplyLayout(PlaceholderType.Decision);
                this.ApplyLayout(PlaceholderType.InteractionWithMedia);

                mediaPlaceholder = this.Slide.GetPlaceholder(PlaceholderType.InteractionWithMedia);
            }

            if (mediaPlaceholder != null)
            {
                mediaShape.Placeholder = mediaPlaceholder.Placeholder;
                mediaShape.Center(mediaPlaceholder.Location, false);
                // After centering in the placeholder, the top is set to the placeholder's top.
                // When the shape supports an outline, the stroke width is added: a placeholder top
                // of 100 with a 3-pixel stroke gives 103.
                mediaShape.Top = mediaShape.Appearance.SupportsEffect(VisualEffect.Outline)
                    ? mediaPlaceholder.Location.Top + mediaShape.Appearance.StrokeWidthInPixels
                    : mediaPlaceholder.Location.Top;
                // The placeholder is released once the media shape has taken its place, and then
                // the interaction is repositioned against the title.
                mediaPlaceholder.Owner = null;
                this.NotifyLayoutChanged();
            }
        }

        /// <summary>
        /// A shape counts as interactive exactly when it is one of this interaction's choice
        /// shapes.
        /// </summary>
        public virtual bool ShapeIsInteractive(IShape s)
        {
            return this.ChoiceShapes.Contains(s);
        }

        /// <summary>
        /// The drag-drop queries are virtual and return false here.
        /// </summary>
        public virtual bool ShapeIsDragDropInteractive(IShape shape)
        {
            return false;
        }

        public virtual bool ShapeIsDragItem(IShape shape) => false;

        public virtual bool ShapeIsDropTarget(IShape shape) => false;

        #region IShape 

        public override bool CanChangeShapeType => false;

        /// <summary>
        /// Shown at a conditional end time only when the interaction is not internally hidden.
        /// </summary>
        public override bool CanShowDuringConditionalEndTime => !InternalHidden;

        public string InteractionName => DefaultName;

        /// <summary>
        /// The getter always reports InteractionName (DefaultName), while the setter still writes
        /// base.Name.
        /// </summary>
        public override string Name
        {
            get { return InteractionName; }
            set => base.Name = value;
        }

        public virtual bool EditableOnInsert => true;

        #endregion

        /// <summary>
        /// Tags the shape with this interaction's DefaultName, so every shape passed here shares
        /// that group id.
        /// </summary>
        public virtual void AddGroupId(IShape shape)
        {
            shape.GroupId = DefaultName;
        }

        /// <summary>
        /// The slide notifications forward to virtual hooks; only OnSlideResized does work in the
        /// base, by laying out the choices again.
        /// </summary>
        public void NotifySlideAdded(ISlideBase slide) => OnSlideAdded(slide);

        protected virtual void OnSlideAdded(ISlideBase slide)
        {
        }

        public void NotifySlideRemoved(ISlideBase slide) => OnSlideRemoved(slide);

        protected virtual void OnSlideRemoved(ISlideBase slide)
        {
        }

        public void NotifySlideResized() => OnSlideResized();

        protected virtual void OnSlideResized() => LayoutChoices();

        public virtual void OnSlidePasted(bool isImport)
        {
        }

        /// <summary>
        /// Order matters: placeholder subtype and type are set before anything consults
        /// GetDefaultPlaceholder, and the name is cleared. The size becomes DefaultSize and is
        /// centered. A submit trigger is created, project defaults are applied, and the shape is
        /// then marked as layout-positioned.
        /// </summary>
        public override void Initialize(ISlideBase slide)
        {
            base.Initialize(slide);

            this.AllowDrop = false;

            this.PlaceHolderSubType = InteractionPlaceholderSubType;
            this.PlaceholderType = PlaceholderType.Decision;
            this.name = string.Empty;
            this.Size = DefaultSize;
            this.Center();

            this.CreateSubmitTriggers();

            // ApplyDefaults reads story.QuizManager without a null check, so the slide's project
            // must be a Story here.
            ApplyDefaults(slide.Project as Story);

            UserDefinedLocation = false;
            UserDefinedSize = false;
            this.AutoScrollMargin = new SizeF(0, 0);
        }

        /// <summary>
        /// Shuffle is taken from the project only when supported. Surveys take the skip permission
        /// and survey-feedback default; graded interactions take points, attempts and the
        /// graded-feedback default. Example: a graded question with ShowFeedbackGraded false gets
        /// feedback type None.
        /// </summary>
        protected virtual void ApplyDefaults(Story story)
        {
            if (SupportsShuffle)
            {
                shuffle = story.QuizManager.QuestionDefaults.Shuffle;
            }

            if (IsSurvey)
            {
                usermayskip = story.QuizManager.QuestionDefaults.AllowSkip;
                feedbacktype = story.QuizManager.QuestionDefaults.ShowFeedbackSurvey
                    ? InteractionFeedbackType.ByInteraction
                    : InteractionFeedbackType.None;
            }
            else
            {
                correctPoints = story.QuizManager.QuestionDefaults.PointsAwarded;
                attempts = story.QuizManager.QuestionDefaults.Attempts;
                feedbacktype = story.QuizManager.QuestionDefaults.ShowFeedbackGraded
                    ? InteractionFeedbackType.ByInteraction
                    : InteractionFeedbackType.None;
            }

            // Clearing this makes FeedbackType return the stored feedbacktype instead of tracking
            // later changes to the project defaults.
            defaultfeedback = false;
        }

        public abstract InteractionType InteractionType { get; }

        #region Choice Management

        /// <summary>
        /// Guid.Empty in the Guid fields below means no linked shape or sound; the linked objects
        /// are looked up by Guid each time they are read.
        /// </summary>
        private Guid titleboxguid = Guid.Empty;
        private Guid mediaguid = Guid.Empty;
        private Guid soundguid = Guid.Empty;
        /// <summary>
        /// While true, FeedbackType is derived from the project's current question defaults.
        /// ApplyDefaults and the FeedbackType setter clear it.
        /// </summary>
        private bool defaultfeedback = true;
        private InteractionFeedbackType feedbacktype = InteractionFeedbackType.ByInteraction;
        private InteractionScoreType scoretype = InteractionScoreType.ByInteraction;
        private int correctPoints = DefaultCorrectPoints;
        private bool showinteractioncorrectfeedback = true;
        private bool showinteractionincorrectfeedback = true;
        private bool showinteractionthankyoufeedback = true;
        private bool showinteractiontryagainfeedback = true;
        private Guid resultsfeedbackguid = Guid.Empty;
        private Guid correctfeedbackguid = Guid.Empty;
        private Guid incorrectfeedbackguid = Guid.Empty;
        private Guid thankyoufeedbackguid = Guid.Empty;
        private Guid tryagainfeedbackguid = Guid.Empty;
        private Guid reviewfeedbackguid = Guid.Empty;
        private InteractionAttempts attempts = InteractionAttempts.One;
        private bool enableRevisitNavigation = true;
        private InteractionBranchType branchtype = InteractionBranchType.None;
        private readonly Size minimumsize = new Size(30, 30);
        /// <summary>
        /// Upper bound on choices that CanPaste enforces.
        /// </summary>
        private int maxchoices = 10;
        private Guid prevbuttonguid = Guid.Empty;
        private Guid nextbuttonguid = Guid.Empty;
        private bool showstarttip = true;
        private string starttiptext = string.Empty;
        private RectangleF movinglocation = RectangleF.Empty;
        /// <summary>
        /// Each new instance gets a fresh id; the copy constructor overwrites it with the source's
        /// id.
        /// </summary>
        private Guid interactionIdGuid = Guid.NewGuid();
        private HashSet<Guid> excludeFromQuizIDs = new HashSet<Guid>();
        #endregion

        #region IInteraction Members

        /// <summary>
        /// Does nothing without a slide. It reuses a submit trigger already bound to this Guid,
        /// then claims an unbound one. Only when neither exists does it build a new OnClick submit
        /// trigger. Because the first lookup finds its own trigger, repeated calls add no
        /// duplicates.
        /// </summary>
        public virtual void CreateSubmitTriggers()
        {
            if (Slide != null)
            {
                //If only submit results interaction is added to the slide, we don't call CreateSubmitTrigger at all becuase it doesn't require any submit action.
                //For all other scenarios, the interaction has to call this method in order to attach submit action properly.
                if (this is Zaldaren.Design.Shapes.IResultsInteraction) return;

                //We need to check whether the submit button is taken by any interaction.
                //First we check to see if there already exists a trigger for this interaction.
                var trigger = Slide.Triggers.FindTriggerByAction(Action.submitInteraction, Guid);
                if (trigger != null) return;                

                //if the guid is not found, we check to see if there is a trigger that does not belong to any interactions.
                trigger = Slide.Triggers.FindTriggerByAction(Action.submitInteraction, Guid.Empty);
                if (trigger != null)
                {
                    //There exists a trigger not attached to any interaction
                    //assign the interaction guid to it.
                    trigger.Data.SubmitInteractionGuid = this.Guid;
                    return;
                }

                //we reach here only when there is no suitable trigger found for this interaction, thus we will create and setup new trigger here.
                trigger = TriggerBaseCreator.Create("SubmitInteraction", TriggerType.Internal, data =>
                {
                    data.OnStringEvent = "OnClick";
                    data.Action = Action.submitInteraction;
                    data.SubmitInteractionGuid = this.Guid;
                });

                // we need to have the submit interaction trigger before clearing the transition group triggers
                // so the clear triggers run after submitting the interaction
                trigger.Group = TriggerGroup.SubmitTriggers;
                trigger.Data.FrameActionGuid = TriggerCollection.submitbuttonTriggerGuid;
                this.Slide.Triggers.InsertFirst(trigger);
                // The project is told about the new trigger only on this creation path; the reused
                // and claimed triggers are not reported.
                ProjectFile.Current.NotifyTriggerAdded(trigger);
            }
        }

        #endregion IInteraction Members        

        #region CheckTitleBox + TitleText

        /// <summary>
        /// Does nothing unless forceCreate is true; then it either creates a title or repositions
        /// the interaction under the existing one.
        /// </summary>
        public void CheckTitleBox(bool forceCreate)
        {
            var titleBox = this.FindTitleBoxOrPlaceholder();
            if (titleBox == null && forceCreate)
            {
                CreateTitlePlaceholder();
            }
            else if (forceCreate)
            {
                this.SetLocationRelativeToTitle(titleBox, true);
            }
        }

        /// <summary>
        /// A legacy title placeholder wins, even if it is not an ITextBox, in which case the result
        /// is null. Otherwise the first slide shape of Title type is returned, or null if that
        /// shape is not a text box.
        /// </summary>
        protected ITextBox FindTitleBoxOrPlaceholder()
        {
            var placeholder = Slide.GetPlaceholderLegacy(PlaceholderType.Title);
            if (placeholder != null) return placeholder as ITextBox;

            var shape = Slide.Shapes.Where(s => s.PlaceholderType == PlaceholderType.Title).Select(s => s as ITextBox);
            return shape.FirstOrDefault();
        }

        /// <summary>
        /// Looks up the stored Guid on the slide first. It then falls back to a Title-type shape
        /// among this interaction's own shapes, rejecting it if it is only a placeholder. The
        /// setter just records the Guid, or Guid.Empty for null.
        /// </summary>
        public IShape TitleBox
        {
            get
            {
                var shape = Slide.GetShape(titleboxguid);
                if (shape == null)
                {
                    shape = this.Shapes.GetShape(PlaceholderType.Title);
                    if (shape is IPlaceholder) shape = null;
                }

                return shape;
            }
            set
            {
                titleboxguid = value == null ? Guid.Empty : value.Guid;
            }
        }

        /// <summary>
        /// Prefers the real title box's text. Otherwise, for a placeholder, it loads the
        /// placeholder's text into a temporary TextEditor and applies placeholder style defaults,
        /// then returns the resulting document state. In all other cases it returns the found box's
        /// text or an empty string.
        /// </summary>
        public virtual string TitleText
        {
            get
            {
                var titleBox = this.TitleBox;

                if (titleBox != null)
                {
                    return titleBox.Text;
                }

                titleBox = this.FindTitleBoxOrPlaceholder();
                var placeholder = titleBox as IPlaceholderShape;
                if (placeholder != null)
                {
                    using (var textBuilder = new TextEditor())
                    {
                        textBuilder.LoadRtfOrState(placeholder.Text, null, null);
                        TextStylesHelper.ApplyPlaceholderDefaults(textBuilder, placeholder);
                        return textBuilder.Control.Document.State;
                    }
                }
                return titleBox != null ? titleBox.Text : string.Empty;
            }
            set
            {
                settingTitleText = true;
                try
                {
                    // When no title box exists, one is created first, so setting the title always
                    // leaves a title shape on the slide.
                    var titleBox = this.TitleBox ?? (IShapeItem)this.CreateTitlePlaceholder(); // add textbox to layer
                    titleBox.Text = value;           // set text
                }
                finally
                {
                    settingTitleText = false;
                }
            }
        }

        /// <summary>
        /// Empty when there is no title box or it is not an ITextBoxBase.
        /// </summary>
        public string TitlePlainText
        {
            get
            {
                ITextBoxBase titleBox = this.TitleBox as ITextBoxBase;
                return titleBox != null ? titleBox.PlainText : string.Empty;
            }
        }

        public string TitlePlainTextForLanguage(ILanguage language)
        {
            ITextBoxBase titleBox = this.TitleBox as ITextBoxBase;
            return titleBox != null ? titleBox.GetPlainTextForLanguage(language) : string.Empty;
        }

        /// <summary>
        /// Three cases. With no title, a new box is made at the default location, keeping its own
        /// height, and set to resize-autofit with wrapping. A placeholder is replaced by a real
        /// text box adopting its settings and appearance, and is then detached. An existing real
        /// box is kept and titleboxguid is left unchanged.
        /// </summary>
        protected ITextBox CreateTitlePlaceholder()
        {
            ITextBox titleBox = this.FindTitleBoxOrPlaceholder();

            if (titleBox == null)
            {
                titleBox = this.CreateTitlePlaceHolderCore();

                titleboxguid = titleBox.Guid;

                titleBox.PlaceholderType = PlaceholderType.Title;

                var defaultTitleLocation = this.DefaultTitleLocation;

                titleBox.Location = new RectangleF(defaultTitleLocation.Left, defaultTitleLocation.Top, defaultTitleLocation.Width, titleBox.Height);
                titleBox.UserDefinedLocation = true;
                titleBox.UserDefinedSize = true;

                titleBox.Autofit = Autofit.Resize;
                titleBox.WrapText = true;
            }
            else if (titleBox is IPlaceholder)
            {
                var newTextBox = ShapeFactory.CreateShape<ITextBox>(titleBox.Slide);
                newTextBox.SetPlaceholder(titleBox as IPlaceholder);
                newTextBox.Appearance.CopyFrom(titleBox.Appearance);
                titleBox.Owner = null;
                titleBox = newTextBox;
                titleboxguid = newTextBox.Guid;
            }

            // Every path ends by placing the interaction relative to the title it returns.
            SetLocationRelativeToTitle(titleBox, true);
            return titleBox;
        }

        /// <summary>
        /// A header shape is linked back to this interaction through InteractionGuid; otherwise a
        /// plain interaction title text box is made.
        /// </summary>
        protected virtual ITextBox CreateTitlePlaceHolderCore()
        {
            if (this.HasHeaderShape)
            {
                var shape = ShapeFactory.Create<InteractionHeaderShape>(Slide);
                shape.InteractionGuid = this.Guid;
                return shape;
            }
            else
            {
                var shape = ShapeFactory.Create<InteractionTitleTextBox>(Slide);
                return shape;
            }
        }

        protected virtual bool HasHeaderShape => false;

        protected virtual bool HasNavigationButtonsInHeader => this.HasHeaderShape;

        /// <summary>
        /// Spans the slide width minus 30, centred with a 15-pixel margin each side, 15 pixels from
        /// the top. Example: a 720-wide slide gives x 15 and width 690. The height of 10 is
        /// replaced by the title box's own height in CreateTitlePlaceholder.
        /// </summary>
        protected virtual RectangleF DefaultTitleLocation
        {
            get
            {
                float width = Slide.Size.Width - 30;
                var top = 15;
                return new RectangleF((Slide.Size.Width - width) / 2, top, width, 10F);
            }
        }

        #endregion

        #region MediaShape
        /// <summary>
        /// Resolved among this interaction's own shapes, unlike TitleBox, which looks on the slide
        /// first.
        /// </summary>
        public IShape MediaShape
        {
            get { return Shapes.GetShape(this.mediaguid); }
            set
            {
                mediaguid = value == null ? Guid.Empty : value.Guid;
            }
        }
        #endregion

        public Guid SoundGuid
        {
            get { return this.soundguid; }
            // History is recorded before the value changes, and only when it actually changes;
            // assigning the same Guid adds no undo entry and no change notification.
            set
            {
                if (soundguid != value)
                {
                    this.AddHistory(CaptureResources.Resources.Sound);
                    soundguid = value;
                    MakeDirty();
                    NotifyChange();
                }
            }
        }

        #region BasicShape overrides

        public override bool IsScored => true;

        /// <summary>
        /// 60 pixels smaller than the slide in each direction: a 720×540 slide gives 660×480.
        /// </summary>
        public override Size DefaultSize => new Size((Slide.Size.Width) - 60, (Slide.Size.Height) - 60);

        public override string PluralTriggerDescription => CaptureResources.Resources.TheInteractions;

        protected override string DefaultTypeName => this.DefaultName;

        protected override Type LayerType => typeof(InteractionBaseLayer);

        public bool IsAnyChildSelectedInHeirarchy => GetAnyChildSelectedInHierarchy();

        public override bool CanCopy => false;

        public override bool CanCut => false;

        /// <summary>
        /// Rejects any nested interaction and any incompatible choice. It returns true as soon as
        /// it reaches a shape that is not a choice, so the decision rests on shapes up to that
        /// point. If every shape is a compatible choice, the existing count plus the new ones must
        /// not exceed maxchoices: 8 existing plus 3 gives 11 &gt; 10, so false.
        /// </summary>
        public virtual bool CanPaste(IReadOnlyList<IShape> shapes)
        {
            int ok = 0;
            foreach (var shape in shapes)
            {
                // prevent pasting interaction IN an interaction
                if (shape is IInteractionBaseShape) return false;
                if (IsChoiceType(shape))
                {
                    if (IsCompatibleChoiceType(shape)) ok++;
                    else return false;
                }
                else
                {
                    return true;
                }
            }
            return this.Choices.Count + ok <= this.maxchoices;
        }

        /// <summary>
        /// Returns false as soon as any shape is a Likert statement, word-bank item, matching
        /// drag-drop item, labeled drop-down or combo-box sequence; otherwise true, including for
        /// an empty list.
        /// </summary>
        public static bool CanPasteWithoutInteraction(IReadOnlyList<IShape> shapes)
        {
            bool ok;
            foreach (var s in shapes)
            {
                if ((s is ILikertStatementShape) || (s is IWordBankItemShape) || (s is IMatchingDragDropItemShape) || (s is ILabeledDropDownShape) || (s is IComboBoxSequenceShape))
                {
                    ok = true;
                }
                else
                {
                    ok = false;
                }
                if (ok)
                {
                    ok = false;
                    return ok;
                }
            }
            return true;
        }

        #endregion BasicShape overrides

        #region Feedback        
        
        /// <summary>
        /// Gets the <see cref="InteractionFeedbackType"/>s supported option by the interaction.
        /// </summary>
        public virtual InteractionFeedbackType SupportedFeedbackTypes => InteractionFeedbackType.None | InteractionFeedbackType.ByInteraction | InteractionFeedbackType.ByChoice;

        // invalidate all layers
        private void InvalidateChildren()
        {
            // Each child is marked dirty with DirtyReason.Unknown, iterating a read-only view of
            // the children.
            foreach (var item in Children.AsReadOnly())
            {
                item.Invalidate(DirtyReason.Unknown);
            }
        }
        #endregion

        #region IInteraction Members

        /// <summary>
        /// While defaultfeedback is set, the value is computed live: ByInteraction if the project's
        /// survey or graded default asks for feedback, otherwise None, and also None when the
        /// project is not a Story.
        /// </summary>
        public InteractionFeedbackType FeedbackType
        {
            get
            {
                if (defaultfeedback)
                {
                    var story = Project as Story;
                    if (story != null)
                    {
                        if (this.IsSurvey)
                        {
                            if (story.QuizManager.QuestionDefaults.ShowFeedbackSurvey) return InteractionFeedbackType.ByInteraction;
                        }
                        else
                        {
                            if (story.QuizManager.QuestionDefaults.ShowFeedbackGraded) return InteractionFeedbackType.ByInteraction;
                        }
                    }

                    return InteractionFeedbackType.None;
                }

                return feedbacktype;
            }
            set
            {
                // Compares with the effective value, so setting what the defaults already give
                // changes nothing and leaves defaultfeedback set.
                if (this.FeedbackType != value)
                {
                    using (var undoGroup = UndoManager.BeginUndoGrouping(CaptureResources.Resources.FeedbackType))
                    {
                        // The interaction and the root slide's sub-slides are added to the undo
                        // group before archiving and rebuilding, so one undo restores both.
                        undoGroup.Add(this);
                        undoGroup.Add(this.Slide.RootSlide.SubSlides);
                        this.ArchiveFeedbackSubSlides();
                        this.feedbacktype = value;
                        this.defaultfeedback = false;
                        UpdateSubSlides();
                    }
                }
            }
        }

        /// <summary>
        /// ByInteraction builds the interaction-level sub-slides, ByChoice builds per-choice ones,
        /// and None resets attempts to One. Any other value, such as a combination of flags, skips
        /// straight to the shared dirty, notify and invalidate steps.
        /// </summary>
        private void UpdateSubSlides()
        {
            if (feedbacktype == InteractionFeedbackType.ByInteraction)
            {
                this.CreateInteractionSubSlides();
            }                
            else if (feedbacktype == InteractionFeedbackType.None)
            {
                this.Attempts = InteractionAttempts.One;
            }
            else if (feedbacktype == InteractionFeedbackType.ByChoice)
            {
                CreateChoiceSubSlides();
            }

            this.MakeDirty();
            this.NotifyChange();
            this.InvalidateChildren();
        }

        /// <summary>
        /// Created on first read against the current slide, so reading it always yields a
        /// collection; the setter replaces it, as the copy constructor does.
        /// </summary>
        private SubSlides ArchivedFeedbackSubSlides { get => mg ?? (mg = new SubSlides(Slide as ISlide)); set => mg = value; }

        #endregion

        #region Assets

        /// <summary>
        /// An asset counts as dirty if the base says so or any archived feedback sub-slide uses it
        /// dirty.
        /// </summary>
        public override bool AssetIsDirty(Guid assetGuid)
        {
            return base.AssetIsDirty(assetGuid) || this.ArchivedFeedbackSubSlides.Any(subSlide => subSlide.AssetIsDirty(assetGuid));
        }

        /// <summary>
        /// Archived sub-slides are updated too, so feedback restored from the archive reflects the
        /// asset's current state.
        /// </summary>
        public override void UpdateForAsset(Guid assetGuid)
        {
            base.UpdateForAsset(assetGuid);

            foreach (var subSlide in this.ArchivedFeedbackSubSlides)
            {
                subSlide.UpdateForAsset(assetGuid);
            }
        }


        #endregion
    }
}
