/*
 * Backs a WPF tracking settings panel. The constructor reads tracking flags, result slides, quiz
 * submission models and slides-viewed settings from an IQuizManager, bound properties let the UI
 * edit them, and GetState writes them back to a manager. The three tracking flags share one
 * TrackingMode value, whose setter raises notices for all three bool wrappers. Quiz submission
 * models and the Results flag feed each other, and a guard plus direct flag writes keep the two
 * from echoing back and forth. The slide count and percentage stay in step through
 * MakeCountsConsistent, which each related setter calls after storing its own value.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Zaldaren.Bridgewater.Player.Quizzing;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using Zaldaren.Text;
using Zaldaren.Windows.Forms;
using System.Linq;

namespace Zaldaren.Design.Publish
{
    internal sealed class WpfTrackingBlockViewModel : NotifyPropertyChangedSource, IDisposable
    {
        private readonly SubmitTriggerProvider submitTriggerProvider;
        private TrackingMode trackingMode;
        private bool isSlidesViewedPercent;
        private double percentToView;
        private int countToView;
        private SlidesViewedViewModel selectedSlidesViewedMode;
        private List<QuizSubmissionViewModel> quizSubmissionViewModels;
        /// <summary>
        /// Raised while QuizResultTracking pushes its value into the submission models, so any set
        /// of QuizResultTracking during that loop returns at once.
        /// </summary>
        private bool triggerStateChangeInProgress;

        public bool SlidesViewedTracking
        {
            get => TrackingMode.HasFlag(TrackingMode.Slides);
            set
            {
                if (value)
                    TrackingMode |= TrackingMode.Slides;
                else
                    TrackingMode &= ~TrackingMode.Slides;
            }
        }

        /// <summary>
        /// An unchanged value raises no notices; any change renotifies all three flag properties,
        /// whichever bit moved.
        /// </summary>
        private TrackingMode TrackingMode
        {
            get => trackingMode;
            set
            {
                if (trackingMode == value)
                    return;
                trackingMode = value;

                NotifyPropertyChanged("SlidesViewedTracking");
                NotifyPropertyChanged("QuizResultTracking");
                NotifyPropertyChanged("CompleteCourseTriggerTracking");
            }
        }

        public bool QuizResultTracking
        {
            get => TrackingMode.HasFlag(TrackingMode.Results);
            set
            {
                // Avoid infinite loop if we're changing the status of the triggers because TrackingMode changed
                if (triggerStateChangeInProgress)
                    return;

                // Avoid endless loop if this was programmatically set
                if (value && TrackingMode.HasFlag(TrackingMode.Results))
                    return;
                if (!value && !TrackingMode.HasFlag(TrackingMode.Results))
                    return;

                // Reaching here means the flag really flips, for example false to true when no
                // model had enabled triggers; the new value is then copied to every submission
                // model.
                if (value)
                    TrackingMode |= TrackingMode.Results;
                else
                    TrackingMode &= ~TrackingMode.Results;

                triggerStateChangeInProgress = true;
                foreach (var vm in quizSubmissionViewModels)
                    vm.EnableSubmitTriggers = value;
                triggerStateChangeInProgress = false;
            }
        }

        public SlidesViewedViewModel SelectedSlidesViewedMode
        {
            get => selectedSlidesViewedMode;
            set
            {
                if (selectedSlidesViewedMode == value)
                    return;
                selectedSlidesViewedMode = value;
                // Recomputes against the new mode's Count, so switching modes keeps whichever of
                // count or percentage is currently the input.
                MakeCountsConsistent();
                NotifyPropertyChanged("SelectedSlidesViewedMode");
            }
        }

        /// <summary>
        /// Mixes SlidesViewedViewModel entries with a ComboBoxSubHeaderViewModel, so lookups filter
        /// with OfType.
        /// </summary>
        public List<object> SlidesViewedModes { get; }
        public bool IsCompleteCourseTriggerEnabled { get; }
        public bool IsResultsSlideEnabled => ResultsSlides.Any();
        public IList<IQuizResultSlide> ResultsSlides { get; }

        public List<QuizSubmissionViewModel> QuizSubmissionViewModels
        {
            get => quizSubmissionViewModels;
            set
            {
                if (quizSubmissionViewModels == value)
                    return;
                quizSubmissionViewModels = value;
                // The Results flag follows whether any new model already has enabled submit
                // triggers; if that matches the current flag, the setter returns without touching
                // the models.
                QuizResultTracking = quizSubmissionViewModels.Any(vm => vm.HasEnabledSubmitTriggers());

                NotifyPropertyChanged("QuizSubmissionViewModels");
                NotifyPropertyChanged("KnowledgeCheckViewModels");
                NotifyPropertyChanged("IsKnowledgeCheckDropdownEnabled");
            }
        }

        /// <summary>
        /// Builds a fresh collection on each read, holding models whose submission type is not
        /// tracked or that are pending deletion, so callers get a snapshot rather than a live view.
        /// </summary>
        public ObservableCollection<QuizSubmissionViewModel> KnowledgeCheckViewModels =>
            new(QuizSubmissionViewModels.Where(model => !model.SubmissionType.IsTracked()
                                                        || model.IsPendingDeletion));

        public bool IsKnowledgeCheckDropdownEnabled => KnowledgeCheckViewModels.Any();

        public IQuizResultSlide SelectedSlide { get; set; }

        public bool IsSlidesViewedPercent
        {
            get => isSlidesViewedPercent;
            set
            {
                if (isSlidesViewedPercent == value)
                    return;
                isSlidesViewedPercent = value;
                MakeCountsConsistent();
                NotifyPropertyChanged("IsSlidesViewedPercent");
            }
        }

        public double PercentToView
        {
            get => percentToView;
            set
            {
                if (percentToView == value)
                    return;
                // Input is clamped to 0..100 before the count is derived from it, so 150 is stored
                // as 100 and -5 as 0.
                percentToView = Math.Max(0, Math.Min(100, value));
                MakeCountsConsistent();
            }
        }

        public int CountToView
        {
            get
            {
                // Each read re-clamps the stored count to 0..Count of the selected mode, so a mode
                // change can shrink it; for example, 12 becomes 8 when the new mode has 8 slides.
                countToView = Math.Max(0, Math.Min(countToView, SelectedSlidesViewedMode.Count));
                return countToView;
            }
            set
            {
                if (countToView == value)
                    return;
                countToView = Math.Max(0, Math.Min(value, SelectedSlidesViewedMode.Count));
                MakeCountsConsistent();
            }
        }

        /// <summary>
        /// Singular wording is used only for exactly one slide; zero uses the plural.
        /// </summary>
        public string CountToViewFormatString => CountToView == 1
            ? Properties.Resources.SingularSlideFormatString
            : Properties.Resources.PluralSlideFormatString;

        public string WhenShouldTheCourseBeMarkedCompleteString => Properties.Resources.WhenShouldTheCourseBeMarkedCompleteOnLmsLrs;

        public string FirstSelectedOptionGetsReported => Properties.Resources.FirstSelectedOptionGetsReportedToLmsLrs;

        public bool CompleteCourseTriggerTracking
        {
            get => TrackingMode.HasFlag(TrackingMode.Trigger);
            set
            {
                if (value)
                    TrackingMode |= TrackingMode.Trigger;
                else
                    TrackingMode &= ~TrackingMode.Trigger;
            }
        }

        public int LocalizedSlidesViewedTextBoxColumnWidth { get; }

        public System.Windows.Visibility LmsInfoBoxVisibility { get; }

        public int PercentageOrSlideCountComboBoxPopupWidth { get; }

        public int SlidesViewedModeComboBoxPopupWidth { get; }

        public WpfTrackingBlockViewModel(IQuizManager quizManager, bool showLmsInfoBox = true)
        {
            // French and Portuguese get wider layout values, and the two popup widths fall back to
            // 0 for every other culture.
            LocalizedSlidesViewedTextBoxColumnWidth = Zaldaren.Design.Workspace.ZaldarenCulture switch
            {
                ZaldarenCultureCode.French => 220,
                ZaldarenCultureCode.Portuguese => 220,
                _ => 200
            };

            PercentageOrSlideCountComboBoxPopupWidth = Zaldaren.Design.Workspace.ZaldarenCulture switch
            {
                ZaldarenCultureCode.French => 100,
                ZaldarenCultureCode.Portuguese => 100,
                _ => 0
            };

            SlidesViewedModeComboBoxPopupWidth = Zaldaren.Design.Workspace.ZaldarenCulture switch
            {
                ZaldarenCultureCode.French => 260,
                ZaldarenCultureCode.Portuguese => 280,
                _ => 0
            };

            submitTriggerProvider = new SubmitTriggerProvider();
            LmsInfoBoxVisibility = showLmsInfoBox ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;

            // CommonContent is masked out here and no setter adds it back, so GetState writes a
            // mode without that bit.
            TrackingMode = quizManager.CalculateTrackingMode(submitTriggerProvider) & ~TrackingMode.CommonContent;

            IsCompleteCourseTriggerEnabled = ProjectProvider.Current.GetAllTriggers()
                .Any(trigger => trigger.Data.Action == Triggers.Action.CompleteCourse);

            ResultsSlides = quizManager.ResultSlides;
            SelectedSlide = quizManager.ResultSlideToTrack;

            // Quizzes are ordered by result slide through ProjectOrderSlideGuidComparer before
            // submission types are computed, which fixes the order of the model list.
            this.QuizSubmissionViewModels =
                submitTriggerProvider.ComputeSubmissionTypes(quizManager.GetQuizzes().OrderBy(quiz => quiz.ResultSlideGuid, new ProjectOrderSlideGuidComparer()), true)
                    .Select(submittableQuiz => new QuizSubmissionViewModel(submittableQuiz, submitTriggerProvider))
                    .ToList();

            // Handlers are attached only after the assignment above, so change events raised while
            // that setter pushes the Results flag into the models do not reach
            // SubmissionTypeChanged.
            foreach (var qvm in QuizSubmissionViewModels)
                qvm.PropertyChanged += SubmissionTypeChanged;

            SlidesViewedModes = new List<object>
            {
                new SlidesViewedViewModel(quizManager.SlideCount, SlidesViewedMode.AllSlidesInProject),
                new ComboBoxSubHeaderViewModel(Properties.Resources.Slide_Numbers),
                new SlidesViewedViewModel(quizManager.SlideNumbers.Item5, SlidesViewedMode.SlidesInMenu),
                new SlidesViewedViewModel(quizManager.SlideNumbers.Item1, SlidesViewedMode.NumberedSlidesInProject)
            };

            // Must be set before the unit switch, because CountToView and MakeCountsConsistent
            // read SelectedSlidesViewedMode.Count. First throws if no listed mode matches the
            // stored TotalSlidesSource.
            SelectedSlidesViewedMode = SlidesViewedModes.OfType<SlidesViewedViewModel>()
                .First(slidesViewedMode => slidesViewedMode.Mode == quizManager.SlidesViewedTrackingData.TotalSlidesSource);

            switch (quizManager.SlidesViewedTrackingData.SlidesViewedUnit)
            {
                case SlidesViewedUnit.Percentage:
                {
                    // Setting the flag first makes the percentage the input, so the PercentToView
                    // assignment derives the count; for example, 50 percent of 9 slides gives
                    // ceil(4.5) = 5.
                    IsSlidesViewedPercent = true;
                    PercentToView = quizManager.SlidesViewedTrackingData.SlidesViewedNumber;
                }
                    break;
                case SlidesViewedUnit.Count:
                {
                    IsSlidesViewedPercent = false;
                    int slidesViewedNumber = quizManager.SlidesViewedTrackingData.CalculateRequiredSlidesViewedCount();
                    int targetCount = SelectedSlidesViewedMode.Mode switch
                    {
                        SlidesViewedMode.AllSlidesInProject => quizManager.SlideNumbers.Item2,
                        SlidesViewedMode.SlidesInMenu => quizManager.SlideNumbers.Item5,
                        SlidesViewedMode.NumberedSlidesInProject => quizManager.SlideNumbers.Item1,
                        _ => throw new ArgumentOutOfRangeException()
                    };
                    // A stored -1 stands for the whole target count of the selected mode, the same
                    // marker GetState writes; the setter then clamps the value to that mode's
                    // Count.
                    CountToView = slidesViewedNumber == -1 ? targetCount : slidesViewedNumber;
                }
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // Runs once more so both numbers and the format string are notified from the final
            // state, whichever branch ran.
            MakeCountsConsistent();
        }

        public void Dispose()
        {
            foreach (var viewModel in QuizSubmissionViewModels)
            {
                viewModel.Dispose();
            }
            submitTriggerProvider.Dispose();
        }

        public void ProcessCheckmarkChanges()
        {
            // ToArray fixes the selection before any StartTracking call runs, so the loop walks a
            // set that later changes to the models cannot alter.
            foreach (var vm in KnowledgeCheckViewModels.Where(model => model.IsSelectedForEnabling).ToArray())
                vm.StartTracking();
        }

        /// <summary>
        /// Order matters: models persist first, the Results flag is then cleared if none still has
        /// enabled submit triggers, and only after that is TrackingMode copied to the manager. A
        /// null SelectedSlide leaves the manager's result slide unchanged.
        /// </summary>
        public void GetState(IQuizManager quizManager)
        {
            if (SelectedSlide != null)
                quizManager.ResultSlideToTrack = SelectedSlide;

            // give our QuizSubmissionViewModels a chance to commit their changes
            foreach (var vm in QuizSubmissionViewModels.Concat(KnowledgeCheckViewModels))
                vm.PersistChanges();

            // Maintain consistency between the KnowledgeCheckResults flag and the QuizSubmissionViewModels
            if (!QuizSubmissionViewModels.Any(vm => vm.HasEnabledSubmitTriggers()))
                TrackingMode = TrackingMode & ~TrackingMode.Results;

            // True when the count equals the target count for the selected mode; such a count is
            // stored as -1 instead of the number.
            var use100000Slides = SelectedSlidesViewedMode.Mode switch
            {
                SlidesViewedMode.AllSlidesInProject => CountToView == quizManager.SlideNumbers.Item2,
                SlidesViewedMode.SlidesInMenu => CountToView == quizManager.SlideNumbers.Item5,
                SlidesViewedMode.NumberedSlidesInProject => CountToView == quizManager.SlideNumbers.Item1,
                _ => throw new ArgumentOutOfRangeException()
            };
            quizManager.TrackingMode = TrackingMode;
            // Percentage mode stores the percent, and count mode stores -1 or the count; for
            // example, 10 of 10 target slides stores -1, while 7 stores 7.
            quizManager.SlidesViewedTrackingData.SlidesViewedNumber = IsSlidesViewedPercent ? PercentToView :
                use100000Slides ? -1 : CountToView;
            quizManager.SlidesViewedTrackingData.SlidesViewedUnit = IsSlidesViewedPercent ? SlidesViewedUnit.Percentage : SlidesViewedUnit.Count;
            quizManager.SlidesViewedTrackingData.TotalSlidesSource = SelectedSlidesViewedMode.Mode;
        }

        private void SubmissionTypeChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only these property names matter; every other model notice reaches the early return
            // below.
            var submitTypeHasChanged = e.PropertyName == "SubmissionTypeViewModel";
            var submitTriggerStateHasChanged = e.PropertyName == "EnableSubmitTriggers" || e.PropertyName == "IsPendingDeletion";

            if (submitTriggerStateHasChanged) 
            { 
                // Update the QuizResultTracking legacy flag when triggers change
                if (quizSubmissionViewModels.Any(vm => vm.EnableSubmitTriggers && !vm.IsPendingDeletion))
                    TrackingMode |= TrackingMode.Results;
                else
                    TrackingMode &= ~TrackingMode.Results;
                NotifyPropertyChanged("QuizResultTracking");
            }

            if (!(submitTypeHasChanged || submitTriggerStateHasChanged)) 
                return;
            
            NotifyPropertyChanged("KnowledgeCheckViewModels");
            NotifyPropertyChanged("IsKnowledgeCheckDropdownEnabled");
        }

        private void MakeCountsConsistent()
        {
            if (isSlidesViewedPercent)
            {
                // The percent is the input here, and the count rounds up; for example, 33 percent
                // of 20 slides gives ceil(6.6) = 7.
                countToView = (int)Math.Ceiling(SelectedSlidesViewedMode.Count * (percentToView / 100.0));
            }
            else
            {
                // The count is the input here, and the percent is truncated to one decimal place;
                // for example, 2 of 3 slides gives floor(666.67) / 10 = 66.6.
                percentToView = Math.Floor((((double)countToView) / (double)SelectedSlidesViewedMode.Count) * 1000.0) / 10.0;
            }
            // Both fields are written directly above, bypassing their setters, so these notices
            // are how bindings learn of the derived value.
            NotifyPropertyChanged("CountToView");
            NotifyPropertyChanged("PercentToView");
            NotifyPropertyChanged("CountToViewFormatString");
        }
    }
}
