/*
 * Holds the project-wide quiz settings: question banks, the quiz list, tracking mode, what happens
 * when no result slide is shown, and the slides-viewed completion threshold. It saves and loads
 * them both as XML (CreateXElement/ReadXElement) and in binary form (GetObjectData/SetObjectData).
 * Tracking mode is derived rather than simply stored. Each read recomputes its Trigger and Results
 * flags from the triggers in the story, and the setter enables or disables CompleteCourse and
 * SubmitQuizSL triggers to match. Every constructor subscribes to application messages so the mode
 * is re-evaluated when slides are deleted or those triggers change. At publish, GetSlides,
 * CreateScoring, CreateQuizzes, CreateTimers and AddVariables turn this state into player objects,
 * and Upgrade rewrites legacy tracking settings and triggers.
 */
using ApplicationDispatcher = Zaldaren.ApplicationDispatcher;
using CaptureResources = ElbeLia.Properties.CaptureResources;
using Zaldaren.Bridgewater.Player;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Collections.Generic;
using Zaldaren.Design.Publish.Player;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Design;
using static Zaldaren.Design.Project.Messages;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Triggers;
using Zaldaren.History;
using Zaldaren.Player;
using ElbeLia.Shapes.Interactions;
using ElbeLia.Slides;

using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using Zaldaren.Bridgewater.Player.Actions.Navigation;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Quizzing;
using Zaldaren.Bridgewater.Player.Windows;
using static Zaldaren.Design.Project;
using static Zaldaren.Design.Triggers.Trigger.Messages;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Package;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Properties;
using Action = Zaldaren.Design.Triggers.Action;

namespace ElbeLia.Quiz
{
	/// <summary>
	/// Binary persistence writes named entries in GetObjectData and reads them back one at a time
	/// in SetObjectData. The XML form goes through CreateXElement and ReadXElement.
	/// </summary>
	[Serializable]
	public sealed class QuizManager : HistoryCollectionItem, IQuizManager, ISlideNumbersProvider, IAssetConsumer, IPlayerSlideBank
    {
        /// <summary>
        /// Element name used for this object's XML form.
        /// </summary>
        protected override XName XName => "quizMgr";

        /// <summary>
        /// Created lazily by the QuestionDefaults getter, so it stays null until first read;
        /// CreateXElement then omits the "defaults" element.
        /// </summary>
        private QuestionDefaults questionDefaults;
        /// <summary>
        /// Created lazily through QuestionBanks/CreateDefaultQuestionBank, or replaced wholesale by
        /// ReadXElement and SetObjectData.
        /// </summary>
        private IQuestionBankScenes questionbanks;

        /// <summary>
        /// Cached result of the last CalculateTrackingMode call, which ORs flags into it and clears
        /// flags from it on every TrackingMode read.
        /// </summary>
        [SerializationTestIgnore]
        private TrackingMode trackingmode = TrackingMode.Default;

        /// <summary>
        /// -1 marks "no count stored". ReadXElement relies on that marker to choose defaults for
        /// files that lack the newer slides-viewed attributes.
        /// </summary>
        private int slidesviewedtocomplete = -1;
        private QuizType quiztype;
        private IQuizzes quizzes;
        private bool showResult = true;
        private ResultFinishAction noResultSlideFinishAction;
        /// <summary>
        /// Pre-filled URL text shown before the user enters a finish address.
        /// </summary>
        private string noResultSlideFinishUrl = "http://";

        /// <summary>
        /// The first read creates a bank list holding one default scene, so callers never see null
        /// here until DisposeManagedResources clears the field.
        /// </summary>
        public IQuestionBankScenes QuestionBanks => questionbanks ?? (questionbanks = CreateDefaultQuestionBank());
        
        /// <summary>
        /// Checks again under the lock, so two callers that both saw null in QuestionBanks still
        /// end up sharing a single collection. The new collection is bound to the current project
        /// file and seeded with one question bank scene, whose description comes from the localized
        /// DefaultQuestionBank resource.
        /// </summary>
        public IQuestionBankScenes CreateDefaultQuestionBank()
        {
            lock (this)
            {
                if (questionbanks != null)
                    return questionbanks;
                questionbanks = new QuestionBankScenes(ProjectFile.Current.Project);
                questionbanks.Add(exSceneFactory.CreateQuestionBankScene(scene => scene.Description = CaptureResources.Resources.DefaultQuestionBank));
                return questionbanks;
            }
        }

        /// <summary>
        /// Subscription created by ListenForTrackingModeChanges and disposed in
        /// DisposeManagedResources. It is excluded from serialization tests because it is
        /// runtime-only state.
        /// </summary>
        [SerializationTestIgnore]
        private IDisposable trackingModeDetectionSubscription;

        /// <summary>
        /// The concrete quizzes collection type comes from the project rules and is created by
        /// reflection. Its QuizManager back-reference must point here before quizzes query the
        /// manager.
        /// </summary>
        public QuizManager(IProject project)
        {
            quizzes = (IQuizzes)Activator.CreateInstance(ProjectFile.ProjectRules.QuizzesObjectType);
            quizzes.QuizManager = this;
            ListenForTrackingModeChanges();
        }


        /// <summary>
        /// Guid.Empty means no result slide has been chosen explicitly; GetLMSResultSlide then
        /// falls back to searching the story for one.
        /// </summary>
        private Guid lmsresultslideguid = Guid.Empty;
        public Guid LMSResultSlideGuid
        {
            get { return lmsresultslideguid; }
            set { lmsresultslideguid = value; }
        }

        /// <summary>
        /// Lazily creates default question settings the first time they are read.
        /// </summary>
        public IQuestionDefaults QuestionDefaults
        {
            get
            {
                return questionDefaults ?? (questionDefaults = new QuestionDefaults());
            }
        }

        /// <summary>
        /// Records an undo history entry before changing the value, then marks the manager and
        /// story dirty. GetQMResultSlide uses whether this is Graded to pick the result slide.
        /// </summary>
        public QuizType QuizType
        {
            get { return quiztype; }
            set
            {
                // The equality check prevents empty history entries and needless dirty marks when
                // the same value is assigned.
                if (quiztype != value)
                {
                    AddHistory(CaptureResources.Resources.ResultType);
                    quiztype = value;
                    MakeDirty();
                }
            }
        }

        /// <summary>
        /// Uses the question banks' project when it is a Story, otherwise the current story
        /// project. Many members below dereference this without a null check.
        /// </summary>
        private Story Story => QuestionBanks.Project as Story ?? StoryFile.CurrentProject;

        /// <summary>
        /// Backed by the player navigation settings rather than a field here. The setter marks
        /// dirty but adds no undo history entry.
        /// </summary>
        public bool AllowFinishWithoutAnswering
        {
            get { return ProjectProvider.Current.PlayerData.NavigationSettings.AllowFinishWithoutAnsweringAll; }
            set
            {
                if (ProjectProvider.Current.PlayerData.NavigationSettings.AllowFinishWithoutAnsweringAll != value)
                {
                    ProjectProvider.Current.PlayerData.NavigationSettings.AllowFinishWithoutAnsweringAll = value;
                    MakeDirty();
                }
            }
        }


        /// <summary>
        /// Follows the same pattern as QuizType: a history entry, then the assignment, then a dirty
        /// mark, and only when the value actually changes.
        /// </summary>
        public bool ShowResult
        {
            get { return showResult; }
            set
            {
                if (showResult != value)
                {
                    AddHistory(CaptureResources.Resources.ShowResult);
                    showResult = value;
                    MakeDirty();
                }
            }
        }

        /// <summary>
        /// Finish behaviour used when no result slide is shown; the same change-only history
        /// pattern applies.
        /// </summary>
        public ResultFinishAction NoResultSlideFinishAction
        {
            get { return noResultSlideFinishAction; }
            set
            {
                if (noResultSlideFinishAction != value)
                {
                    AddHistory(CaptureResources.Resources.FinishAction);
                    noResultSlideFinishAction = value;
                    MakeDirty();
                }
            }
        }

        /// <summary>
        /// Target URL used by the finish action; string inequality is ordinal, so a change in
        /// letter case alone still counts as a change.
        /// </summary>
        public string NoResultSlideFinishUrl
        {
            get { return noResultSlideFinishUrl; }
            set
            {
                if (noResultSlideFinishUrl != value)
                {
                    AddHistory(CaptureResources.Resources.Url);
                    noResultSlideFinishUrl = value;
                    MakeDirty();
                }
            }
        }

        /// <summary>
        /// Binary deserialization constructor. Field values arrive through the base class and
        /// SetObjectData, and the message subscription is rebuilt because it is not part of the
        /// serialized data.
        /// </summary>
        private QuizManager(SerializationInfo info, StreamingContext context) : base (info, context)
        {
            ListenForTrackingModeChanges();
        }

		/// <summary>
		/// XML loading constructor. It re-subscribes in the same way as the other two constructors.
		/// </summary>
		public QuizManager(XElement xelement, IXContext context) : base(xelement, context)
		{
			ListenForTrackingModeChanges();
		}

		/// <summary>
		/// Merges two message streams into plain Unit events. One is any slide deletion; the other
		/// is any Changed message whose trigger action is SubmitQuizSL or CompleteCourse. The
		/// null-conditional chain lets messages without trigger data pass through the filter
		/// harmlessly. Each event runs UpdateTrackingMode.
		/// </summary>
		private void ListenForTrackingModeChanges()
        {
            trackingModeDetectionSubscription = Observable.Merge(
                ApplicationDispatcher.Messages
                    .Observe<SlideDeleted>()
                    .Select(_ => Unit.Default),
                ApplicationDispatcher.Messages
                    .Observe<Changed>()
                    .Where(message => message.Trigger?.Data?.Action == Action.SubmitQuizSL || message.Trigger?.Data?.Action == Action.CompleteCourse)
                    .Select(_ => Unit.Default)
            ).Subscribe(_ => UpdateTrackingMode());
        }

        /// <summary>
        /// An explicit None mode is never overridden. Otherwise the mode is recomputed from current
        /// triggers, and if that yields None, the setter restores Default and re-syncs the
        /// triggers.
        /// </summary>
        private void UpdateTrackingMode()
        {
            if (trackingmode == TrackingMode.None)
                return;

            // The provider is disposed when the method returns, after CalculateTrackingMode has
            // finished using it.
            using var provider = new SubmitTriggerProvider(); 
            if (CalculateTrackingMode(provider) == TrackingMode.None)
                TrackingMode = TrackingMode.Default;
        }

        /// <summary>
        /// Forwards the replacement to every question bank scene. Reading QuestionBanks may first
        /// create the default bank.
        /// </summary>
        public void ReplaceAsset(IReplacementAssetInfo replacementAssetInfo)
        {
            foreach (IScene scene in QuestionBanks)
            {
                scene.ReplaceAsset(replacementAssetInfo);
            }
        }

        /// <summary>
        /// Each bank scene reports its own asset references to the calculator.
        /// </summary>
        public void AddAssetReference(IAssetUsageCalculator calculator)
        {
            foreach (IScene scene in QuestionBanks)
            {
                scene.AddAssetReference(calculator);
            }
        }

		/// <summary>
		/// The manager is not itself a locatable consumer. It reports no name, an empty index path
		/// and no slide, says it is never contained in any scene or slide, and Navigate does
		/// nothing.
		/// </summary>
		string IAssetConsumer.ConsumerName => null;
		IndexPath IAssetConsumer.IndexPath => IndexPath.Empty;
		IAssetConsumerSlide IAssetConsumer.ConsumerSlide => null;
		bool IAssetConsumer.IsContainedWithinScene(object scene) => false;
		bool IAssetConsumer.IsContainedWithinSlide(object slide) => false;
		void IAssetConsumer.Navigate() { }

        /// <summary>
        /// The binary data may lack a "quizzes" entry. In that case a fresh collection of the
        /// rules-defined type is created, and the back-reference is reset in both cases.
        /// </summary>
        public override void OnDeserialization(object sender)
        {
            base.OnDeserialization(sender);

            if (quizzes == null)
                quizzes = (IQuizzes)Activator.CreateInstance(ProjectFile.ProjectRules.QuizzesObjectType);
            quizzes.QuizManager = this;
        }

        /// <summary>
        /// Writes the settings as attributes and child elements. It also decides whether the output
        /// depends on the multiple-quiz-tracking manifest feature, based on the derived tracking
        /// mode.
        /// </summary>
        public override XElement CreateXElement(IXWriter writer)
        {
            XElement xel = base.CreateXElement(writer);

            // Reading the property recomputes the Trigger/Results/Slides flags and stores them in
            // trackingmode as a side effect.
            TrackingMode tracking = TrackingMode;
            bool addDependency;
            // Materialised once so that Count and indexing do not re-run the submission-type
            // computation.
            var resultSlideQuizzes = QuizzesWithEnabledSubmissionTriggers.ToList();
            switch (tracking)
            {
                // With results tracking, exactly one tracked quiz makes its result slide the LMS
                // result slide, and no feature is needed. Zero or several tracked quizzes add the
                // feature reference instead.
                case TrackingMode.Results:
                case TrackingMode.Results | TrackingMode.Trigger:
                    // LMS Slide can be null if no quiz has submission triggers
                    if (resultSlideQuizzes.Count == 1)
                    {
                        lmsresultslideguid = resultSlideQuizzes[0].ResultSlideGuid;
                        addDependency = false;
                    }
                    else
                        addDependency = true;
                    break;
                // For slides-viewed tracking, the required count is cached in
                // slidesviewedtocomplete so it is written out as "numView". Counting slides in the
                // menu additionally needs the feature reference.
                case TrackingMode.Slides:
                case TrackingMode.Default | TrackingMode.Slides:
                    switch (SlidesViewedTrackingData.TotalSlidesSource)
                    {
                        case SlidesViewedMode.AllSlidesInProject:
                            slidesviewedtocomplete = SlidesViewedTrackingData.CalculateRequiredSlidesViewedCount();
                            addDependency = false;
                            break;
                        case SlidesViewedMode.SlidesInMenu:
                            slidesviewedtocomplete = SlidesViewedTrackingData.CalculateRequiredSlidesViewedCount();
                            addDependency = true;
                            break;
                        default:
                            addDependency = false;
                            break;
                    }
                    break;
                // Modes made only of Default and/or Trigger need no extra feature.
                case TrackingMode.Default:
                case TrackingMode.Trigger:
                case TrackingMode.Default | TrackingMode.Trigger:
                    addDependency = false;
                    break;
                // Any other flag combination needs the multiple-quiz-tracking feature.
                default:
                    addDependency = true;
                    break;
            }

            if (addDependency)
                writer.AddFeatureReference(ManifestFeatures.MultipleQuizTracking.FeatureName);
            else
            {
                // Without the feature reference, any mode that includes Default is written as
                // plain Default, dropping the derived flags. With the feature, the full
                // combination is written.
                if (tracking.HasFlag(TrackingMode.Default))
                    tracking = TrackingMode.Default;
            }

			// XContainer.Add skips null content, so a never-created questionDefaults produces no
			// "defaults" element.
			xel.Add(
				new XAttribute("lmsResultSlideG", lmsresultslideguid),
				EnumValue.ToXAttribute("trackMode", tracking),
				new XAttribute("numView", slidesviewedtocomplete),
				EnumValue.ToXAttribute("type", quiztype),
				questionDefaults?.CreateXElement(writer, "defaults"),
				new XAttribute("showResult", showResult),
				EnumValue.ToXAttribute("finishAction", noResultSlideFinishAction),
				new XAttribute("finishUrl", noResultSlideFinishUrl),
				questionbanks.CreateXElement(writer, "bankLst"));

			// Slides-viewed settings are written as separate attributes. ReadXElement treats each
			// one as optional and derives defaults from "numView" when they are absent.
			xel.Add(
				new XAttribute("slidesViewedNumber", SlidesViewedTrackingData.SlidesViewedNumber),
				EnumValue.ToXAttribute("slidesViewedUnit", SlidesViewedTrackingData.SlidesViewedUnit),
				EnumValue.ToXAttribute("totalSlidesSource", SlidesViewedTrackingData.TotalSlidesSource));

			// A null quizzes collection writes no "quizLst"; ReadXElement then keeps its existing
			// quizzes value.
			if (quizzes != null)
				xel.Add(quizzes.CreateXElement(writer, "quizLst"));

			return xel;
		}

        /// <summary>
        /// Restores every setting from XML. The explicit casts to Guid, int and bool throw when
        /// "lmsResultSlideG", "numView" or "showResult" is missing, while the string cast for
        /// "finishUrl" yields null.
        /// </summary>
        public override void ReadXElement(XElement xelement, IXContext context)
        {
            base.ReadXElement(xelement, context);

            lmsresultslideguid = (Guid)xelement.Attribute("lmsResultSlideG");

            // Assigns the field directly, bypassing the TrackingMode setter, so loading never
            // enables or disables any triggers.
            trackingmode = xelement.Attribute<TrackingMode>("trackMode");

            slidesviewedtocomplete = (int)xelement.Attribute("numView");

            quiztype = xelement.Attribute<QuizType>("type");
            showResult = (bool)xelement.Attribute("showResult");
            noResultSlideFinishAction = xelement.Attribute<ResultFinishAction>("finishAction");
            noResultSlideFinishUrl = (string)xelement.Attribute("finishUrl");
            // An absent "defaults" element leaves defaults null, and they are recreated lazily on
            // first read.
            questionDefaults = xelement.HasElement("defaults")
                ? new QuestionDefaults(xelement.Element("defaults"), context)
                : null;
            questionbanks = new QuestionBankScenes(xelement.Element("bankLst"), context);
            // Older files have no percentage attribute. Example: numView 12 gives the number 12,
            // with the unit set to Count below; numView -1 gives 100, with the unit set to
            // Percentage.
            var resolvedSlidesViewedNumber = xelement.HasAttribute("slidesViewedNumber")
                ? (double)xelement.Attribute("slidesViewedNumber")
                : slidesviewedtocomplete == -1 ? 100 : slidesviewedtocomplete; // If we had no old setting, default to 100%.

            SlidesViewedUnit resolvedSlidesViewedUnit;
            if (xelement.HasAttribute("slidesViewedUnit"))
            {
                resolvedSlidesViewedUnit = xelement.Attribute<SlidesViewedUnit>("slidesViewedUnit");
            }
            else
            {
                // If we had no old setting, default to percent.
                // If we had an old setting, it was defined an an absolute number.
                resolvedSlidesViewedUnit = slidesviewedtocomplete == -1
                    ? SlidesViewedUnit.Percentage
                    : SlidesViewedUnit.Count;
            }

            // Files without a stored source count all slides in the project.
            var resolvedViewMode = xelement.HasAttribute("totalSlidesSource")
                ? xelement.Attribute<SlidesViewedMode>("totalSlidesSource")
                : SlidesViewedMode.AllSlidesInProject;
            // Replaces any tracking data created lazily before loading, binding it to this
            // manager.
            slidesViewedTrackingData = new SlidesViewedTrackingData(
                this,
                resolvedSlidesViewedNumber,
                resolvedSlidesViewedUnit,
                resolvedViewMode);
            // The quizzes collection is created by reflection using the rules-defined type's
            // constructor that takes an element and a context.
            if (xelement.HasElement("quizLst"))
				quizzes = (IQuizzes)Activator.CreateInstance(ProjectFile.ProjectRules.QuizzesObjectType, xelement.Element("quizLst"), context);
		}

        /// <summary>
        /// Writes named entries that SetObjectData reads back. The tracking mode is taken from the
        /// property, so it is recomputed before saving.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue("questionbanks", questionbanks);

            if (quizzes != null)
                info.AddValue("quizzes", quizzes);

            info.AddValue("lmsresultslideguid", lmsresultslideguid);
            info.AddValue("trackingmode", TrackingMode);
            info.AddValue("slidesviewedtocomplete", slidesviewedtocomplete);
            info.AddValue("quiztype", quiztype);
            // Cast to the concrete class for serialization. A null questionDefaults stays null.
            info.AddValue("questionDefaults", (QuestionDefaults)questionDefaults);

            info.AddValue("showResult", showResult);
            info.AddValue("noResultSlideFinishAction", noResultSlideFinishAction);
            info.AddValue("noResultSlideFinishUrl", noResultSlideFinishUrl);
        }

		#region IPlayerSlideBank Members

		/// <summary>
		/// The bank object carries no data of its own; the question slides come from GetSlides.
		/// </summary>
		bwSlideBank IPlayerSlideBank.GetSlideBankObject(IPlayerService service)
		{
			return new bwSlideBank();
		}

        //The quiz manager will iterate each question and ouput a bwSlide with a custom ID
        IList<IPlayerSlide> IPlayerSlideBank.GetSlides(IPlayerService service)
        {
            //Go over each scene, and iterate each slide to get the content of each question
            var slidelist = new List<IPlayerSlide>();
            // Collects every slide of every bank scene. The "as" cast stores null for slides that
            // are not player slides.
            foreach (IScene s in QuestionBanks)
            {
                foreach (ISlide slide in s.Slides)
                {
                    slidelist.Add(slide as IPlayerSlide);
                }
            }
            // If there are questions in the quizz manager
            if (slidelist.Any())
            {
                //Find the slidedraw for the slides -- you need to loop over each scene, but the SlideDraw as seen below is setup to have one-directional relationship across many scenes
                var slidedrawlist = new List<IPlayerSlideDraw>();
                // Slide draws are gathered from all scenes in the project, not only the bank
                // scenes, because draws elsewhere are what pull questions out of the banks.
                foreach (var scene in ((IScenes)QuestionBanks).Project.Scenes.AsReadOnly())
                {
                    var slidedraws = scene.GetSlideDraws(service);
                    if (slidedraws != null)
                    {
                        slidedrawlist.AddRange(slidedraws);
                    }
                }
                // We now have a list of all slidedraws for all question banks

                // Loop over each slidedraw
                if (slidedrawlist.Any())
                {
                    // Collects every slide reference from every draw. Draws that return null
                    // contribute nothing.
                    var sliderefs = new List<bwSlideRef>();
                    foreach (var sdraw in slidedrawlist)
                    {
                        var slides = sdraw.GetSlideRefs();
                        if (slides != null)
                        {
                            sliderefs.AddRange(slides);
                        }
                    }

                    // Drops question slides that no draw references, matching each slide's
                    // UniqueKey against the reference SlideId. Each slide costs a linear search of
                    // the references.
                    slidelist.RemoveAll(d => sliderefs.Find(sr => sr.SlideId == ((ISlide)d).UniqueKey) == null);

                    int count = slidelist.Count;
                    for (int i = 0; i < count; i++)
                    {
                        // Example: with 3 surviving slides, labels are formatted from the
                        // QuestionLabel resource with (1, 3), (2, 3) and (3, 3) in bank order.
                        slidelist[i].PublishString = string.Format(CaptureResources.Resources.QuestionLabel, (i + 1), count);
                    }

                    return slidelist;
                }
            }
            // Reached when the banks hold no slides or no scene has any slide draw.
            return null;
        }
        #endregion

        /// <summary>
        /// Not a plain field read: every get recomputes the flags from the current triggers and
        /// rewrites trackingmode.
        /// </summary>
        public TrackingMode TrackingMode
        {
            get
            {
                using var provider = new SubmitTriggerProvider();
                return CalculateTrackingMode(provider);
            }
            set
            {
                // Only differences in the Results and Trigger bits cause triggers to change.
                // Example: going from Results|Trigger to Trigger sets changeResults only, so every
                // SubmitQuizSL trigger is disabled and CompleteCourse triggers are untouched.
                TrackingMode oldTrackingMode = TrackingMode;
                bool changeResults = ((int) value & (int) TrackingMode.Results) != ((int) oldTrackingMode & (int) TrackingMode.Results);
                bool changeTriggers = ((int) value & (int) TrackingMode.Trigger) != ((int) oldTrackingMode & (int) TrackingMode.Trigger);
                bool enableResults = value.HasFlag(TrackingMode.Results);
                bool enableTrigger = value.HasFlag(TrackingMode.Trigger);
                if (changeResults || changeTriggers)
                {
                    // The filter limits the loop to triggers whose flag actually changed, so an
                    // unchanged flag never alters its triggers.
                    foreach(var trigger in Zaldaren.Design.ProjectProvider.Current.GetAllTriggers().Where(trigger =>
                        changeResults && trigger.Data.Action == Action.SubmitQuizSL ||
                        changeTriggers && trigger.Data.Action == Action.CompleteCourse))
                    {
                        // CompleteCourse triggers follow the Trigger bit and SubmitQuizSL triggers
                        // follow the Results bit; anything else keeps its current state.
                        trigger.Data.Enabled = trigger.Data.Action switch
                        {
                            Action.CompleteCourse => enableTrigger,
                            Action.SubmitQuizSL => enableResults,
                            _ => trigger.Data.Enabled
                        };
                        // Each changed trigger is announced. That Changed message also feeds back
                        // into the tracking-mode subscription.
                        Zaldaren.Design.ProjectProvider.Current.NotifyTriggerChanged(trigger);
                    }
                }

                // The stored value keeps the caller's Default/Slides bits, but Trigger and Results
                // are re-derived from the triggers on the next read.
                trackingmode = value;
            }
        }

        /// <summary>
        /// Sets Trigger when any enabled CompleteCourse trigger exists and Results when any quiz
        /// has a tracked submission type, clearing each flag otherwise. When Default is present,
        /// Slides is added only if neither flag is set. Example: Default with no triggers becomes
        /// Default|Slides; after a CompleteCourse trigger is added, it becomes Default|Trigger. The
        /// result is written back to the field.
        /// </summary>
        public TrackingMode CalculateTrackingMode(SubmitTriggerProvider provider)
        {
            if (CanUseCompleteTrigger)
                trackingmode |= TrackingMode.Trigger;
            else
                trackingmode &= ~TrackingMode.Trigger;

            if (CalculateQuizzesWithEnabledSubmissionTriggers(provider).Any())
                trackingmode |= TrackingMode.Results;
            else
                trackingmode &= ~TrackingMode.Results;

            if (trackingmode.HasFlag(TrackingMode.Default))
            {
                if (trackingmode.HasFlag(TrackingMode.Results) || trackingmode.HasFlag(TrackingMode.Trigger))
                    trackingmode &= ~TrackingMode.Slides;
                else
                    trackingmode |= TrackingMode.Slides;
            }

            return trackingmode;
        }

        /// <summary>
        /// Maps a stored legacy mode to its upgraded form. Default or Trigger becomes Trigger when
        /// a complete trigger exists, and Trigger without one becomes Slides. Default without a
        /// complete trigger, or Results, becomes Results when an LMS result slide quiz exists,
        /// otherwise Slides. All other modes pass through unchanged.
        /// </summary>
        private TrackingMode LegacyTrackingMode(TrackingMode trackingMode) {
            // ReSharper disable once BitwiseOperatorOnEnumWithoutFlags
            if (trackingMode == TrackingMode.Default || trackingMode == TrackingMode.Trigger) {

                // If we can use a complete trigger, then yes.
                if (CanUseCompleteTrigger) {
                    return TrackingMode.Trigger;
                }

                // If we had to press a button, then that would be complete.
                if (trackingMode == TrackingMode.Trigger) {
                    return TrackingMode.Slides;
                }
            }

            if (trackingMode == TrackingMode.Default || trackingMode == TrackingMode.Results) {

                // If we cannot find an LMSResultSlide, then use slides viewed.
                if (GetLMSResultSlideQuiz() == null) {
                    return TrackingMode.Slides;
                }

                return TrackingMode.Results;
            }

            return trackingMode;
        }

        /// <summary>
        /// Totals come from the story's slide number provider and are recomputed on every access.
        /// </summary>
        public (int Total, int Scenarios, int Questions, int Slides, int Hyperlinks) SlideNumbers
        {
            get { return Story.SlideNumberProvider.ProjectTotals; }
        }

        /// <summary>
        /// Returns the second tuple element.
        /// </summary>
        public int SlideCount
        {
            get { return SlideNumbers.Item2; }
        }

        /// <summary>
        /// Always derived from the tracking data, not from the slidesviewedtocomplete field that
        /// CreateXElement caches.
        /// </summary>
        public int SlidesViewedToComplete
        {
            get => SlidesViewedTrackingData.CalculateRequiredSlidesViewedCount();
        }

        /// <summary>
        /// The first access without loaded data creates a 100 percent threshold over all slides in
        /// the project.
        /// </summary>
        public ISlidesViewedTrackingData SlidesViewedTrackingData 
            => slidesViewedTrackingData ??= new SlidesViewedTrackingData(
                this,
                DefaultSlidesViewedPercentage,
                SlidesViewedUnit.Percentage,
                SlidesViewedMode.AllSlidesInProject);

        /// <summary>
        /// Lists every slide in Story.Scenes whose interaction is a results interaction, keyed by
        /// the slide GUID string and its display name.
        /// </summary>
        public IList<IQuizResultSlide> ResultSlides
        {
            get
            {
                var resultSlides = new List<IQuizResultSlide>();

                foreach (var scene in Story.Scenes)
                {
                    foreach (var slide in scene.Slides)
                    {
                        if ((slide as IStorylineSlideBase)?.GetInteraction() is IResultsInteraction)
                            resultSlides.Add(new QuizResultSlide(slide.Guid.ToString(), slide.DisplayName));
                    }
                }

                return resultSlides;
            }
        }

        /// <summary>
        /// The getter wraps whatever GetLMSResultSlide resolves, including its fallbacks. The
        /// setter parses value.Id as a GUID, so a null value or an Id that is not a GUID throws.
        /// </summary>
        public IQuizResultSlide ResultSlideToTrack
        {
            get
            {
                var resultSlide = GetLMSResultSlide();
                return resultSlide == null ? null : new QuizResultSlide(resultSlide.Guid.ToString(), resultSlide.DisplayName);
            }
            set
            {
                LMSResultSlideGuid = new Guid(value.Id);
            }
        }

        /// <summary>
        /// True when any slide or sub-slide in any scene holds an enabled CompleteCourse trigger,
        /// on the slide itself, on one of its shapes, or on its layout chain. Without a story it is
        /// false.
        /// </summary>
        public bool CanUseCompleteTrigger
        {
            get
            {
                if (Story != null)
                {
                    return Story.GetAllScenes()
                        .SelectMany(scene => scene.Slides)
                        .Any(slide => SlideHasCompleteTrigger(slide)
                            || slide.SubSlides.Any(SlideHasCompleteTrigger));
                }
                return false;
            }
        }
        
        /// <summary>
        /// Creates and disposes its own provider; callers that already hold one use
        /// CalculateQuizzesWithEnabledSubmissionTriggers instead.
        /// </summary>
        public IEnumerable<IQuiz> QuizzesWithEnabledSubmissionTriggers
        {
            get
            {
                using var provider = new SubmitTriggerProvider();
                return CalculateQuizzesWithEnabledSubmissionTriggers(provider);
            }
        }

        /// <summary>
        /// Computes the submission type of every quiz with the given provider and keeps only
        /// quizzes whose type counts as tracked.
        /// </summary>
        public IEnumerable<IQuiz> CalculateQuizzesWithEnabledSubmissionTriggers(SubmitTriggerProvider provider)
        {
            return provider
                .ComputeSubmissionTypes(GetAllQuizzes(), false)
                .Where(submittable => submittable.SubmissionType.IsTracked())
                .Select(submittable => submittable.Quiz);
        }

        /// <summary>
        /// Recurses through Layout until it reaches a null layout, so a trigger on a master layout
        /// counts for every slide that uses it.
        /// </summary>
        private bool SlideHasCompleteTrigger(ISlideBase slideBase)
        {
            if (slideBase == null)
                return false;
            return CollectionHasCompleteTrigger(slideBase.Triggers) || slideBase.Shapes.Any(shape => CollectionHasCompleteTrigger(shape.Triggers))
                || SlideHasCompleteTrigger(slideBase.Layout);
        }

        /// <summary>
        /// Disabled CompleteCourse triggers are ignored.
        /// </summary>
        private bool CollectionHasCompleteTrigger(ITriggerCollection triggers)
        {
            return triggers.Any(trigger => trigger.Data.Action == Action.CompleteCourse && trigger.Data.Enabled);
        }

        /// <summary>
        /// Produces a single action that closes the current window and jumps to the result slide
        /// chosen by GetQMResultSlide. Its player path is built from the "_player" root, the scene
        /// key and the slide key.
        /// </summary>
        public bwAction[] GetResultFinishActions()
        {
            List<bwAction> outputActions = new();
            ISlide qmResultSlide = GetQMResultSlide();
            string playerId = PlayerUtils.BuildPath("_player", qmResultSlide.Scene.UniqueKey, qmResultSlide.UniqueKey);
            outputActions.Add(new bwActCloseWindowGotoAndPlay(playerId, eValueType.str, "_current", eWndType.normal));
            return outputActions.ToArray();
        }
        #region Helper Methods

        /// <summary>
        /// Creates a plain Quizzes collection on demand rather than the rules-defined type, and
        /// sets no back-reference on it.
        /// </summary>
        public void AddQuiz(IQuiz quiz)
        {
            if (quizzes == null)
                quizzes = new Quizzes();
            quizzes.Add(quiz);
        }

        /// <summary>
        /// Never creates the collection, and adds a quiz only if it is not already present.
        /// </summary>
        public void AddQuizAndVariables(IQuiz quiz)
        {
            if (quizzes != null && !quizzes.Contains(quiz))
            {
                quizzes.Add(quiz);
            }
        }

        /// <summary>
        /// Returns a new list copy; a null collection gives an empty list.
        /// </summary>
        public List<IQuiz> GetAllQuizzes()
        {
            if (quizzes == null)
                return new List<IQuiz>();
            return quizzes.Cast<IQuiz>().ToList();
        }

        /// <summary>
        /// Resolves the slide whose quiz drives LMS results, or null when there is no story.
        /// </summary>
        public ISlide GetLMSResultSlide()
        {
            Story proj = Story;
            if (proj == null)
                return null;

            ISlide lmsSlide = null;

            // With multiple quizzes, the stored GUID is tried first; otherwise the project rules'
            // result slide filter decides.
            if (ProjectFile.ProjectRules.SupportsMultipleQuizzes)
            {
                lmsSlide = proj.GetSlide(lmsresultslideguid);
                if (lmsSlide == null)
                {
                    //Legacy projects load a missing LMSResultSlideGuid as Guid.Empty,
                    //so we need to determine by exclusion which is the corrent LMS Slide
                    lmsSlide = GetLastResultSlideInStory();
                }
            }
            else
            {

                // Getting a Question's Result Slide of a missing/invalid quiz
                // triggers the auto creation of a new quiz, tracking in quizzes list.
                // That behaviour in turn crashes the app when trying to add a quiz with the same guid.
                // So to get LMSResultSlideQuiz, first we need to set lmsSlide.
                lmsSlide = GetQMResultSlide();
            }

            return lmsSlide;
        }

        /// <summary>
        /// Walks scenes and slides in order and checks every quiz at each slide, so the last
        /// matching result slide in story order wins.
        /// </summary>
        private ISlide GetLastResultSlideInStory()
        {
            ISlide lastresult = null;
            foreach (var scene in Story.Scenes)
            {
                foreach (var slide in scene.Slides)
                {
                    foreach (var quiz in quizzes)
                    {
                        if (slide.Guid == quiz.ResultSlideGuid)
                        {
                            lastresult = slide;
                        }
                    }
                }
            }
            return lastresult;
        }

        /// <summary>
        /// Returns the quiz behind the LMS result slide, and only when that slide's interaction is
        /// a results interaction.
        /// </summary>
        public IQuiz GetLMSResultSlideQuiz()
        {
            if (GetLMSResultSlide() is IStorylineSlideBase s && s.GetInteraction() is IResultsInteraction i)
            {
                return i.GetQuiz();
            }
            return null;
        }

        /// <summary>
        /// The filter receives every quiz that identifies a result slide, plus whether the quiz
        /// type is Graded.
        /// </summary>
        public ISlide GetQMResultSlide()
        {
            return ProjectFile.ProjectRules.ResultSlideFilter.GetResultSlide(Story,
                quizzes.OfType<IResultSlideIdentifier>().ToList(), QuizType == QuizType.Graded);
        }

        /// <summary>
        /// Only quizzes whose result slide still exists in the story are returned, in collection
        /// order.
        /// </summary>
        public List<IQuiz> GetQuizzes()
        {
            var list = new List<IQuiz>(quizzes?.Count ?? 0);
            if (quizzes != null)
            {
                foreach (IQuiz quiz in quizzes)
                {
                    // Only publish quizzes with results slide present.
                    if (Story.GetSlide(quiz.ResultSlideGuid) != null)
                    {
                        list.Add(quiz);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// With multiple quizzes this is GetQuizzes; otherwise it is the single LMS result slide
        /// quiz, or an empty list when there is none.
        /// </summary>
        private List<IQuiz> PublishedQuizzes =>
             ProjectFile.ProjectRules.SupportsMultipleQuizzes ? GetQuizzes() : new[] { GetLMSResultSlideQuiz() }.Where(quiz => quiz != null).ToList();

        /// <summary>
        /// Builds one scoring entry per active tracking flag; a preview build gets none at all.
        /// Example: Trigger|Results with two tracked quizzes yields "scoringId_Trigger" plus
        /// "scoringId_Results_{guid}" for each quiz, three entries in all.
        /// </summary>
        public List<bwScoring> CreateScoring(IPlayerService playerService)
        {
            var completionStatusCalculator = new CompletionStatusCalculator(playerService);
            var scorings = new List<bwScoring>();

            if (playerService.Previewing)
                return scorings;

            using var submitTriggerProvider = new SubmitTriggerProvider();
            // Computed once, so all three checks below see the same flags.
            var tracking = CalculateTrackingMode(submitTriggerProvider);
            if (tracking.HasFlag(TrackingMode.Trigger))
                scorings.Add(CreateScoringFromScoringData(
                    new ScoringData(completionStatusCalculator)
                    {
                        TrackType = eTrackType.action
                    }, null, submitTriggerProvider, "scoringId_Trigger"));

            if (tracking.HasFlag(TrackingMode.Results))
                scorings.AddRange(QuizzesWithEnabledSubmissionTriggers.Select(quiz =>
                    CreateScoringFromScoringData(GetResultsModeData(quiz, completionStatusCalculator), quiz, submitTriggerProvider, $"scoringId_Results_{quiz.Guid}")));

            if (tracking.HasFlag(TrackingMode.Slides))
                scorings.Add(CreateScoringFromScoringData(
                    GetViewModeData(completionStatusCalculator), null, submitTriggerProvider, "scoringId_Slides"));
            
            return scorings;
        }

        /// <summary>
        /// Each published quiz is itself the player quiz object.
        /// </summary>
        public IList<IPlayerQuiz> CreateQuizzes(IPlayerService playerService)
        {
            var playerQuizzes = new List<IPlayerQuiz>();
            foreach (var quiz in PublishedQuizzes)
                playerQuizzes.Add(quiz);

            return playerQuizzes;
        }

        /// <summary>
        /// Only timed published quizzes act as player timers.
        /// </summary>
        public IList<IPlayerTimer> CreateTimers(IPlayerService playerService)
        {
            var playerTimers = new List<IPlayerTimer>();
            foreach (var quiz in PublishedQuizzes)
            {
                if (quiz.Timed)
                    playerTimers.Add(quiz);
            }

            return playerTimers;
        }
        
        /// <summary>
        /// Each published quiz adds its own variables to the content.
        /// </summary>
        public void AddVariables(bwContent bwContent)
        {
            foreach (var quiz in PublishedQuizzes)
                quiz.AddVariables(bwContent);
        }

        /// <summary>
        /// A scoring either references a quiz score, with weight, maximum and pass percent, or
        /// describes a slides-viewed threshold; both shapes copy the pass and fail statuses.
        /// </summary>
        private bwScoring CreateScoringFromScoringData(ScoringData scoringData, IQuiz quiz, SubmitTriggerProvider submitTriggerProvider, string scoringId = null)
        {
            bwScoring scoring = new bwScoring(scoringId);
            if (scoringData.AddScoreRef)
            {
                scoring.AddScoreRef(scoringData.ScoreType, scoringData.ScoreRefKey, scoringData.ScoreWeight, scoringData.ScoreMax);
                scoring.TrackType = scoringData.TrackType;
                scoring.PassPercent = scoringData.PassingScore;
                scoring.PassStatus = scoringData.PassStatus;
                scoring.FailStatus = scoringData.FailStatus;
            }
            else
            {
                scoring.TrackType = scoringData.TrackType;
                scoring.ViewThreshold = scoringData.ViewThreshold;
                scoring.SlidesViewedMode = scoringData.SlidesViewedMode;
                scoring.PassStatus = scoringData.PassStatus;
                scoring.FailStatus = scoringData.FailStatus;
            }

            // The property pattern also rejects a null quiz, so the trigger and slides-viewed
            // scorings skip this block.
            if (quiz is {ResultsMode: QuizResultsMode.ResultsSlides, MustPass: true})
            {
                ISlide slide = StoryFile.CurrentProject.GetSlide(quiz.ResultSlideGuid);
                // A quiz's score reference is marked must-pass only when its result slide exists
                // and the quiz is either tracked or is the LMS result slide's quiz.
                if (slide != null && (
                        submitTriggerProvider.ComputeSubmissionType(quiz, false).IsTracked() ||
                        slide == StoryFile.CurrentProject.QuizManager.GetLMSResultSlide())
                    )
                {

                    foreach (bwScoreRef scoreRef in scoring.ScoreRefs)
                    {
                        if (scoreRef.Reference == quiz.UniqueKey)
                        {
                            scoreRef.MustPass = true;
                        }
                    }
                }
            }

            return scoring;
        }

        /// <summary>
        /// Builds slides-viewed scoring. The total depends on the slide source and the required
        /// count comes from the tracking data; an unexpected source throws.
        /// </summary>
        private ScoringData GetViewModeData(CompletionStatusCalculator completionStatusCalculator)
        {
            ScoringData scoringData = new ScoringData(completionStatusCalculator)
            {
                TrackType = eTrackType.view
            };

            int count = 0;
            int slidescount = SlidesViewedToComplete;
            count = SlidesViewedTrackingData.TotalSlidesSource switch
            {
                SlidesViewedMode.NumberedSlidesInProject => SlideNumbers.Item5,
                SlidesViewedMode.AllSlidesInProject => SlideNumbers.Item2,
                SlidesViewedMode.SlidesInMenu => SlideNumbers.Item1,
                _ => throw new ArgumentOutOfRangeException(nameof(SlidesViewedTrackingData.TotalSlidesSource),
                    SlidesViewedTrackingData.TotalSlidesSource,
                    $@"Unexpected {nameof(SlidesViewedMode)} value: {SlidesViewedTrackingData.TotalSlidesSource}")
            };
            // Overwrites the value read above with a fresh computation from the tracking data.
            slidescount = SlidesViewedTrackingData.CalculateRequiredSlidesViewedCount();
            scoringData.SlidesViewedMode = SlidesViewedTrackingData.TotalSlidesSource;

            // Guard output integrity even if a custom value gets out of bounds.
            if (slidescount < 0 || slidescount > count)
                slidescount = count;

            scoringData.ViewThreshold = slidescount;

            return scoringData;
        }

        /// <summary>
        /// A null quiz returns the data exactly as constructed.
        /// </summary>
        private ScoringData GetResultsModeData(IQuiz quiz, CompletionStatusCalculator completionStatusCalculator)
        {
            var scoringData = new ScoringData(completionStatusCalculator);
            if (quiz != null)
            {
                //Quiz exists, setup scoring
                scoringData.AddScoreRef = true;
                // Each quiz scores as a single reference with weight 1 and maximum 100.
                scoringData.ScoreType = eScoreType.quiz;
                scoringData.ScoreRefKey = quiz.UniqueKey;
                scoringData.ScoreWeight = 1;
                scoringData.ScoreMax = 100;
                scoringData.TrackType = eTrackType.quiz;
                // A quiz made only of survey questions is tracked as a survey and gets no passing
                // score.
                if (quiz.AllQuestionsAreSurvey())
                {
                    scoringData.TrackType = eTrackType.survey;
                }
                else
                {
                    scoringData.PassingScore = quiz.PassingScore;
                }
            }

            return scoringData;
        }

        /// <summary>
        /// Re-points quizzes whose result slide GUID changed. lmsresultslideguid is not updated
        /// here.
        /// </summary>
        public void UpdateGuids(Guid oldguid, Guid newguid)
        {
            foreach (IQuiz quiz in GetAllQuizzes())
            {
                if (quiz.ResultSlideGuid == oldguid)
                {
                    quiz.ResultSlideGuid = newguid;
                }
            }
        }

		/// <summary>
		/// Also marks the owning story dirty, so editing quiz settings flags the whole project as
		/// modified.
		/// </summary>
		public override void MakeDirty()
		{
			base.MakeDirty();
			Story.MakeDirty(false);
		}

		/// <summary>
		/// Stops the message subscription first so no tracking update runs on disposed collections.
		/// Because questionbanks is set to null, a later QuestionBanks read would build a fresh
		/// default bank.
		/// </summary>
		protected override void DisposeManagedResources()
		{
            base.DisposeManagedResources();
            trackingModeDetectionSubscription?.Dispose();
            if (questionbanks != null)
			{
				questionbanks.Dispose();
				questionbanks = null;
			}

			if (quizzes != null)
			{
				quizzes.Dispose();
				quizzes = null;
			}
		}

		/// <summary>
		/// Called once per serialized entry. The first matching name consumes the entry and returns
		/// true; an unmatched entry returns false.
		/// </summary>
		protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
		{
			if (base.SetObjectData(entry, c, context))
				return true;

			object val;

			// Entries read through GetValue are cast to concrete classes, so data of another type
			// would throw here.
			if ((val = Serialization.GetValue(entry, "questionbanks")) != null)
			{
				questionbanks = (QuestionBankScenes)val;
				return true;
			}

			if ((val = Serialization.GetValue(entry, "quizzes")) != null)
			{
				quizzes = (Quizzes)val;
				return true;
			}

			if ((val = Serialization.GetValue(entry, "trackingmode")) != null)
			{
				trackingmode = (TrackingMode)val;
				return true;
			}

			if ((val = Serialization.GetValue(entry, "quiztype")) != null)
			{
				quiztype = (QuizType)val;
				return true;
			}

			if ((val = Serialization.GetValue(entry, "questionDefaults")) != null)
			{
				questionDefaults = (QuestionDefaults)val;
				return true;
			}
			// Value-type entries are written straight into the fields by reference.
			if (Serialization.GetGuid(entry, c, "lmsresultslideguid", ref this.lmsresultslideguid))
			{
				return true;
			}
			if (Serialization.GetInt32(entry, c, "slidesviewedtocomplete", ref this.slidesviewedtocomplete))
			{
				return true;
			}
			if (Serialization.GetBoolean(entry, c, "showResult", ref this.showResult))
			{
				return true;
			}
			if ((val = Serialization.GetValue(entry, "noResultSlideFinishAction")) != null)
			{
				noResultSlideFinishAction = (ResultFinishAction)val;
				return true;
			}
			if (Serialization.GetString(entry, c, "noResultSlideFinishUrl", ref this.noResultSlideFinishUrl))
			{
				return true;
			}

			return false;
        }


        /// <summary>
        /// For each quiz whose result slide exists, replaces its question IDs with the GUIDs of the
        /// slides in the first story scene, then refreshes its property paths against the current
        /// project.
        /// </summary>
        public void SyncUpQuizzes()
        {
            
            var allscenes = ((IThreadSafeList<IScene>)Story.Scenes).AsReadOnly();
            foreach (var q in GetQuizzes())
            {
                q.ClearQuestionIDs();
                foreach (var slide in allscenes[0].Slides)
                {
                    q.AddQuestionID(slide.Guid);
                }
                q.UpdatePropertyPaths(ProjectFile.Current.Project);
            }
        }

        /// <summary>
        /// Slides-viewed threshold used when nothing has been loaded.
        /// </summary>
        private const double DefaultSlidesViewedPercentage = 100.0;
        private SlidesViewedTrackingData slidesViewedTrackingData;

        /// <summary>
        /// Converts a legacy tracking mode and makes triggers and quiz submission types agree with
        /// it.
        /// </summary>
        public void Upgrade()
        {
            TrackingMode upgradedTrackingMode = LegacyTrackingMode(trackingmode);
            
            // A stored Default is kept, but the upgraded value still drives the trigger changes
            // below.
            if (trackingmode != TrackingMode.Default)
                trackingmode = upgradedTrackingMode;

            // No triggers enabled in this case, so force it.
            // ReSharper disable once BitwiseOperatorOnEnumWithoutFlags
            if (!upgradedTrackingMode.HasFlag(TrackingMode.Trigger))
            {
                // Without Trigger in the upgraded mode, every CompleteCourse trigger is disabled.
                foreach (var trigger in Story.GetAllTriggers().Where(trigger => trigger.Data.Action == Action.CompleteCourse))
                    trigger.Data.Enabled = false;
            }

            if (upgradedTrackingMode.HasFlag(TrackingMode.Results))
            {
                // Legacy project, let's check existing SubmitQuiz triggers.
                var slidesWithResults = new HashSet<Guid>(Zaldaren.Design.ProjectProvider.Current.GetAllScenes()
                    .SelectMany(scene => scene.GetSlides())
                    .SelectMany(slide => slide.GetCombinedResultSlideGuids()));
                var lmsResultSlideQuiz = GetLMSResultSlideQuiz();
                using var submitTriggerProvider = new SubmitTriggerProvider();
                // Other quizzes become final assessments when some slide refers to their result
                // slide, and knowledge checks otherwise.
                foreach (IQuiz quiz in GetQuizzes().Where(quiz => quiz != lmsResultSlideQuiz))
                {
                    var submitSource = slidesWithResults.Contains(quiz.ResultSlideGuid) ? QuizSubmissionType.FinalAssessment : QuizSubmissionType.KnowledgeCheck;
                    quiz.SetQuizSubmissionType(submitSource,submitTriggerProvider, false);
                }

                // Nothing more is done when there is no LMS quiz or it is only a knowledge check.
                if (lmsResultSlideQuiz == null || submitTriggerProvider.ComputeSubmissionType(lmsResultSlideQuiz,false) == QuizSubmissionType.KnowledgeCheck)
                {
                    // No quiz defined as lms slide
                    return;
                }

                if (lmsResultSlideQuiz.ResultsMode == QuizResultsMode.ResultsSlides)
                {
                    // Groups submit triggers by their custom action GUID. A lookup returns an
                    // empty sequence for missing keys, so result data without triggers is skipped.
                    var allSubmitTriggers = Story.GetAllTriggers()
                        .Where(trigger => trigger.Data.Action == Action.SubmitQuizSL && trigger.Data.CustomActionData != null)
                        .ToLookup(trigger => trigger.Data.CustomActionData.Guid, trigger => trigger);

                    foreach (var trigger in lmsResultSlideQuiz.ResultsDataList.SelectMany(rqd => allSubmitTriggers[rqd.ID]))
                        trigger.Data.Enabled = false;
                }

                // The LMS quiz always ends up as the final assessment.
                lmsResultSlideQuiz.SetQuizSubmissionType(QuizSubmissionType.FinalAssessment, submitTriggerProvider, false);
            }
            else
            {
                // Disable any submission triggers if upgraded tracking mode excludes ResultsMode.
                foreach (var trigger in Story.GetAllTriggers().Where(trigger => trigger.Data.Action == Action.SubmitQuizSL))
                    trigger.Data.Enabled = false;
            }
        }
        #endregion
    }
}
