/*
 * Manages a project's quiz settings: its question banks, quizzes, LMS result slide, tracking mode,
 * and the scoring, quizzes, timers and variables handed to the player at publish time. Wrapper
 * objects for quizzes, question banks and question defaults are built lazily over the shared
 * QuizManagerModel, and model reloads are forwarded to the ones that already exist. Tracking mode
 * follows one of two paths, chosen by Features.MultipleQuizTracking. One path combines flags by
 * inspecting complete-course and submit triggers, then writes the result back to the model. The
 * other resolves a single legacy mode. A message subscription opened in the constructors
 * re-evaluates tracking mode when slides are deleted or submit or complete triggers change, and it
 * is disposed together with the cached wrappers. A nested persistence participant adjusts the
 * model just before it is written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using System.Xml.Linq;
using Zaldaren.Bridgewater.Player;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Navigation;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Quizzing;
using Zaldaren.Collections;
using Zaldaren.Collections.Generic;
using Zaldaren.Configuration;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.History;
using Zaldaren.DataModel.Storyline.Quiz;
using Zaldaren.Design;
using Zaldaren.Design.DataModel.Publish;
using Zaldaren.Design.DataModel.Scenes;
using Zaldaren.Design.Document;
using Zaldaren.Design.Project.Messages;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.Triggers.Trigger.Messages;
using Zaldaren.Model;
using Zaldaren.Model.Quizzing;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;
using ElbeLia.DataModel.Scenes;
using ElbeLia.DataModel.Slides;
using ElbeLia.Design.Triggers;
using ElbeLia.Properties;
using ElbeLia.Quiz;
using ElbeLia.Shapes.Interactions;
using ElbeLia.Slides;
using Action = Zaldaren.Design.Triggers.Action;
using Quizzes = ElbeLia.DataModel.Quiz.Quizzes;

namespace ElbeLia.DataModel.Quiz
{
    /// <summary>
    /// Abstract base whose state lives in Model, a QuizManagerModel; subclasses can replace the
    /// quiz collection by overriding CreateQuizzes.
    /// </summary>
    [Serializable]
    public abstract class QuizManager<TModel> : HistoryCollectionItem<QuizManagerModel>, IQuizManager, IPlayerSlideBank, IAssetUser, IAssetConsumer, Zaldaren.Design.Publish.IQuizManager, ISlideNumbersProvider
    {
        /// <summary>
        /// Cache built from Model.Defaults on first read, or assigned directly by legacy
        /// deserialization.
        /// </summary>
        private QuestionDefaults questionDefaults;
        [SerializationTestIgnore]
        private IQuestionBankScenes questionbanks;
        /// <summary>
        /// Created on first use through the Quizzes property; set back to null on dispose and on
        /// legacy load so it is rebuilt from Model.Quizzes.
        /// </summary>
        private IQuizzes quizzes;
        [SerializationTestIgnore]
        private IDisposable trackingModeDetectionSubscription;

        /// <summary>
        /// Lazy creation without a lock, unlike the question banks; the virtual CreateQuizzes
        /// decides the concrete collection.
        /// </summary>
        private IQuizzes Quizzes
        {
            get { return quizzes ?? (quizzes = CreateQuizzes()); }
        }

        
        /// <summary>
        /// The default collection wraps Model.Quizzes and receives this manager as its owner.
        /// </summary>
        protected virtual IQuizzes CreateQuizzes()
        {
            return new Quizzes(this, Model.Quizzes);
        }
        
        /// <summary>
        /// If the model holds no banks, the default-bank path creates both the model node and one
        /// default scene; otherwise the existing model data is wrapped against the current project.
        /// </summary>
        public IQuestionBankScenes QuestionBanks
        {
            get {
                if (questionbanks == null) {
                    if (Model.QuestionBanks == null) {
                        questionbanks = CreateDefaultQuestionBank();
                    }
                    else {
                        questionbanks = new Scenes.QuestionBankScenes(ProjectFile.Current.Project, Model.QuestionBanks);
                    }
                }

                return questionbanks;
            }
        }

        
        /// <summary>
        /// Forwards to the private builder, so interface callers get the same locking and caching.
        /// </summary>
        IQuestionBankScenes IQuizManager.CreateDefaultQuestionBank()
        {
            return CreateDefaultQuestionBank();
        }

        /// <summary>
        /// Locks on this and rechecks the field, so concurrent first reads of QuestionBanks create
        /// one collection. The collection initializer adds one new scene whose Description is the
        /// localized default bank name. Reached through the interface while the model already holds
        /// banks, it wraps those banks and still adds one extra default scene to them.
        /// </summary>
        private IQuestionBankScenes CreateDefaultQuestionBank()
        {
            lock (this) {// Double checked locking
                if (questionbanks != null) {
                    return questionbanks;
                }

                if (Model.QuestionBanks == null) {
                    Model.QuestionBanks = new QuestionBankScenesModel();
                }

                questionbanks = new Scenes.QuestionBankScenes(ProjectFile.Current.Project, Model.QuestionBanks) {
                    exSceneFactory.CreateQuestionBankScene(scene => {
                        scene.Description = CaptureResources.Resources.DefaultQuestionBank;
                    })
                };

                return questionbanks;
            }
        }

        /// <summary>
        /// Reads and writes the model field directly, without undo or dirty marking, unlike
        /// QuizType and the result settings below.
        /// </summary>
        public Guid LMSResultSlideGuid {
            get {
                return Model.LmsResultSlideGuid;
            }
            set {
                Model.LmsResultSlideGuid = value;
            }
        }

        public IQuestionDefaults QuestionDefaults {
            get { return questionDefaults ?? (questionDefaults = new QuestionDefaults(Model.Defaults)); }
        }


        /// <summary>
        /// Only a real change registers an undo entry, labelled with a resource string, and marks
        /// the document dirty; assigning the same value does nothing.
        /// </summary>
        public Zaldaren.DataModel.Enums.QuizType QuizType {
            get { return Model.QuizType; }
            set {
                if (Model.QuizType != value) {
                    this.RegisterUndo(CaptureResources.Resources.ResultType);
                    Model.QuizType = value;
                    MakeDirty();//we don't track slide changes to quiz manager
                }
            }
        }

        /// <summary>
        /// Prefers the project that owns the question banks when it is a Story, and otherwise falls
        /// back to the current story project. Reading it builds QuestionBanks, which can create a
        /// default bank.
        /// </summary>
        private Story Story => ((IScenes)QuestionBanks).Project as Story ?? StoryFile.CurrentProject;

        /// <summary>
        /// Stored in the current project's player navigation settings rather than in Model, and
        /// changed without an undo entry.
        /// </summary>
        public bool AllowFinishWithoutAnswering {
            get { return ProjectProvider.Current.PlayerData.NavigationSettings.AllowFinishWithoutAnsweringAll; }
            set {
                if (ProjectProvider.Current.PlayerData.NavigationSettings.AllowFinishWithoutAnsweringAll != value) {
                    ProjectProvider.Current.PlayerData.NavigationSettings.AllowFinishWithoutAnsweringAll = value;
                    MakeDirty();
                }
            }
        }

        public bool ShowResult {
            get { return Model.ShowResult; }
            set {
                if (Model.ShowResult != value) {
                    this.RegisterUndo(CaptureResources.Resources.ShowResult);
                    Model.ShowResult = value;
                    MakeDirty();//we don't track slide changes to quiz manager
                }
            }
        }

        /// <summary>
        /// Same change-gated undo-then-dirty pattern as QuizType; the value comes from the
        /// ResultFinishAction enum.
        /// </summary>
        public Zaldaren.DataModel.Enums.ResultFinishAction NoResultSlideFinishAction {
            get { return Model.NoResultSlideFinishAction; }
            set {
                if (Model.NoResultSlideFinishAction != value) {
                    this.RegisterUndo(CaptureResources.Resources.FinishAction);
                    Model.NoResultSlideFinishAction = value;
                    MakeDirty();//we don't track slide changes to quiz manager
                }
            }
        }

        /// <summary>
        /// The string inequality compares contents, so assigning equal text registers no undo step.
        /// </summary>
        public string NoResultSlideFinishUrl {
            get { return Model.NoResultSlideFinishUrl; }
            set {
                if (Model.NoResultSlideFinishUrl != value) {
                    this.RegisterUndo(CaptureResources.Resources.Url);
                    Model.NoResultSlideFinishUrl = value;
                    MakeDirty();//we don't track slide changes to quiz manager
                }
            }
        }

        /// <summary>
        /// Both constructors, including the deserialization one, start listening for tracking-mode
        /// changes.
        /// </summary>
        public QuizManager(QuizManagerModel model) : base(model) { ListenForTrackingModeChanges(); }

        protected QuizManager(SerializationInfo info, StreamingContext context) : base(info, context) { ListenForTrackingModeChanges(); }

        /// <summary>
        /// Forwards only to wrappers already created; wrappers not yet built read the new model
        /// when they are first accessed.
        /// </summary>
        public override void OnModelChanged()
        {
            base.OnModelChanged();
            (quizzes as IModelItem)?.OnModelChanged();
            questionDefaults?.OnModelChanged();
            (questionbanks as IModelItem)?.OnModelChanged();
        }

        /// <summary>
        /// Merges SlideDeleted messages with Changed messages whose trigger action is SubmitResults
        /// or CompleteCourse. The null-conditional chain filters out Changed messages that carry no
        /// trigger data. Each message that passes causes one UpdateTrackingMode call.
        /// </summary>
        private void ListenForTrackingModeChanges()
        {
            trackingModeDetectionSubscription = ApplicationDispatcher.Messages.Observe<SlideDeleted>().Select(_ => Unit.Default)
                .Merge(ApplicationDispatcher.Messages.Observe<Changed>()
                    .Where(message =>
                        message.Trigger?.Data?.Action is Action.SubmitResults ||
                        message.Trigger?.Data?.Action is Action.CompleteCourse
                    ).Select(_ => Unit.Default)
                ).Subscribe(_ => UpdateTrackingMode());
        }

        /// <summary>
        /// Leaves a stored None alone. Otherwise it recomputes the mode, and if no flag survives it
        /// resets to AutoDetect through the setter. Example: stored Results, the last tracked
        /// submit trigger is deleted, and there is no complete trigger. Results and Triggers are
        /// both cleared, and without AutoDetect no Slide bit is added, so the result is None and
        /// the mode becomes AutoDetect.
        /// </summary>
        private void UpdateTrackingMode()
        {
            if (Model.TrackingMode == TrackingMode.None) {
                return;
            }

            // The provider is disposed as soon as this one calculation finishes;
            // CalculateTrackingMode also writes the computed flags into the model.
            using (var provider = new SubmitTriggerProvider()) {
                if (CalculateTrackingMode(provider) == TrackingMode.None) {
                    // Setting AutoDetect changes neither the Results bit nor the Triggers bit, so
                    // the setter toggles no triggers here; it only clears the force flag and
                    // stores the value.
                    TrackingMode = TrackingMode.AutoDetect;
                }
            }
        }

        /// <summary>
        /// Replacement runs bank by bank on the calling thread.
        /// </summary>
        public void ReplaceAsset(IReplacementAssetInfo replacementAssetInfo)
        {
            QuestionBanks.ForEach(bank => bank.ReplaceAsset(replacementAssetInfo));
        }

        /// <summary>
        /// Banks are processed concurrently, so the calculator receives AddAssetReference calls
        /// from several threads at once.
        /// </summary>
        public void AddAssetReference(IAssetUsageCalculator calculator)
        {
            Parallel.ForEach(QuestionBanks, bank => bank.AddAssetReference(calculator));
        }

        /// <summary>
        /// As an asset consumer the manager reports neutral values: no name, an empty index path,
        /// no slide, no containment, and a Navigate that does nothing.
        /// </summary>
        string IAssetConsumer.ConsumerName => null;

        IndexPath IAssetConsumer.IndexPath => IndexPath.Empty;

        IAssetConsumerSlide IAssetConsumer.ConsumerSlide => null;

        bool IAssetConsumer.IsContainedWithinScene(object scene) => false;

        bool IAssetConsumer.IsContainedWithinSlide(object slide) => false;

        void IAssetConsumer.Navigate() { }

        /// <summary>
        /// Returns a fresh default slide bank object; the player service is not consulted.
        /// </summary>
        bwSlideBank IPlayerSlideBank.GetSlideBankObject(IPlayerService service)
        {
            return new bwSlideBank();
        }

        /// <summary>
        /// Gathers every question-bank slide, then every slide draw from all project scenes and
        /// their slide refs. It keeps only bank slides whose UniqueKey matches some ref's SlideId,
        /// and labels the survivors in order. It returns null when the banks are empty or no draw
        /// exists; if draws exist but yield no refs, every slide is removed and an empty list comes
        /// back.
        /// </summary>
        IList<IPlayerSlide> IPlayerSlideBank.GetSlides(IPlayerService service)
        {
            var slides = new List<IPlayerSlide>();
            foreach (var scene in QuestionBanks) {
                foreach (var slide in scene.Slides) {
                    slides.Add(slide as IPlayerSlide);
                }
            }

            if (slides.Count > 0) {
                var slideDraws = new List<IPlayerSlideDraw>();
                // Every project scene, not just the question banks, is cast to IPlayerScene to ask
                // for its draws.
                foreach (var scene in ((IScenes)QuestionBanks).Project.Scenes.AsReadOnly()) {
                    var slideDrawList = ((IPlayerScene)scene).GetSlideDraws(service);
                    if (slideDrawList != null)
                        slideDraws.AddRange(slideDrawList);
                }

                if (slideDraws.Count > 0) {
                    var sliderefs = new List<bwSlideRef>();
                    foreach (var slideDraw in slideDraws) {
                        var referenceList = slideDraw.GetSlideRefs();
                        if (referenceList != null) {
                            sliderefs.AddRange(referenceList);
                        }
                    }

                    // A slide survives if any collected ref points at its UniqueKey; duplicate
                    // refs to the same slide keep it only once, since slides are filtered rather
                    // than refs.
                    slides.RemoveAll(slide => sliderefs.Find(sr => sr.SlideId == ((ISlide) slide).UniqueKey) == null);
                    var count = slides.Count;
                    // Numbering happens after filtering, so labels count only drawn slides.
                    // Example: 3 survivors receive the format arguments (1, 3), (2, 3) and (3, 3).
                    for (var index = 0; index < count; ++index) {
                        slides[index].PublishString =
                            string.Format(CaptureResources.Resources.QuestionLabel, index + 1, count);
                    }

                    return slides;
                }
            }

            return null as List<IPlayerSlide>;
        }

        /// <summary>
        /// With the feature, every read recomputes the mode and writes it back to the model.
        /// Without it, the stored value is mapped through the legacy rules.
        /// </summary>
        public TrackingMode TrackingMode {
            get {
                if (Features.MultipleQuizTracking.IsAvailable()) {
                    using (var provider = new SubmitTriggerProvider()) {
                        return CalculateTrackingMode(provider);
                    }
                }

                return LegacyTrackingMode(Model.TrackingMode);
            }
            // With the feature, the setter compares the Results and Triggers bits against the
            // freshly computed mode and toggles matching project triggers only for bits that
            // change. Example: the current mode is Triggers and the new value is Results. Both
            // bits differ, so SubmitResults triggers are enabled and CompleteCourse triggers
            // disabled. The value is then stored as given.
            set {
                if (Features.MultipleQuizTracking.IsAvailable()) {
                    var current = TrackingMode;
                    var changeResults = (value & TrackingMode.Results) != (current & TrackingMode.Results);
                    var changeTriggers = (value & TrackingMode.Triggers) != (current & TrackingMode.Triggers);
                    var useResults = value.HasFlag(TrackingMode.Results);
                    var useTriggers = value.HasFlag(TrackingMode.Triggers);

                    if (changeResults || changeTriggers) {
                        foreach (var trigger in ProjectProvider.Current.GetAllTriggers().Where(trigger =>
                            (changeResults && trigger.Data.Action == Action.SubmitResults) ||
                            (changeTriggers && trigger.Data.Action == Action.CompleteCourse))) {
                            // SubmitResults follows the Results bit and CompleteCourse follows the
                            // Triggers bit; the default arm keeps Enabled as it is, since the
                            // filter above passes only those two actions.
                            trigger.Data.Enabled = trigger.Data.Action switch {
                                Action.CompleteCourse => useTriggers,
                                Action.SubmitResults => useResults,
                                _ => trigger.Data.Enabled
                            };
                            // Each changed trigger is announced, which also raises the Changed
                            // messages this manager listens to.
                            ProjectProvider.Current.NotifyTriggerChanged(trigger);
                        }
                    }
                }

                // Clearing the force flag first makes the legacy getter honour the explicitly
                // stored value from now on.
                ForceTrackingModeAutoDetection = false;
                Model.TrackingMode = value;
            }
        }

        /// <summary>
        /// Without the feature, it returns the legacy getter and ignores the provider. With the
        /// feature, Triggers is set exactly when an enabled complete-course trigger exists, and
        /// Results exactly when some quiz has a tracked submission type. Under AutoDetect, Slide is
        /// added only when neither of those is set. The result is stored and returned. Example:
        /// stored AutoDetect, no complete trigger and one tracked quiz give AutoDetect|Results with
        /// Slide cleared.
        /// </summary>
        public TrackingMode CalculateTrackingMode(SubmitTriggerProvider provider)
        {
            if (!Features.MultipleQuizTracking.IsAvailable()) {
                return TrackingMode;
            }

            var trackingMode = Model.TrackingMode.Value;

            if (CanUseCompleteTrigger) {
                trackingMode |= TrackingMode.Triggers;
            }
            else {
                trackingMode &= ~TrackingMode.Triggers;
            }

            if (CalculateQuizzesWithEnabledSubmissionTriggers(provider).Any()) {
                trackingMode |= TrackingMode.Results;
            }
            else {
                trackingMode &= ~TrackingMode.Results;
            }

            // Without AutoDetect, the Slide bit stays as it was stored, so an explicit Slide
            // choice survives next to the other bits.
            if (trackingMode.HasFlag(TrackingMode.AutoDetect)) {
                if (trackingMode.HasFlag(TrackingMode.Results) || trackingMode.HasFlag(TrackingMode.Triggers)) {
                    trackingMode &= ~TrackingMode.Slide;
                }
                else {
                    trackingMode |= TrackingMode.Slide;
                }
            }

            // Every calculation overwrites the stored mode, without undo or dirty marking.
            Model.TrackingMode = trackingMode;
            return trackingMode;
        }

        /// <summary>
        /// Resolves one mode from the stored value, or AutoDetect when forced. AutoDetect or
        /// Triggers gives Triggers when a complete trigger exists. An explicit Triggers without one
        /// falls back to Slide. AutoDetect or Results gives Results when the LMS result slide has a
        /// quiz, else Slide. Any other value is returned unchanged. Example: AutoDetect, no
        /// complete trigger and a quiz on the result slide give Results.
        /// </summary>
        private TrackingMode LegacyTrackingMode(TrackingMode trackingMode)
        {
            if (ForceTrackingModeAutoDetection) {
                trackingMode = TrackingMode.AutoDetect;
            }

            // The `is` constant patterns test exact equality, so combined flag values never enter
            // these branches.
            if (trackingMode is TrackingMode.AutoDetect || trackingMode is TrackingMode.Triggers) {
                if (CanUseCompleteTrigger) {
                    return TrackingMode.Triggers;
                }
                else {
                    if (trackingMode is TrackingMode.Triggers) {
                        return TrackingMode.Slide;
                    }
                }
            }

            if (trackingMode is TrackingMode.AutoDetect || trackingMode is TrackingMode.Results) {
                if (GetLMSResultSlideQuiz() is null) {
                    return TrackingMode.Slide;
                }

                return TrackingMode.Results;
            }

            return trackingMode;
        }

        /// <summary>
        /// Tuple of project totals; this code reads Item1 for slides in the project, Item2 for
        /// slides in visible scenes and Item5 for slides in the preset.
        /// </summary>
        public (int, int, int, int, int) SlideNumbers => Story.SlideNumberProvider.ProjectTotals;

        /// <summary>
        /// With the feature, the count is the visible-scenes total; otherwise it is summed by the
        /// rules below.
        /// </summary>
        public int SlideCount {
            get {
                if (Features.MultipleQuizTracking.IsAvailable()) {
                    return this.SlideNumbers.Item2;
                }
                else {
                    int count = 0;

                    //The slideCount for the LMS is calculated as followed:

                    //In QM4 we can't just count the number of slides in the project because not all slides in QM4 are
                    //necessarily in the Question Banks. In this case we need to make sure that we count slides in
                    //Scenes as part of the SlideCount as well. QM4 is different in the way that it lets authors
                    //create question banks that contain slides that they don't want to have graded.

                    //In QM5 and above(and potentially other projects) there are no Scenes outside of QuestionBanks so
                    //we only need to count the number of scenes in the question banks(Whilst accounting for randomisation).
                    if (ProjectFile.ProjectRules.AllQuestionsAreInQuestionBanks) {
                        // Example: a randomized bank with IncludeCount 3 and 8 slides adds 3, a
                        // randomized bank with IncludeCount 10 and 6 slides adds 6, and a plain
                        // bank with 5 slides adds 5, giving 14.
                        foreach (IQuestionBankScene questionBank in QuestionBanks) {
                            //If the questionbank is randomized we have to count the number of questions taken, which is an int value set by the user.
                            if (questionBank.Randomize) {
                                //We need to double check that if the user enters a number somewhere between the 0 and the amount of slides.
                                //if the user enters a larger is that is larger than the amount of slides we have to use the amount of slides
                                count += Math.Min(questionBank.IncludeCount, questionBank.Slides.Count);
                            }
                            else {
                                //The project has no Scenes, so we can simply add the slide count in the QuestionBank
                                count += questionBank.Slides.Count;
                            }
                        }
                    }
                    else {
                        //In QM4.5 we have to count the amount of slides in all of the scenes, since there is no randomization.
                        //We are ignoring the cover scene still.
                        count += Story.Scenes.Sum(scene => scene.Slides.Count);
                    }

                    return count;
                }
            }
        }

        /// <summary>
        /// With the feature, the stored number is ignored on read and the count comes from the
        /// tracking data. The setter writes the model directly, without undo or dirty marking.
        /// </summary>
        public int SlidesViewedToComplete {
            get {
                if (!Features.MultipleQuizTracking.IsAvailable()) {
                    return Model.SlidesViewedToComplete.Value;
                }

                return SlidesViewedTrackingData.CalculateRequiredSlidesViewedCount();
            }
            set => Model.SlidesViewedToComplete = value;
        }

        private ISlidesViewedTrackingData slidesViewedTrackingData;

        /// <summary>
        /// Created once, on first read, over this manager and the shared model.
        /// </summary>
        public ISlidesViewedTrackingData SlidesViewedTrackingData =>
            slidesViewedTrackingData ??=
                new SlidesViewedTrackingData(this, Model);


        /// <summary>
        /// Scans the top-level slides of every story scene in order and wraps those whose
        /// interaction is a results interaction; each read builds a new list.
        /// </summary>
        public IList<IQuizResultSlide> ResultSlides {
            get {
                IList<IQuizResultSlide> resultSlideIds = new List<IQuizResultSlide>();
                Story.Scenes.ForEach(scene => {
                    scene.Slides.ForEach(slide => {
                        if (((IStorylineSlideBase) slide).GetInteraction() is IResultsInteraction) {
                            resultSlideIds.Add(new QuizResultSlide(slide.Guid.ToString(), slide.DisplayName));
                        }
                    });
                });

                return resultSlideIds;
            }
        }

        /*
         * By setting and getting the property that tells the player which quiz to report results on,
         * we can guarantee that in LMS mode only 1 quiz will ever call for result slides to be hidden.
         */
        public IQuizResultSlide ResultSlideToTrack {
            // Null when no LMS result slide can be resolved.
            get {
                ISlide lmsResultSlide = GetLMSResultSlide();
                if (lmsResultSlide is not null) {
                    return new QuizResultSlide(lmsResultSlide.Guid.ToString(), lmsResultSlide.DisplayName);
                }

                return null as IQuizResultSlide;
            }
            // The setter parses value.Id into a Guid; new Guid(string) throws FormatException for
            // text that is not a GUID.
            set => LMSResultSlideGuid = new Guid(value.Id);
        }

        /// <summary>
        /// True when any slide or sub-slide in any scene, including the shapes and layouts checked
        /// recursively, has an enabled CompleteCourse trigger; false when no story is available.
        /// </summary>
        public bool CanUseCompleteTrigger {
            get {
                if (Story is not null) {
                    return Story.GetAllScenes()
                        .SelectMany(scene => scene.Slides).Any(slide =>
                            SlideHasCompleteTrigger(slide) || slide.SubSlides.Any(SlideHasCompleteTrigger));
                }

                return false;
            }
        }


        /// <summary>
        /// Each read opens its own provider for the calculation.
        /// </summary>
        public IEnumerable<IQuiz> QuizzesWithEnabledSubmissionTriggers {
            get {
                using (var provider = new SubmitTriggerProvider()) {
                    return CalculateQuizzesWithEnabledSubmissionTriggers(provider);
                }
            }
        }

        /// <summary>
        /// Pairs each quiz from GetAllQuizzes with its computed submission type and keeps the
        /// quizzes whose type counts as tracked.
        /// </summary>
        public IEnumerable<IQuiz> CalculateQuizzesWithEnabledSubmissionTriggers(SubmitTriggerProvider provider)
        {
            return provider.ComputeSubmissionTypes(GetAllQuizzes())
                .Where(submittable => submittable.submitType.IsTracked())
                .Select(submittable => submittable.quiz);
        }


        /// <summary>
        /// Checks the slide's own triggers, then each shape's triggers, then recurses into the
        /// layout; a null layout ends the recursion with false.
        /// </summary>
        private bool SlideHasCompleteTrigger(ISlideBase slideBase)
        {
            if (slideBase is null)
                return false;

            return
                CollectionHasCompleteTrigger(slideBase.Triggers) ||
                slideBase.Shapes.Any(shape => CollectionHasCompleteTrigger(shape.Triggers)) ||
                SlideHasCompleteTrigger(slideBase.Layout);
        }

        /// <summary>
        /// Disabled CompleteCourse triggers are not counted.
        /// </summary>
        private bool CollectionHasCompleteTrigger(ITriggerCollection triggers)
        {
            return triggers
                .Any(trigger => trigger.Data.Action == Action.CompleteCourse
                                && trigger.Data.Enabled);
        }

        /// <summary>
        /// Produces one action that closes the window and jumps to the QM result slide, addressed
        /// by a path built from "_player", the slide's scene key and the slide key.
        /// </summary>
        public bwAction[] GetResultFinishActions()
        {
            var actions = new List<bwAction>();

            var qmResultSlide = GetQMResultSlide();
            var completePath = PlayerUtils.BuildPath(new[] {
                "_player", qmResultSlide.Scene.UniqueKey, qmResultSlide.UniqueKey
            });
            actions.Add(new bwActCloseWindowGotoAndPlay(completePath, eValueType.Direct, "_current"));

            return actions.ToArray();
        }

        /// <summary>
        /// Adds unconditionally, whereas AddQuizAndVariables skips quizzes already present.
        /// </summary>
        public void AddQuiz(IQuiz quiz)
        {
            Quizzes.Add(quiz);
        }

        /// <summary>
        /// Adds only when the quiz is not already contained; this method touches nothing beyond the
        /// quiz collection.
        /// </summary>
        public void AddQuizAndVariables(IQuiz quiz)
        {
            if (!Quizzes.Contains(quiz)) {
                Quizzes.Add(quiz);
            }
        }

        /// <summary>
        /// Returns a new list, so callers can modify it without affecting the collection.
        /// </summary>
        public List<IQuiz> GetAllQuizzes()
        {
            return Quizzes.ToList();
        }

        /// <summary>
        /// Returns null without a story. Under multiple-quiz rules, it looks up the slide by the
        /// stored GUID and, failing that, takes the last quiz result slide in story order.
        /// Otherwise the project rules' result slide filter decides.
        /// </summary>
        public ISlide GetLMSResultSlide()
        {
            Story project = Story;

            if (project is null)
                return null;

            if (ProjectFile.ProjectRules.SupportsMultipleQuizzes) {
                return project.GetSlide(Model.LmsResultSlideGuid.Value) ?? GetLastResultSlideInStory();
            }

            return GetQMResultSlide();
        }

        /// <summary>
        /// The last match in scene-then-slide order wins. Example: quiz result slides at scene 1
        /// slide 4 and at scene 2 slide 1 give the latter.
        /// </summary>
        private ISlide GetLastResultSlideInStory()
        {
            ISlide lastSlide = null;
            foreach (var scene in Story.Scenes) {
                foreach (var slide in scene.Slides) {
                    foreach (var quiz in Quizzes) {
                        if (slide.Guid == quiz.ResultSlideGuid) {
                            lastSlide = slide;
                        }
                    }
                }
            }

            return lastSlide;
        }

        /// <summary>
        /// Null unless the resolved slide is a storyline slide whose interaction is a results
        /// interaction.
        /// </summary>
        public IQuiz GetLMSResultSlideQuiz()
        {
            if (GetLMSResultSlide() is IStorylineSlideBase resultSlide) {
                if (resultSlide.GetInteraction() is IResultsInteraction interaction) {
                    return interaction.GetQuiz();
                }
            }
            return null;
        }

        /// <summary>
        /// Hands the story, the quizzes that identify result slides, and whether the quiz type is
        /// Graded to the project rules' filter.
        /// </summary>
        public ISlide GetQMResultSlide()
        {
            return ProjectFile.ProjectRules.ResultSlideFilter.GetResultSlide(Story, Quizzes.OfType<IResultSlideIdentifier>().ToList(),
                QuizType == Zaldaren.DataModel.Enums.QuizType.Graded);
        }

        /// <summary>
        /// Returns only quizzes whose result slide still exists in the story, in collection order.
        /// </summary>
        public List<IQuiz> GetQuizzes()
        {
            var quizzes = new List<IQuiz>(Quizzes?.Count() ?? 0);

            if (Quizzes != null) {
                quizzes.AddRange(Quizzes
                    .Where(q => Story.GetSlide(q.ResultSlideGuid) != null));
            }

            return quizzes;
        }

        /// <summary>
        /// Without multiple-quiz support, at most one quiz is published, and none when there is
        /// no LMS result slide quiz.
        /// </summary>
        private List<IQuiz> PublishedQuizzes => ProjectFile.ProjectRules.SupportsMultipleQuizzes switch {
            true => GetQuizzes(),
            false => new List<IQuiz> { GetLMSResultSlideQuiz() }.Where(quiz => quiz is not null).ToList()
        };

        /// <summary>
        /// Read only by LegacyTrackingMode, where it overrides the stored value with AutoDetect;
        /// the TrackingMode setter clears it.
        /// </summary>
        public bool ForceTrackingModeAutoDetection { get; set; }

        /// <summary>
        /// With the feature, a preview gets no scoring. Otherwise one entry is created per set
        /// flag: a trigger entry, one results entry per tracked quiz with an ID holding the quiz
        /// GUID, and a slides entry. Example: Results|Slide with two tracked quizzes yields three
        /// entries. Without the feature, one entry is built from the legacy mode with no explicit
        /// ID.
        /// </summary>
        public List<bwScoring> CreateScoring(IPlayerService playerService)
        {
            var completionStatusCalculator = new CompletionStatusCalculator(playerService);
            ScoringData completionRequirements;

            if (Features.MultipleQuizTracking.IsAvailable()) {
                var scoringList = new List<bwScoring>();
                if (playerService.Previewing) {
                    return scoringList;
                }

                // One provider serves both the mode calculation and the MustPass checks; the quiz
                // list on the Results branch opens its own provider.
                using var provider = new SubmitTriggerProvider();
                var trackingMode = CalculateTrackingMode(provider);

                if (trackingMode.HasFlag(TrackingMode.Triggers)) {
                    scoringList.Add(CreateScoringFromScoringData(
                        new ScoringData(completionStatusCalculator) {
                            TrackType = eTrackType.CompletionTrigger
                        }, null, provider, "scoringId_Trigger"));
                }

                if (trackingMode.HasFlag(TrackingMode.Results)) {
                    scoringList.AddRange(QuizzesWithEnabledSubmissionTriggers.Select(quiz => CreateScoringFromScoringData(
                        GetResultsModeData(quiz, completionStatusCalculator), quiz, provider,
                        $"scoringId_Results_{quiz.Guid}")));
                }

                if (trackingMode.HasFlag(TrackingMode.Slide)) {
                    scoringList.Add(CreateScoringFromScoringData(
                        GetViewModeData(completionStatusCalculator), null, provider, "scoringId_Slides"));
                }

                return scoringList;
            }
            else {
                // Without the feature, each TrackingMode read maps the stored value through the
                // legacy rules.
                if (TrackingMode == TrackingMode.Results) {
                    completionRequirements = GetResultsModeData(GetLMSResultSlideQuiz(), completionStatusCalculator);
                }
                else if (TrackingMode == TrackingMode.Triggers) {
                    completionRequirements = new ScoringData(completionStatusCalculator) { TrackType = eTrackType.CompletionTrigger };
                }
                else {
                    completionRequirements = GetViewModeData(completionStatusCalculator);
                }

                // Passing a null provider is harmless here, because CreateScoringFromScoringData
                // reads the provider only when the feature is available.
                return new List<bwScoring> {CreateScoringFromScoringData(completionRequirements, GetLMSResultSlideQuiz(), null)};
            }
        }



        /// <summary>
        /// Returns the published quizzes cast to player quizzes, in a new list.
        /// </summary>
        public IList<IPlayerQuiz> CreateQuizzes(IPlayerService playerService)
        {
            IPlayerQuiz[] quizzes = PublishedQuizzes.Cast<IPlayerQuiz>().ToArray();
            return quizzes.ToList();
        }

        /// <summary>
        /// Only timed published quizzes become timers.
        /// </summary>
        public IList<IPlayerTimer> CreateTimers(IPlayerService playerService)
        {
            IPlayerTimer[] timers =
                PublishedQuizzes.Where(quiz => quiz.Timed).Cast<IPlayerTimer>().ToArray();

            return timers.ToList();
        }

        public void AddVariables(bwContent bwContent)
        {
            foreach (IQuiz quiz in PublishedQuizzes) {
                quiz.AddVariables(bwContent);
            }
        }

        /// <summary>
        /// Score-ref data adds a reference and copies the pass percent; other data copies the view
        /// threshold and slides-viewed mode. For a Buttons-mode quiz that must pass and whose
        /// result slide exists, matching score refs are marked MustPass when the quiz is tracked,
        /// or when its slide is the LMS result slide.
        /// </summary>
        private bwScoring CreateScoringFromScoringData(ScoringData scoringData, IQuiz quiz, SubmitTriggerProvider submitTriggerProvider, string scoringId = null)
        {
            var scoring = new bwScoring(scoringId);


            if (!scoringData.AddScoreRef) {
                scoring.TrackType = scoringData.TrackType;
                scoring.ViewThreshold = scoringData.ViewThreshold;
                scoring.SlidesViewedMode = scoringData.SlidesViewedMode;
                scoring.PassStatus = scoringData.PassStatus;
                scoring.FailStatus = scoringData.FailStatus;
            }
            else {
                scoring.AddScoreRef(scoringData.ScoreType, scoringData.ScoreRefKey, scoringData.ScoreWeight,
                    scoringData.ScoreMax);
                scoring.TrackType = scoringData.TrackType;
                scoring.PassPercent = scoringData.PassingScore;
                scoring.PassStatus = scoringData.PassStatus;
                scoring.FailStatus = scoringData.FailStatus;
            }



            if (quiz is not null && quiz.ResultsMode is QuizResultsMode.Buttons && quiz.MustPass) {
                ISlide slide = StoryFile.CurrentProject.GetSlide(quiz.ResultSlideGuid);
                if (slide is not null) {
                    // The condition groups as (feature and tracked) or LMS slide; short-circuiting
                    // means the provider is consulted only when the feature is available.
                    if ((Features.MultipleQuizTracking.IsAvailable()
                            && submitTriggerProvider.ComputeSubmissionType(quiz).IsTracked())
                            || slide == StoryFile.CurrentProject.QuizManager.GetLMSResultSlide()) {
                        // Matches refs by the quiz UniqueKey, the same key GetResultsModeData
                        // stores as ScoreRefKey.
                        foreach (bwScoreRef scoreRef in scoring.ScoreRefs) {
                            if (scoreRef.Reference == quiz.UniqueKey)
                                scoreRef.MustPass = true;
                        }
                    }
                }
            }

            return scoring;
        }

        /// <summary>
        /// Builds slides-viewed data. The total depends on the feature and the tracking data's
        /// source mode, and the threshold is clamped into range. Example: a total of 20 with
        /// threshold 25 or -1 becomes 20.
        /// </summary>
        private ScoringData GetViewModeData(CompletionStatusCalculator completionStatusCalculator)
        {
            //View Mode:
            //The courseware is used to view content, so we want to define how many pages they need to view in order to qualify as complete.
            var data = new ScoringData(completionStatusCalculator) {
                TrackType = eTrackType.SlidesViewed
            };

            var totalSlides = 0;
            // With the feature, this starting value is replaced below; without it, the stored
            // threshold is used.
            var viewThreshold = SlidesViewedToComplete;

            if (Features.MultipleQuizTracking.IsAvailable()) {
                totalSlides = SlidesViewedTrackingData.TotalSlidesSource switch {
                    SlidesViewedMode.SlidesInPreset => SlideNumbers.Item5,
                    SlidesViewedMode.SlidesInVisibleScenes => SlideNumbers.Item2,
                    SlidesViewedMode.SlidesInProject => SlideNumbers.Item1,
                    _ => throw new ArgumentOutOfRangeException(nameof(SlidesViewedTrackingData.TotalSlidesSource),
                        SlidesViewedTrackingData.TotalSlidesSource,
                        $"Unexpected {nameof(SlidesViewedMode)} value: {SlidesViewedTrackingData.TotalSlidesSource}")
                };
                viewThreshold = SlidesViewedTrackingData.CalculateRequiredSlidesViewedCount();
                data.SlidesViewedMode = SlidesViewedTrackingData.TotalSlidesSource;
            }
            else {
                // Without the feature, every slide of every story scene counts toward the total.
                totalSlides += Story.Scenes.Sum(scene => scene.Slides.Count);
            }

            // An out-of-range threshold, negative or above the total, becomes the total, so every
            // counted slide must be viewed.
            if (viewThreshold < 0 || viewThreshold > totalSlides) {
                viewThreshold = totalSlides;
            }

            data.ViewThreshold = viewThreshold;
            return data;
        }

        /// <summary>
        /// A null quiz yields data without a score ref, which then takes the non-ref branch of
        /// CreateScoringFromScoringData. Otherwise the quiz is scored as a percent out of 100 with
        /// weight 1. Survey-only quizzes track completion without a passing score.
        /// </summary>
        private ScoringData GetResultsModeData(IQuiz quiz, CompletionStatusCalculator completionStatusCalculator)
        {
            var completionRequirements = new ScoringData(completionStatusCalculator);

            if (quiz is not null) {
                completionRequirements.AddScoreRef = true;


                completionRequirements.ScoreType = eScoreType.Percent;
                completionRequirements.ScoreRefKey = quiz.UniqueKey;
                completionRequirements.ScoreWeight = 1;
                completionRequirements.ScoreMax = 100;

                completionRequirements.TrackType = eTrackType.ScoreOnly;

                if (quiz.AllQuestionsAreSurvey()) {
                    completionRequirements.TrackType = eTrackType.Completion;
                }
                else {
                    completionRequirements.PassingScore = quiz.PassingScore;
                }
            }

            return completionRequirements;
        }

        /// <summary>
        /// Retargets quizzes whose result slide GUID equals the old one; LMSResultSlideGuid is not
        /// changed here.
        /// </summary>
        public void UpdateGuids(Guid oldguid, Guid newguid)
        {
            foreach (IQuiz q in GetAllQuizzes().Where(qz => qz.ResultSlideGuid == oldguid))
                q.ResultSlideGuid = newguid;
        }

        /// <summary>
        /// Marks the owning story dirty as well, passing false to its MakeDirty.
        /// </summary>
        protected override void InternalMakeDirty()
        {
            base.InternalMakeDirty();
            Story.MakeDirty(false);
        }

        /// <summary>
        /// Disposes the subscription and the cached wrappers, and nulls the fields, so a later read
        /// of QuestionBanks or Quizzes rebuilds them.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            base.DisposeManagedResources();
            trackingModeDetectionSubscription?.Dispose();
            if (questionbanks != null) {
                questionbanks.Dispose();
                questionbanks = null;
            }

            if (quizzes != null) {
                quizzes.Dispose();
                quizzes = null;
            }
        }

        /// <summary>
        /// Keys matched against legacy serialization entries in LegacySetObjectData.
        /// </summary>
        private static class SerializationConstants
        {
            public const string QuestionBanks = "questionbanks";
            public const string Quizzes = "quizzes";
            public const string TrackingMode = "trackingmode";
            public const string QuizType = "quiztype";
            public const string QuestionDefaults = "questionDefaults";
            public const string LmsResultSlideGuid = "lmsresultslideguid";
            public const string SlidesViewedToComplete = "slidesviewedtocomplete";
            public const string ShowResult = "showResult";
            public const string NoResultSlideFinishAction = "noResultSlideFinishAction";
            public const string NoResultSlideFinishUrl = "noResultSlideFinishUrl";
        }

        /// <summary>
        /// Handles one legacy entry per call, giving the base class first chance; false means the
        /// key is not recognised. Bank and quiz entries are turned into XML-backed model nodes, and
        /// their cached wrappers are dropped so they rebuild from the new model. Scalar entries are
        /// read through GetSimpleValue against the matching model fields.
        /// </summary>
        protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            if (base.LegacySetObjectData(entry, c, context)) {
                return true;
            }

            object setObject;
            if ((setObject = entry.GetValue(SerializationConstants.QuestionBanks)) is not null) {
                Model.QuestionBanks = new QuestionBankScenesModel {
                    InnerElement = ((IQuestionBankScenes)setObject).CreateXElement(EmptyWriter.Empty, "QuestionBanks")
                };
                questionbanks = null;
                return true;
            }
            if ((setObject = entry.GetValue(SerializationConstants.Quizzes)) is not null) {
                Model.Quizzes = new QuizzesModel {
                    InnerElement = ((IQuizzes)setObject).CreateXElement(EmptyWriter.Empty, "Quizzes")
                };
                quizzes = null;
                return true;
            }
            if (entry.GetSimpleValue(SerializationConstants.TrackingMode, Model.TrackingMode)) { return true; }
            if (entry.GetSimpleValue(SerializationConstants.QuizType, Model.QuizType)) { return true; }
            // A legacy defaults object is cached directly rather than copied into Model.Defaults.
            if (entry.GetValue(SerializationConstants.QuestionDefaults) is QuestionDefaults questionDefaults) {
                this.questionDefaults = questionDefaults;
                return true;
            }
            if (entry.GetSimpleValue(c, SerializationConstants.LmsResultSlideGuid, Model.LmsResultSlideGuid)) { return true; }
            if (entry.GetSimpleValue(c, SerializationConstants.SlidesViewedToComplete, Model.SlidesViewedToComplete)) { return true; }
            if (entry.GetSimpleValue(c, SerializationConstants.ShowResult, Model.ShowResult)) { return true; }
            if (entry.GetSimpleValue(SerializationConstants.NoResultSlideFinishAction, Model.NoResultSlideFinishAction)) { return true; }
            if (entry.GetSimpleValue(c, SerializationConstants.NoResultSlideFinishUrl, Model.NoResultSlideFinishUrl)) { return true; }

            return false;
        }

        /// <summary>
        /// For each quiz whose result slide exists, replaces its question IDs with the GUIDs of
        /// every slide in the first story scene, then refreshes its property paths against the
        /// current project.
        /// </summary>
        public void SyncUpQuizzes()
        {
            foreach (var quiz in GetQuizzes()) {
                quiz.ClearQuestionIDs();
                foreach (var slide in Story.Scenes[0].Slides) {
                    quiz.AddQuestionID(slide.Guid);
                }

                quiz.UpdatePropertyPaths(ProjectFile.Current.Project);
            }
        }

        /// <summary>
        /// Runs only with the feature. It converts the stored mode with the legacy rules and stores
        /// the result unless the stored value was AutoDetect. Without Triggers, it disables every
        /// complete-course trigger. With Results, it assigns each quiz a submission type. Otherwise
        /// it disables every submit trigger.
        /// </summary>
        public void Upgrade()
        {
            if (!Features.MultipleQuizTracking.IsAvailable()) {
                return;
            }

            var originalMode = Model.TrackingMode.Value;
            var calculatedMode = LegacyTrackingMode(originalMode);

            //Don't overwrite reseted value
            if (originalMode is not TrackingMode.AutoDetect) {
                Model.TrackingMode = calculatedMode;
            }

            // Example: a legacy result of Slide disables all CompleteCourse triggers here and all
            // SubmitResults triggers in the else branch below.
            if (!calculatedMode.HasFlag(TrackingMode.Triggers)) {
                foreach (var trigger in Story.GetAllTriggers().Where(trigger => trigger.Data.Action == Action.CompleteCourse)) {
                    trigger.Data.Enabled = false;
                }
            }

            if (calculatedMode.HasFlag(TrackingMode.Results)) {
                // Collects every GUID that any slide references as a result slide, so quizzes can
                // be classified by whether their result slide is referenced.
                var resultSlides = new HashSet<Guid>(ProjectProvider.Current.GetAllScenes().SelectMany(scene => scene.GetSlides())
                    .SelectMany(slide => slide.GetCombinedResultSlideGuids()));

                var selectedQuiz = GetLMSResultSlideQuiz();

                using (var provider = new SubmitTriggerProvider()) {
                    //Skip for selected quiz, it would trigger auto detection again
                    foreach (var quiz in GetQuizzes().Where(quiz => quiz != selectedQuiz)) {
                        // A quiz whose result slide is referenced by some slide gets Question;
                        // otherwise it gets Slide.
                        var submissionType = resultSlides.Contains(quiz.ResultSlideGuid)
                            ? QuizSubmissionType.Question
                            : QuizSubmissionType.Slide;
                        quiz.SetQuizSubmissionType(submissionType, provider, false);
                    }

                    // Stopping here leaves the selected quiz's submission type unchanged.
                    if (selectedQuiz is null || provider.ComputeSubmissionType(selectedQuiz) == QuizSubmissionType.SlidesViewedOnly) {
                        return;
                    }

                    if (selectedQuiz.ResultsMode is QuizResultsMode.Buttons) {
                        //Previously only one quiz could send submit triggers,
                        //Question(customActionData = null) submit triggers were send for everything
                        //Parent(customActionData = resultSlideGuid) submit triggers were send for quizzes with button results mode
                        //We need to disable them to prevent double submission
                        var allSubmitTriggers = Story.GetAllTriggers().Where(trigger => trigger.Data.Action == Action.SubmitResults
                                && trigger.Data.CustomActionData != null)
                            .ToLookup(trigger => trigger.Data.CustomActionData.Guid, trigger => trigger);

                        // Each submit trigger with custom action data is grouped by the GUID in it.
                        // Only those matching the selected quiz's results data IDs are disabled,
                        // and these become redundant once the quiz submits through Results.
                        foreach (var trigger in selectedQuiz.ResultsDataList.SelectMany(rqd => allSubmitTriggers[rqd.ID])) {
                            trigger.Data.Enabled = false;
                        }
                    }

                    // Runs after the redundant triggers are disabled, and only for a selected quiz
                    // that is not slides-viewed-only.
                    selectedQuiz.SetQuizSubmissionType(QuizSubmissionType.Results, provider, false);
                }
            }
            else {
                foreach (var trigger in Story.GetAllTriggers().Where(trigger => trigger.Data.Action == Action.SubmitResults)) {
                    trigger.Data.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Supplies the participant that adjusts this manager's model during writing.
        /// </summary>
        protected override IModelElementPersistenceParticipant CreatePersistenceParticipant()
        {
            return new QuizManagerModelPersistenceParticipant(this);
        }

        /// <summary>
        /// Accepts every element, attribute and child; only Prepare changes anything.
        /// </summary>
        private sealed class QuizManagerModelPersistenceParticipant : IModelElementPersistenceParticipant
        {
            private IQuizManager QuizManager { get; }

            public bool CanPersist(ModelElement model) => true;

            public bool CanPersistAttribute(ModelElement model, ModelAttribute attribute) => true;

            public bool CanPersistChildModel(ModelElement model, ModelElement childModel,
                IModelWriterParticipant writerParticipant) => true;

            /// <summary>
            /// With the feature, decides whether the written file needs the multiple-quiz feature
            /// reference, and writes legacy fields where a single setting can express the mode.
            /// Reading QuizManager.TrackingMode recomputes the mode and also stores it in the
            /// model. Example: Results|AutoDetect with one tracked quiz stores that quiz's result
            /// slide GUID, needs no reference, and stores plain AutoDetect.
            /// </summary>
            public void Prepare(ModelElement model, IModelWriter writer)
            {
                if (writer is null) {
                    return;
                }

                if (model is QuizManagerModel qm) {
                    var trackingMode = Features.MultipleQuizTracking.IsAvailable()
                        ? QuizManager.TrackingMode
                        : qm.TrackingMode.Value;

                    if (Features.MultipleQuizTracking.IsAvailable()) {
                        bool requireMultiQuizFeature;

                        var quizzes = QuizManager.QuizzesWithEnabledSubmissionTriggers.ToList();
                        // The cases match exact flag values, so combinations such as
                        // Results|Triggers reach the default case and require the feature.
                        switch (trackingMode) {
                            case TrackingMode.Results:
                            case TrackingMode.Results | TrackingMode.AutoDetect:
                                //if single quiz tracking is used, persist it in legacy way to preserve backwards compatibility for LMS module
                                if (quizzes.Count == 1) {
                                    qm.LmsResultSlideGuid = quizzes[0].ResultSlideGuid;
                                    requireMultiQuizFeature = false;
                                }
                                else {
                                    requireMultiQuizFeature = true;
                                }

                                break;
                            case TrackingMode.Slide:
                            case TrackingMode.Slide | TrackingMode.AutoDetect:
                                switch (QuizManager.SlidesViewedTrackingData.TotalSlidesSource) {
                                    case SlidesViewedMode.SlidesInVisibleScenes:
                                        //if simple slide tracking is used, persist it in legacy way to preserve backwards compatibility for LMS module
                                        qm.SlidesViewedToComplete =
                                            QuizManager.SlidesViewedTrackingData.CalculateRequiredSlidesViewedCount();
                                        requireMultiQuizFeature = false;
                                        break;
                                    // The computed threshold is persisted even though the feature
                                    // reference is also added.
                                    case SlidesViewedMode.SlidesInProject:
                                        //We have to persist the final calculated Threshold to preserve backwards compatibility for the LMS module when there is not license to new modes.
                                        qm.SlidesViewedToComplete =
                                            QuizManager.SlidesViewedTrackingData.CalculateRequiredSlidesViewedCount();
                                        requireMultiQuizFeature = true;
                                        break;
                                    default:
                                        requireMultiQuizFeature = false;
                                        break;
                                }

                                break;
                            case TrackingMode.AutoDetect:
                            case TrackingMode.Triggers:
                            case TrackingMode.Triggers | TrackingMode.AutoDetect:
                                requireMultiQuizFeature = false;
                                break;
                            // None is treated like an unlisted combination and requires the
                            // feature.
                            case TrackingMode.None:
                            default:
                                requireMultiQuizFeature = true;
                                break;
                        }

                        // When the feature is not required, any AutoDetect combination is
                        // collapsed to plain AutoDetect in the model being written.
                        if (requireMultiQuizFeature) {
                            writer.AddFeatureReference(ManifestFeatures.MultipleQuizTracking.FeatureName);
                        }
                        else if (trackingMode.HasFlag(TrackingMode.AutoDetect)) {
                            qm.TrackingMode = TrackingMode.AutoDetect;
                        }
                    }
                }
            }

            /// <summary>
            /// No extra content or manifest feature names are contributed; the feature reference is
            /// added in Prepare.
            /// </summary>
            public void AddContent(ModelElement model, XElement element, IModelWriter writer)
            {
            }

            public void AddManifestFeatureNames(IModelWriterParticipant writerParticipant)
            {
            }

            /// <summary>
            /// Holds the manager through its interface, so Prepare reads only interface members.
            /// </summary>
            public QuizManagerModelPersistenceParticipant(IQuizManager quizManager)
            {
                QuizManager = quizManager;
            }
        }
    }
}
