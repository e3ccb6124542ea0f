/*
 * Adds question-awareness, undoable slide settings, advance-mode trigger upkeep, legacy
 * deserialization and player publishing to a generic model-backed slide. Most decisions go through
 * GetInteraction, which returns the first interaction shape on the slide. Drag and drop, clicking,
 * accessibility, resuming, pasting, scoring and layout type all defer to that shape when it exists
 * and fall back to the base slide otherwise. Property setters compare against the model, register
 * undo, write the model, then mark the slide dirty. Publishing builds the player slide in
 * GetSlideObject and wires completion events, and OnWrite then adds navigation rules to the
 * written slide.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Autofac;
using Zaldaren.Bridgewater.Player;
using Zaldaren.Bridgewater.Player.Accessibility;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Navigation;
using Zaldaren.Bridgewater.Player.Actions.Object;
using Zaldaren.Bridgewater.Player.Actions.Timers;
using Zaldaren.Bridgewater.Player.Conditions;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Events.Object;
using Zaldaren.Bridgewater.Player.Events.Object.Slide;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Configuration;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.DataModel.Storyline.Slides;
using Zaldaren.Design;
using Zaldaren.Design.DataModel.Slides;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.TabOrder;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.Triggers.UI;
using Zaldaren.Model;
using Zaldaren.Model.Player;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Properties;
using ElbeLia.Quiz;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;
using ElbeLia.SlideNumbers;
using ElbeLia.Slides;
using Zaldaren.ThreeSixty.Facade;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Translation;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using static Zaldaren.Design.ProjectFile;
using Action = Zaldaren.Design.Triggers.Action;

namespace ElbeLia.DataModel.Slides
{
    /// <summary>
    /// TModel must derive from StorylineSlideBaseModel and have a parameterless constructor; the
    /// nested persistence participant at the end repeats this constraint for its own model type.
    /// </summary>
    [Serializable]
    public abstract class exSlideBase<TModel> : Slide<TModel>, IStorylineSlideBase, IIssueProvider, ITrigger, IAdvanceMode, IObjectComboBoxItem, IPlayerSearch, ISlideNavigationDataProvider
        where TModel :  StorylineSlideBaseModel, new()
    {
        protected exSlideBase( TModel model ) : base( model )
        {

        }

        protected exSlideBase( ISlides slides, TModel model )
            : base( slides, model )
        {
        }


        /// <summary>
        /// Serialization constructor; restoring stored state is left entirely to the base
        /// constructor, and older keyed entries are handled through LegacySetObjectData below.
        /// </summary>
        protected exSlideBase(SerializationInfo info, StreamingContext context ) : base( info, context ) { }

        /// <summary>
        /// Exposes the project through the IStory interface; it reads the Project property declared
        /// further down, which casts base.Project to Story.
        /// </summary>
        public IStory Story { get { return this.Project; } }


        public override string Name
        {
            get { return base.Name; }
            set
            {
                // The comparison is taken before the assignment so the event fires only on a real
                // change: setting "Intro" on a slide already named "Intro" raises nothing.
                bool notify = base.Name != value;
                base.Name = value;
                if ( notify )
                    NotifySlideNameChange();
            }
        }

        /// <summary>
        /// Raised after Name has taken a new value; the sender is this slide and the arguments are
        /// empty.
        /// </summary>
        public event EventHandler OnSlideNameChange;

        private void NotifySlideNameChange()
        {
            // With no subscribers the delegate is null, so it is invoked only when at least one
            // handler is attached.
            if ( OnSlideNameChange != null )
                OnSlideNameChange( this, EventArgs.Empty );
        }
        /// <summary>
        /// Keeps the slide on a layout of the same name when a new master is applied. For example,
        /// an old layout named "Title Only" maps to the new master's "Title Only" if it has one. A
        /// null old layout, an empty name or a name the new master lacks all end on the new
        /// master's BlankLayout.
        /// </summary>
        protected override void SetLayoutCore( IMasterSlide newMaster, IBaseLayout oldLayout )
        {
            string oldLayoutName = null;
            if (oldLayout != null )
                oldLayoutName = oldLayout.Name;

            ILayout newLayout = null;
            if (!String.IsNullOrEmpty(oldLayoutName))
                newLayout = newMaster.FindLayoutByName(oldLayoutName);

            if ( newLayout == null )
                newLayout = newMaster.BlankLayout;

            this.Layout = newLayout;
        }

        protected override void OnLayoutApplied(EventArgs e)
        {
            base.OnLayoutApplied(e);
            // Runs after the base has applied the layout so the interaction sees the new one;
            // slides without an interaction skip the call through the null-conditional.
            GetInteraction()?.NotifyLayoutChanged();
        }

        /// <summary>
        /// A slide counts as scorable exactly when it holds at least one interaction shape.
        /// </summary>
        public override bool IsScorable
        {
            get
            {
                return this.HasInteraction;
            }
        }

        /// <summary>
        /// When an interaction exists, it alone decides the drag role, even for shapes it does not
        /// own; the base answer is used only on slides without one.
        /// </summary>
        public override bool IsDragItem( IShape shape )
        {
            IInteractionBaseShape interactionShape = GetInteraction();
            if ( interactionShape != null )
                return interactionShape.ShapeIsDragItem( shape );

            return base.IsDragItem( shape );
        }

        /// <summary>
        /// Same rule as IsDragItem: the interaction, if present, is the only judge of drop targets.
        /// </summary>
        public override bool IsDropTarget( IShape shape )
        {
            IInteractionBaseShape interactionShape = GetInteraction();
            if ( interactionShape != null )
                return interactionShape.ShapeIsDropTarget( shape );

            return base.IsDropTarget( shape );
        }


        /// <summary>
        /// A shape is clickable when the interaction treats it as interactive or as a drop target.
        /// </summary>
        public override bool IsClickableShape( IShape shape )
        {
            IInteractionBaseShape interactionShape = GetInteraction();
            if ( interactionShape != null )
            {
                // A shape whose root time parent is a shape state is checked through the shape
                // that owns that state, so a state answers the same way as its shape.
                IShapeState shapeState = shape.RootTimeParent as IShapeState;
                if ( shapeState != null )
                    return interactionShape.ShapeIsInteractive( shapeState.Shape ) || interactionShape.ShapeIsDropTarget( shapeState.Shape );

                return interactionShape.ShapeIsInteractive( shape ) || interactionShape.ShapeIsDropTarget( shape );
            }

            return base.IsClickableShape( shape );
        }

        public override void AssignAccessibility( IAccessibleShape shape, bwIAccessibility accObj )
        {
            // The base assignment runs first so the interaction can add to or replace what the
            // base set on the accessibility object.
            base.AssignAccessibility( shape, accObj );

            IInteractionBaseShape interactionShape = GetInteraction();
            if ( interactionShape != null )
                interactionShape.AssignAccessibility( shape, accObj );
        }

        /// <summary>
        /// Enumerates Shapes on every call; true as soon as any shape implements
        /// IInteractionBaseShape, the same test used by HasQuestionShapes.
        /// </summary>
        public bool HasInteraction
        {
            get
            {
                IEnumerable<IInteractionBaseShape> interactions = Shapes.OfType<IInteractionBaseShape>();
                return interactions.Any();
            }
        }

        public bool ShowInReview
        {
            get { return Model.ShowInReview; }
            set
            {
                // Undo is registered before the model changes so the entry can hold the old value;
                // writing the current value skips both undo and the dirty flag.
                if ( Model.ShowInReview != value )
                {
                    this.RegisterUndo( CaptureResources.Resources.ShowInReview, "ShowInReview" );
                    Model.ShowInReview = value;
                    MakeDirty();
                }
            }
        }

        public bool IncludeInSlideCounts
        {
            get { return Model.IncludeInSlideCounts; }
            set
            {
                // Same pattern as ShowInReview: no-op writes register no undo and leave the slide
                // clean.
                if ( Model.IncludeInSlideCounts != value )
                {
                    this.RegisterUndo( CaptureResources.Resources.Include, "IncludeInSlideCounts" );
                    Model.IncludeInSlideCounts = value;
                    MakeDirty();
                }
            }
        }

        /// <summary>
        /// True only when the slide's interaction is a results interaction whose quiz exists and is
        /// timed; question slides, slides without an interaction and results slides without a quiz
        /// all give false.
        /// </summary>
        public bool TimerEnabled
        {
            get
            {
                if (HasInteraction)
                {
                    var res = GetInteraction() as IResultsInteraction;
                    if (res != null)
                    {
                        var quiz = res.GetQuiz();
                        if (quiz != null)
                        {
                            return quiz.Timed;
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Returns the first interaction shape in Shapes order, or null when Shapes is null or
        /// holds none. Every interaction-dependent member here goes through this, so a slide with
        /// several interaction shapes is governed by the first one only.
        /// </summary>
        public IInteractionBaseShape GetInteraction()
        {
            var shapes = Shapes;
            if (shapes == null)
                return null;

            return shapes
            .OfType<IInteractionBaseShape>()
            .Select(shape => shape)
            .FirstOrDefault();
        }

        /// <summary>
        /// Interactive shapes of a shuffled interaction report no support for first-level
        /// animation; every other shape, and every shape on an unshuffled or interaction-free
        /// slide, reports support.
        /// </summary>
        public override bool ShapeSupportsFirstLevelAnimation( IShape shape )
        {
            var interaction = GetInteraction();
            if ( interaction != null && interaction.Shuffle && interaction.ShapeIsInteractive( shape ) )
            {
                return false;
            }
            return true;
        }

        public GridListItemLinkType LinkType
        {
            get { return (GridListItemLinkType)Model.LinkType; }
            set
            {
                // Same undo, write and dirty sequence as the other model-backed setters.
                if ( Model.LinkType != value )
                {
                    this.RegisterUndo( CaptureResources.Resources.LinkType, "LinkType" );
                    Model.LinkType = value;
                    MakeDirty();
                }
            }
        }

        /// <summary>
        /// Hides the base Project with a Story-typed version; the cast throws if the base project
        /// is not a Story.
        /// </summary>
        public new Story Project
        {
            get { return (Story)base.Project; }
        }

        public AdvanceMode AdvanceMode
        {
            get { return (AdvanceMode)Model.AdvanceMode; }
            set
            {
                if ( Model.AdvanceMode != value )
                {
                    this.RegisterUndo( CaptureResources.Resources.SlideAdvance, "AdvanceMode" );
                    Model.AdvanceMode = value;
                    // During undo or redo the trigger list is left untouched; only a direct edit
                    // adds or removes the end-of-timeline trigger.
                    if (!UndoManager.IsUndoingOrRedoing)
                    {
                        AddAdvanceModeTrigger( value );
                    }
                    // Unlike the other setters, this one passes false to MakeDirty.
                    this.MakeDirty( false );
                }
            }
        }

        /// <summary>
        /// Keys that LegacySetObjectData matches against stored entries; renaming one means entries
        /// stored under the old key are no longer recognised.
        /// </summary>
        private static class SerializationConstants
        {
            public const string AdvanceMode = "advancemode";
            public const string LinkType = "linktype";
            public const string ShowInReview = "showInReview";
            public const string IncludeInSlideCounts = "includeInSlideCounts";
            public const string ContentLibraryTemplateId = "contentLibraryTemplateId";
        }

        /// <summary>
        /// Keeps one "OnTimeLineEnd" trigger, fired on "OnEnd" and advancing to the next slide, in
        /// step with the mode. Any mode other than None removes the first matching trigger if there
        /// is one. None adds a trigger only when no match exists, so switching to None twice still
        /// leaves a single trigger.
        /// </summary>
        private void AddAdvanceModeTrigger( AdvanceMode newmode )
        {
            List<ITriggerBase> triggers =
                Triggers.FindTriggersByEventTypeAndName( "OnEnd",
                                                         "OnTimeLineEnd" );

            if ( newmode != AdvanceMode.None )
            {
                if ( triggers.Count > 0 )
                {
                    // Only the first match is removed, and the project is told about that same
                    // trigger.
                    Triggers.Remove( triggers[0] );
                    ProjectFile.Current.NotifyTriggerRemoved( triggers[0] );
                }
                return;
            }

            if ( triggers == null || triggers.Count == 0 )
            {
                // The new trigger listens for "OnEnd" and runs Advance with the Next subtype,
                // which moves to the next slide when the timeline ends.
                ITriggerBase trigger = TriggerBaseCreator.Create( "OnTimeLineEnd", TriggerType.Event,
                      delegate ( ITriggerData data )
                      {
                          data.OnStringEvent = "OnEnd";
                          data.Action = Action.Advance;
                          data.ActionSubType = ActionSubType.Next;
                      } );
                Triggers.Add( trigger );
                // The project is notified after the trigger is in the list, matching the removal
                // path above.
                ProjectFile.Current.NotifyTriggerAdded( trigger );
            }
        }

        public override string LayoutSlideType
        {
            get
            {
                string slideTypeBacking = base.LayoutSlideType;

                // A "Quiz Questions" slide whose interaction is missing or hidden reports "Quiz
                // Questions Answered"; every other stored type passes through unchanged.
                if (slideTypeBacking == "Quiz Questions")
                {
                    var interaction = GetInteraction();
                    if (interaction == null || interaction.Hidden)
                        slideTypeBacking = "Quiz Questions Answered";
                }

                return slideTypeBacking;
            }
            set
            {
                // The setter stores the value as given; the substitution happens only when
                // reading.
                base.LayoutSlideType = value;
            }
        }

        public override string ReviewModePlayerLayoutName
        {
            get
            {
                // In review mode a slide with an interaction uses the interaction's player layout,
                // falling back to the project's layout for "Content" when that name is null or
                // empty; other slides use the base layout.
                if (HasInteraction)
                {
                    var interaction = GetInteraction();
                    string layoutName = interaction.GetPlayerLayoutName();
                    if (string.IsNullOrEmpty(layoutName))
                    {
                        return Project.PlayerData.GetLayoutNameForSlideType("Content");
                    }
                    return layoutName;
                }
                return base.ReviewModePlayerLayoutName;
            }
        }

        ISlideNavigationData ISlideNavigationDataProvider.SlideReviewModeNavigationData
        {
            get
            {
                // Only slides with an interaction get review-mode navigation data; all others
                // return null.
                if ( !HasInteraction )
                    return null;

                // The flags are set on the object returned by CopyFrom. Next and previous buttons
                // and gestures are forced on and Submit is forced off, because review lets the
                // learner move freely without answering again.
                ISlideNavigationData navigationData = global::Zaldaren.Design.Publish.Player.SlideNavigationData.CopyFrom( base.SlideNavigationData );
                navigationData.NextButton = true;
                navigationData.PreviousButton = true;
                navigationData.NextGesture = true;
                navigationData.PreviousGesture = true;
                navigationData.SubmitButton = false;
                return navigationData;
            }
        }

        public bool IncludeInImport
        {
            get;
            set;
        }

        public string ContentLibraryTemplateId
        {
            get;
            set;
        }

        bool ITrigger.ImmediateAction
        {
            get
            {
                // True exactly when AdvanceMode is None.
                return this.AdvanceMode == AdvanceMode.None;
            }
        }

        public override string GetVariablePropertyPath(Guid guid)
        {
            // The attempt-count variable is prefixed with the interaction ID of the root slide,
            // not of this slide. For example, ID "Q1" and path P give "Q1.$P".
            string propertyPath = Project.Variables.GetVariablePropertyPath(guid);

            if (propertyPath == Variables.AttemptCountVarNameRef)
            {
                var slide = this.RootSlide as IStorylineSlideBase;
                if (slide != null && slide.HasInteraction)
                {
                    IInteractionBaseShape shape = slide.GetInteraction();
                    if (shape != null)
                    {
                        // Any other variable, or a root slide without an interaction, keeps the
                        // plain path returned by the project.
                        return shape.InteractionID + "." + "$" + propertyPath;
                    }
                }
            }

            return propertyPath;
        }

        public override List<Guid> SpecialVariableGuids()
        {
            var interaction = GetInteraction();
            // Only a non-survey interaction with limited attempts exposes the attempt-count guid;
            // every other case returns null rather than an empty list.
            if (interaction != null && !interaction.IsSurvey && interaction.Attempts != InteractionAttempts.Unlimited)
            {
                return new List<Guid>() { Variables.AttemptCountGuid };
            }
            return null;
        }

        public override bool ShouldSerialize
        {
            // Persistence is decided by the save filter; the same filter gates asset references
            // below, so an excluded slide contributes no assets.
            get { return SaveFilter.IsIncluded(this); }
        }

        public override void AddAssetReference(IAssetUsageCalculator calculator)
        {
            if (SaveFilter.IsIncluded(this))
                base.AddAssetReference(calculator);
        }

        /// <summary>
        /// Resolved from the Autofac container on every access; nothing is cached here.
        /// </summary>
        private static ISaveFilter SaveFilter
        {
            get { return ContainerFactoryBase.Container.Resolve<ISaveFilter>(); }
        }

        public override void OnDeserialization(object sender)
        {
            base.OnDeserialization(sender);
            // After deserialization, a slide that records a content-library template id reports
            // that template as in use.
            if (!string.IsNullOrEmpty(ContentLibraryTemplateId))
                Factory.TemplateFactory.Library.NotifyInUse(ContentLibraryTemplateId);
        }

        protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            // Each entry is offered to the base first, then tested against each legacy key in
            // turn. The first match returns true, and false tells the caller the entry was not
            // handled.
            if (base.LegacySetObjectData(entry, c, context))
                return true;

            if (entry.GetEnumValue(SerializationConstants.AdvanceMode, Model.AdvanceMode))
                return true;

            if (entry.GetEnumValue(SerializationConstants.LinkType, Model.LinkType))
                return true;

            //set show in review
            if (entry.GetBoolean(c, SerializationConstants.ShowInReview, Model.ShowInReview))
                return true;

            //set include in slide counts
            if (entry.GetBoolean(c, SerializationConstants.IncludeInSlideCounts, Model.IncludeInSlideCounts))
                return true;

            string key = null;
            // The template id is read into a local and stored only when the key matches, so other
            // entries leave the property untouched.
            if (entry.GetString(c, SerializationConstants.ContentLibraryTemplateId, ref key))
            {
                this.ContentLibraryTemplateId = key;
                return true;
            }
            return false;
        }

        protected override bool ShouldResume()
        {
            // A slide with an interaction and ResetMode Never always resumes; other slides use the
            // base rule.
            if ((ResetMode == ResetMode.Never) && HasInteraction)
                return true;

            return base.ShouldResume();
        }

        public override bool ShouldResumeShape(IShape shape)
        {
            bool baseShouldResume = base.ShouldResumeShape(shape);
            // A base "yes" is kept; a base "no" is overridden for shapes the interaction treats as
            // interactive, so answer shapes resume their state.
            if (!baseShouldResume)
            {
                IInteractionBaseShape interaction = GetInteraction();
                if (interaction != null)
                    return interaction.ShapeIsInteractive(shape);
            }
            return baseShouldResume;
        }

        public override bool IsCombinedResultsSlide()
        {
            // True only for a results interaction whose quiz exists and shows all results in one
            // place; a missing quiz or a non-results slide gives false.
            var resultsInteraction = GetInteraction() as IResultsInteraction;
            if (resultsInteraction != null)
            {
                var quiz = resultsInteraction.GetQuiz();
                if (quiz == null)
                    return false;

                return quiz.ResultsMode == QuizResultsMode.AllInOne;
            }

            return false;
        }

        public override IEnumerable<Guid> GetCombinedResultSlideGuids()
        {
            var resultsInteraction = GetInteraction() as IResultsInteraction;
            // The null-conditional chain yields null when there is no results interaction or no
            // quiz, which the next line turns into an empty sequence.
            var guids =
                resultsInteraction?.GetQuiz()?.ResultsDataList.Select(resultQuestionData => resultQuestionData.ID);

            return guids ?? Enumerable.Empty<Guid>();
        }

        #region PlayerPublish
        /// <summary>
        /// Publishes no slide-start event, replacing the base behaviour.
        /// </summary>
        protected override void PublishSlideStartEvent( IPlayerService service, IPlayerTimeline timeLine, bwSlideBase slide, Operators _operator )
        {
        }

        protected override void PublishSlideCompleteEvent(IPlayerService service, IPlayerTimeline timeLine, bwSlideBase slide)
        {
            // MP4 output that ignores the Next button jumps straight to the next slide when all
            // timelines complete.
            var mp4GoNext = service.MP4 && !service.HonorNextButtonNavigation;
            if (mp4GoNext)
            {
                var action = TriggerPublish.FindEventOfType(slide.Events, typeof(bwEvtAllOpenTimelinesComplete), true);
                if (action.Actions == null) action.Actions = new bwActionList();
                var nextSlideId = this.GetNextSlideGuid();
                // At the end of the project the next id is empty, so no jump is added, but the
                // method still returns and skips the advance wiring below.
                if (nextSlideId != Guid.Empty)
                    TriggerPublish.CreateJumpToSlideAction(service, action.Actions, slide, null,
                        nextSlideId, slide, "_current");
                return;
            }

            // Supported is always true here, so the test reduces to mode None outside review-mode
            // publishing.
            IAdvanceMode advanceMode = this;
            if (advanceMode.Supported && advanceMode.Mode == AdvanceMode.None && (service.PublishType & PublishType.ReviewMode) == 0)
            {
                    // Builds the chain from the all-timelines-complete event to
                    // ActGrpOnAllTimelinesComplete, then to ActGrpOnNextButtonClick. Each link is
                    // added only when the execute action is missing, so publishing twice adds no
                    // duplicates.
                    var nextBtnClickActionGroup = TriggerPublish.FindActionGroup(slide, "ActGrpOnNextButtonClick", true);
                    var allTimelineCompleteEvent = TriggerPublish.FindEventOfType(slide.Events, typeof(bwEvtAllOpenTimelinesComplete), true);
                    var slideCompleteActionGroup = TriggerPublish.FindActionGroup(slide, "ActGrpOnAllTimelinesComplete", true);
                    var exeActionGroupAction = TriggerPublish.FindExeAction(allTimelineCompleteEvent.Actions, slideCompleteActionGroup.Name);
                    if (exeActionGroupAction == null)
                    {
                        exeActionGroupAction = new bwActExeActionGroup(slideCompleteActionGroup.Name);
                        allTimelineCompleteEvent.AddAction(exeActionGroupAction);
                    }
                    // Second link: completing the slide runs the same group as clicking Next.
                    exeActionGroupAction = TriggerPublish.FindExeAction(slideCompleteActionGroup.Actions, nextBtnClickActionGroup.Name);
                    if (exeActionGroupAction == null)
                    {
                        exeActionGroupAction = new bwActExeActionGroup(nextBtnClickActionGroup.Name);
                        slideCompleteActionGroup.AddAction(exeActionGroupAction);
                    }
            }
        }

        private Guid GetNextSlideGuid()
        {
            // Looks first at the rest of this scene after this slide's index, then at each later
            // scene from its start. For example, the last slide of scene 0 finds nothing in scene
            // 0 and scans scene 1 from index 0.
            var slide = GetNextSlideInScene(this.Scene, this.Index + 1);
            if (slide == null)
            {
                for (var sceneIndex = this.Scene.Index + 1; sceneIndex < this.Scene.Scenes.Count; sceneIndex++)
                {
                    var scene = this.Scene.Scenes[sceneIndex];
                    slide = GetNextSlideInScene(scene);
                    if (slide != null)
                        break;
                }
            }
            // An empty guid means no slide follows anywhere in the project.
            return slide == null ? Guid.Empty : slide.Guid;
        }

        private ISlide GetNextSlideInScene(IScene scene, int startIndex = 0)
        {
            // Slides implementing IPlayerSlideDraw are skipped, so only ordinary slides count as
            // the next slide.
            for (var slideIndex = startIndex; slideIndex < scene.Slides.Count; slideIndex++)
            {
                var slide = scene.Slides[slideIndex];
                if (slide is IPlayerSlideDraw)
                    continue;
                return slide;
            }
            return null;
        }

        protected override bwAction[] GetSlideCompleteActions(IPlayerService service)
        {
            // Returns an empty array rather than null, so callers can iterate the result safely.
            return new bwAction[] { };
        }

        protected override void PublishAddCustomVariables(IPlayerService service, bwSlideBase slide)
        {
        }

        private List<IQuiz> GetQuizzes()
        {
            // With multiple-quiz support, every quiz is returned; otherwise the list holds only
            // the quiz from the project's LMS result slide.
            return ProjectRules.SupportsMultipleQuizzes ? new List<IQuiz>(Project.QuizManager.GetQuizzes()) : new List<IQuiz>() { Project.QuizManager.GetLMSResultSlideQuiz() };
        }

        public override bwSlide GetSlideObject(IPlayerService service, bwISlideContainer slideContainer)
        {
            var slide = base.GetSlideObject(service, slideContainer);
            // GetNavIndex always yields -1, so every slide published here gets that nav index.
            slide.NavIndex = GetNavIndex();

            // Publish timers
            var timers = GetQuizzes();
            foreach (var timer in timers)
            {
                // Timers are added only on non-results slides, for timed countdown quizzes, and
                // outside MP4 and review publishing. The interaction check is repeated for each
                // quiz.
                if (!(GetInteraction() is IResultsInteraction) && timer.Timed && timer.TimerMode == TimerMode.Countdown && ((service.PublishType & PublishType.MP4Mode) == 0) && ((service.PublishType & PublishType.ReviewMode) == 0))
                {
                    var timeLine = slide.FindEvent(typeof(bwEvtSlideStart), true) as bwEvtSlideStart;
                    var path = PlayerUtils.BuildPath("_player", timer.TimerName);
                    // The timer plays and shows at slide start only while that quiz's QuizComplete
                    // variable equals "false", so a finished quiz does not restart its clock.
                    var conditionStatement = new bwCompare(eCompareOp.eq, PlayerUtils.BuildPath("_player", timer.UniqueKey, "QuizComplete"), eValueType.var, "false", eValueType.ImmediateValue);
                    var ifThenAction = new bwActIfThen(conditionStatement);
                    ifThenAction.AddThenAction(new bwActPlayTimer(path));
                    ifThenAction.AddThenAction(new bwActShowTimer(path));
                    timeLine.AddAction(ifThenAction);
                }
            }

            IInteractionBaseShape interaction = GetInteraction();
            if (interaction != null)
            {
                interaction.NotifyGettingSlide();
                // For hidden questions the interaction must make sure next and previous slide
                // actions exist, since the learner cannot answer to move on.
                if (interaction.Hidden)
                {
                    //Handle the nav actions for hidden questions
                    interaction.EnsureNextSlideActionExists(service, slide);
                    interaction.EnsurePrevSlideActionExists(service, slide);
                }
            }

            bwEvent transitionInEvent = slide.FindEvent(typeof(bwEvtTransitionIn), true);
            // Records the last-viewed slide on transition in. The first action assigns "_player."
            // and the second applies the Format operator with AbsoluteId to that value, so the two
            // must stay in this order.
            transitionInEvent.AddAction(new bwActAdjustVar(PlayerUtils.BuildPath("_player", Project.LastViewedVariable), eVarOperator.assign, eValueType.str, "_player."));
            transitionInEvent.AddAction(new bwActAdjustVar(PlayerUtils.BuildPath("_player", Project.LastViewedVariable), eVarOperator.Format, eValueType.var, "AbsoluteId"));

            // Result icons appear in the menu only when the project rules and the player setting
            // both allow them.
            slide.ShowMenuResultIcon = ProjectRules.SupportsMenuResultIcons && Project.PlayerData.EnableResultsIcons;
            // A rule-supplied table-of-contents title replaces the slide title only when it is
            // non-empty.
            string entryTitle = ProjectRules.GetTableOfContentsEntryTitle(this);
            if (!String.IsNullOrEmpty(entryTitle))
                slide.Title = entryTitle;

            AddPreviousButtonHandler(slide);
            slide.PublishString = PublishString;

            return slide;
        }

        public override void OnWrite(IPlayerService service, bwSlideBase slideBase)
        {
            // The interaction sees the written slide before the navigation restrictions and
            // retry-mode overrides are added, in that order.
            GetInteraction()?.NotifySlideBaseWrite(slideBase);

            //Write out the navigation restrictions
            NavigationRestrictionActionBuilder navigationrestrictions = new NavigationRestrictionActionBuilder(slideBase, this, Project.PlayerData, service);
            navigationrestrictions.Build();

            //Write out retry mode navigation overrides.
            RetryModeNavigationOverridesBuilder retrymodeoverrides = new RetryModeNavigationOverridesBuilder(slideBase, this, service);
            retrymodeoverrides.Build();
        }

        private void AddPreviousButtonHandler(bwSlide slide)
        {
            // The history-back handler is added only when the rules require it and the slide has
            // no previous-slide event yet, so an existing handler is kept.
            if (ProjectRules.AlwaysPublishPrevButtonHandler && slide.FindEvent<bwEvtPrevSlide>() == null)
            {
                bwActionGroup prevActionGroup = slide.AddActionGroup("ActGrpOnPrevButtonClick");
                prevActionGroup.AddAction(new bwActHistoryPrev());
                bwEvtPrevSlide prevEvent = new bwEvtPrevSlide();
                prevEvent.AddAction(new bwActExeActionGroup(prevActionGroup.Name));
                slide.AddEvent(prevEvent);
            }
        }
#endregion

        public override void AssignTabOrderForPublish()
        {
            // The sorter decides the order and the publisher applies it; the slide itself holds no
            // tab indices here.
            IList<TabOrderShape> orderedShapes = TabOrderShapeSorter.GetOrderedShapes(this);
            new TabOrderPublisher().AssignTabOrderForPublish(orderedShapes);
        }

        public IList<IQuestionBankSlide> GetAssociatedQuestionBankSlides()
        {
            // Scans the draw slides of every scene for question banks that contain a question
            // pointing at this slide's Guid; the result is an empty list when there are none.
            return Project.Scenes
                .SelectMany(scene =>
                    scene.FindSlideDrawSlides().OfType<IQuestionBankSlide>(),
                    (scene, questionBankSlide) => questionBankSlide)
                .Where(slide => slide.GetQuestions().Any(question => question.SlideGuid == this.Guid)).ToList();
        }

        public override string GetAbsoluteKey( object context )
        {
            var bankScene = Scene as IQuestionBankScene;
            if (bankScene != null)
            {
                // Inside a question bank scene, when the current content's tag is neither a scene
                // nor a slide, the key is nested under the bank's draw-slide key plus this slide's
                // UniqueKey; otherwise the base key is used.
                if (bwContent.Content != null && !(bwContent.Content.Tag is IScene || bwContent.Content.Tag is ISlide))
                {
                    var slide = bankScene.GetDrawSlide();
                    if (slide != null)
                    {
                        return PlayerUtils.BuildPath(slide.GetAbsoluteKey(context), UniqueKey);
                    }
                }
            }

            return base.GetAbsoluteKey(context);
        }

        public int GetNavIndex()
        {
            // Always -1, whatever the slide's position.
            return -1;
        }

        protected override void OnRemoved( EventArgs e )
        {
            // Both removing the slide and removing its scene tell the interaction that this slide
            // is gone, after the base handling has run.
            base.OnRemoved(e);
            IInteractionBaseShape interaction = GetInteraction();
            if (interaction != null)
                interaction.NotifySlideRemoved(this);
        }

        protected override void OnSceneRemoved(System.EventArgs e)
        {
            base.OnSceneRemoved(e);
            IInteractionBaseShape interaction = GetInteraction();
            if (interaction != null)
                interaction.NotifySlideRemoved(this);
        }

        protected override void OnAdded( EventArgs e )
        {
            // The base add handling runs first, then the interaction is told the slide was added.
            base.OnAdded(e);
            IInteractionBaseShape interaction = GetInteraction();
            if (interaction != null)
                interaction.NotifySlideAdded(this);
        }

        /// <summary>
        /// Subscriptions through IAdvanceMode are accepted and discarded, so no handler attached
        /// this way is ever invoked.
        /// </summary>
        event EventHandler IAdvanceMode.AdvanceModeChanged
        {
            add { }
            remove { }
        }

        AdvanceMode IAdvanceMode.Mode
        {
            get { return AdvanceMode; }
            // Interface writes go through the public AdvanceMode setter and so get the same undo
            // and trigger handling.
            set { AdvanceMode = value; }
        }

        bool IAdvanceMode.Supported
        {
            get { return true; }
        }

        public override bool HasQuestionShapes
         {
            get
            {
                // Same test as HasInteraction, stopping at the first interaction shape.
                foreach (var shape in Shapes)
                {
                    if (shape is IInteractionBaseShape)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public override bool CanPaste(IReadOnlyList<IShape> shapes)
        {
            // The first interaction shape on the slide alone decides whether the shapes may be
            // pasted.
            foreach (var shape in this.Shapes)
            {
                var interactionShape = shape as IInteractionBaseShape;
                if (interactionShape != null)
                    return interactionShape.CanPaste(shapes);
            }

            // Without an interaction, shape sets that InteractionBase rejects are refused before
            // the base check runs.
            if (!InteractionBase.CanPasteWithoutInteraction(shapes))
                return false;

            return base.CanPaste(shapes);
        }

        #region IPlayerService Members

        public override IList<IPlayerScene> GetScenes(IPlayerService service)
        {
            List<IPlayerScene> playerScenes = new List<IPlayerScene>();

            // ProjectRules fills the list and receives the base scene list as a callback, which it
            // may use or ignore.
            ProjectRules.GetScenes(Project, service, playerScenes, () => base.GetScenes(service));

            return playerScenes;
        }

        object IObjectComboBoxItem.Object
        {
            // The combo-box entry stands for the slide itself; it has no image or thumbnail, both
            // setters discard their value, and it is always selectable.
            get { return this; }
        }

        Image IObjectComboBoxItem.Image
        {
            get
            {
                return null;
            }
            set {  }
        }

        Guid IObjectComboBoxItem.ThumbnailId
        {
            get
            {
                return Guid.Empty;
            }
            set {  }
        }

        bool IObjectComboBoxItem.CanSelect
        {
            get { return true; }
        }
        #endregion

        string IPlayerSearch.SearchString
        {
            get
            {
                // Results slides contribute nothing to player search; every other slide uses its
                // general search string.
                var isResultSlide = this.GetInteraction() is IResultsInteraction;
                return isResultSlide ? string.Empty : ((ISupportsSearching)this).SearchString;
            }
        }

        string IPlayerSearch.SearchStringForLanguage(ILanguage language)
        {
            // Per-language search text is always empty.
            return string.Empty;
        }

        protected override bool CanDuplicateTimeManager(ITimeManager timeManager)
        {
            // The check is made on the time manager being duplicated, not on this slide. A slide
            // with an interaction shows a warning and is refused, and everything else goes to the
            // base.
            var slide = timeManager as IStorylineSlideBase;
            if (slide != null && slide.HasInteraction)
            {
                MessageBoxEx.Show(CaptureResources.Resources.CanDuplicateTimeManager, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
            return base.CanDuplicateTimeManager(timeManager);
        }

        public void AssignNumberingData(bwContent content)
        {
            // Delegates to the numbering helper; nothing from this slide is passed along.
            SlideNumberingPublishDataHelper.AssignNumberingData(content);
        }

        protected override IModelElementPersistenceParticipant CreatePersistenceParticipant()
        {
            // Supplies the participant that lets the save filter decide whether this slide's model
            // is persisted.
            return new exSlideBaseModelPersistenceParticipant<TModel>(this);
        }

        private sealed class exSlideBaseModelPersistenceParticipant<TSlideModel> : SlideModelPersistenceParticipant<TSlideModel> where TSlideModel : TModel, new()
        {
            private exSlideBase<TSlideModel> exSlideBase { get; }

            public override bool CanPersist(ModelElement model)
            {
                // Persistence follows ShouldSerialize, so the save filter decides whether the
                // model is saved.
                return exSlideBase.ShouldSerialize;
            }

            public exSlideBaseModelPersistenceParticipant(exSlideBase<TSlideModel> slide) : base(slide)
            {
                exSlideBase = slide;
            }
        }
    }
}
