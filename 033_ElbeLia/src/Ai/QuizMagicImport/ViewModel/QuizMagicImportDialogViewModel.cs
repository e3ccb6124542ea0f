/*
 * Drives a WPF dialog that sends pasted text to an import service, maps the returned blocks to
 * quiz questions and passes them to a content importer that creates quiz slides. CurrentPhase
 * moves from Input to Fetching to BuildingQuiz to Results, and each change refreshes the command
 * states and the footer visibility flags bound by the view. SubmitAsync owns the whole run.
 * StopImport and Dispose only cancel the shared CancellationTokenSource, and SubmitAsync notices
 * the cancel and returns to Input. A DispatcherTimer advances an estimated fetch progress bar that
 * does not depend on the service, and ImportAgain returns the dialog to Input.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Threading;
using Zaldaren.Design.Ai;
using Zaldaren.Model.AI;
using ElbeLia.Ai.QuizMagicImport.Models;
using ElbeLia.Ai.QuizMagicImport.Services;
using ElbeLia.Ai.Images;
using ElbeLia.Properties;
using Zaldaren.Configuration;
using Autofac;
using Key = System.Windows.Input.Key;
using Zaldaren.Wpf;

namespace ElbeLia.Ai.QuizMagicImport.ViewModel
{
    internal sealed class QuizMagicImportDialogViewModel : NotifyPropertyChangedSource, IDisposable
    {
        private const int ProgressCompleteValue = 100;
        /// <summary>
        /// Together these raise the fetch bar by 100 / (8500 / 100) ≈ 1.18 per 100 ms tick and stop
        /// it once it reaches 90. That takes 77 ticks, about 7.7 seconds, so the bar never shows
        /// complete while the service is still working.
        /// </summary>
        private const double ProgressTimerIntervalMs = 100;
        private const double ProgressTimerDurationMs = 8500;
        private const double ProgressTimerMaxValue = 90;

        private readonly DispatcherTimer progressTimer;
        private readonly IQuizMagicImportService importService;
        private readonly IAiContentImporter contentImporter;
        private readonly AsyncCommand submitCommand;
        private readonly Command stopImportCommand;
        /// <summary>
        /// A new source is created for each submit. StopImport and Dispose cancel it, and the
        /// finally block of SubmitAsync clears and disposes it, so it is null when no import is
        /// running.
        /// </summary>
        private CancellationTokenSource importCts;

        /// <summary>
        /// Raised by RequestClose for Done and for Escape in the Input and Results phases; this
        /// class closes nothing itself.
        /// </summary>
        public event EventHandler OnRequestClose;

        public string Message { get; }

        public AiImageImages UiImages { get; } = new AiImageImages();
        public ICommand HandleKeyDownCommand { get; }
        public ICommand SubmitCommand => submitCommand;
        public ICommand StopImportCommand => stopImportCommand;
        public ICommand DoneCommand { get; }
        public ICommand ImportAgainCommand { get; }

        public string ImportText
        {
            get => importText;
            set => SetField(ref importText, value);
        }

        public QuizMagicImportDialogPhase CurrentPhase
        {
            get => currentPhase;
            private set
            {
                // The three visibility flags are computed from the phase and have no fields of
                // their own, so their changes must be announced here; both commands' CanExecute
                // checks also read the phase.
                if (SetField(ref currentPhase, value))
                {
                    submitCommand.NotifyCanExecuteChanged();
                    stopImportCommand.NotifyCanExecuteChanged();
                    OnPropertyChanged(nameof(IsInputFooterVisible));
                    OnPropertyChanged(nameof(IsStopFooterVisible));
                    OnPropertyChanged(nameof(IsResultsFooterVisible));
                }
            }
        }

        public bool IsInputFooterVisible => CurrentPhase == QuizMagicImportDialogPhase.Input;

        public bool IsStopFooterVisible =>
            CurrentPhase is QuizMagicImportDialogPhase.Fetching or QuizMagicImportDialogPhase.BuildingQuiz;

        public bool IsResultsFooterVisible => CurrentPhase == QuizMagicImportDialogPhase.Results;

        public bool IsStopImportEnabled
        {
            get => isStopImportEnabled;
            private set
            {
                if (SetField(ref isStopImportEnabled, value))
                {
                    stopImportCommand.NotifyCanExecuteChanged();
                }
            }
        }

        public double ProgressValue
        {
            get => progressValue;
            set => SetField(ref progressValue, value);
        }

        public string BuildPrimaryText
        {
            get => buildPrimaryText;
            private set => SetField(ref buildPrimaryText, value ?? string.Empty);
        }

        public string BuildSecondaryText
        {
            get => buildSecondaryText;
            private set => SetField(ref buildSecondaryText, value ?? string.Empty);
        }

        public bool BuildProgressIsIndeterminate
        {
            get => buildProgressIsIndeterminate;
            private set => SetField(ref buildProgressIsIndeterminate, value);
        }

        public double BuildProgressValue
        {
            get => buildProgressValue;
            private set => SetField(ref buildProgressValue, value);
        }

        public string ResultsBody
        {
            get => resultsBody;
            private set => SetField(ref resultsBody, value ?? string.Empty);
        }

        public bool ResultsIsError
        {
            get => resultsIsError;
            private set => SetField(ref resultsIsError, value);
        }

        public QuizMagicImportResponse LastResponse
        {
            get => lastResponse;
            private set => SetField(ref lastResponse, value);
        }

        public string StopImportButtonText => Resources.QuizMagicImportStopImport;

        public string DoneButtonText => Resources.QuizMagicImportDone;

        public string ImportAgainButtonText => Resources.QuizMagicImportImportAgain;

        public string ResultsHeadingText => Resources.QuizMagicImportResultsHeading;

        private string importText = string.Empty;
        private QuizMagicImportDialogPhase currentPhase;
        private bool isStopImportEnabled = true;
        private double progressValue;
        private string buildPrimaryText = string.Empty;
        private string buildSecondaryText = string.Empty;
        private bool buildProgressIsIndeterminate;
        private double buildProgressValue;
        private string resultsBody = string.Empty;
        private bool resultsIsError;
        private QuizMagicImportResponse lastResponse;

        public QuizMagicImportDialogViewModel()
        {
            // Both services are resolved from the global Autofac container, not passed in, so the
            // container must already be built when the dialog is created.
            importService = ContainerFactoryBase.Container.Resolve<IQuizMagicImportService>();
            contentImporter = ContainerFactoryBase.Container.Resolve<IAiContentImporter>();
            Message = Resources.QuizMagicImportDialogMessage;
            HandleKeyDownCommand = new Command(HandleKeyDown);
            // Submit is enabled only in Input; SubmitAsync repeats the check in case it is invoked
            // while another run is under way.
            submitCommand = new AsyncCommand(SubmitAsync, () => CurrentPhase == QuizMagicImportDialogPhase.Input);
            // Stop needs both the flag and an active phase, because the flag alone is true in
            // Input and Results.
            stopImportCommand = new Command(StopImport, () => IsStopImportEnabled && IsActiveImportPhase());
            DoneCommand = new Command(_ => RequestClose());
            ImportAgainCommand = new Command(_ => ImportAgain());
            progressTimer = new DispatcherTimer
            {
                Interval = TimeSpan.FromMilliseconds(ProgressTimerIntervalMs)
            };
            progressTimer.Tick += OnProgressTimerTick;
        }

        /// <inheritdoc />
        public void Dispose()
        {
            // Cancelling lets a still-running SubmitAsync unwind to Input; the source itself is
            // disposed by the finally block of SubmitAsync, not here.
            importCts?.Cancel();
            StopProgressTimer();
        }

        private bool IsActiveImportPhase() =>
            CurrentPhase is QuizMagicImportDialogPhase.Fetching or QuizMagicImportDialogPhase.BuildingQuiz;

        private void OnProgressTimerTick(object sender, EventArgs e)
        {
            double interval = ProgressTimerIntervalMs;
            double duration = ProgressTimerDurationMs;
            double maxContained = ProgressTimerMaxValue;
            ProgressValue += interval / (duration / interval);

            // At 90 the timer stops and the bar waits there until the response arrives.
            if (ProgressValue >= maxContained)
            {
                StopProgressTimer();
            }
        }

        private void HandleKeyDown(object arg)
        {
            // Only Escape is handled; other keys and non-Key arguments are ignored.
            if (arg is not Key key || key != Key.Escape)
            {
                return;
            }

            switch (CurrentPhase)
            {
                case QuizMagicImportDialogPhase.Input:
                    RequestClose();
                    break;
                case QuizMagicImportDialogPhase.Fetching:
                    StopImport();
                    break;
                case QuizMagicImportDialogPhase.BuildingQuiz:
                    // While slides are being created the flag is false, so Escape does nothing
                    // instead of cancelling.
                    if (IsStopImportEnabled)
                    {
                        StopImport();
                    }
                    break;
                case QuizMagicImportDialogPhase.Results:
                    RequestClose();
                    break;
                default:
                    // Guards against phase values added later without a matching case.
                    throw new InvalidOperationException("Unhandled QuizMagicImportDialogPhase value: " + CurrentPhase);
            }
        }

        private async Task SubmitAsync()
        {
            if (CurrentPhase != QuizMagicImportDialogPhase.Input)
            {
                return;
            }

            importCts = new CancellationTokenSource();
            // With the local copy, the finally block disposes this run's own source and clears the
            // field only if no other source has replaced it.
            var cts = importCts;

            CurrentPhase = QuizMagicImportDialogPhase.Fetching;
            IsStopImportEnabled = true;
            StartProgressTimer();

            try
            {
                // ConfigureAwait(true) resumes on the UI thread, which the property notifications
                // and the DispatcherTimer need.
                var response = await importService
                    .ImportAsync(ImportText ?? string.Empty, cts.Token)
                    .ConfigureAwait(true);

                // The service may return normally after a cancel instead of throwing, so the token
                // is checked before the response is used.
                if (cts.Token.IsCancellationRequested)
                {
                    ResetToInputAfterCancel();
                    return;
                }

                LastResponse = response;

                // The timer-driven fetch bar is reset because the build step shows its own
                // progress values.
                StopProgressTimer();
                ProgressValue = 0;
                CurrentPhase = QuizMagicImportDialogPhase.BuildingQuiz;
                BuildPrimaryText = Resources.QuizMagicImportPhaseConvertingQuiz;
                BuildSecondaryText = string.Empty;
                BuildProgressIsIndeterminate = false;
                BuildProgressValue = 0;

                QuizMagicImportAiQuizMappingResult mapping =
                    QuizMagicImportBlocksToAiConnectMapper.Map(response.Blocks);
                // Map runs synchronously; a cancel requested by then becomes an
                // OperationCanceledException that the catch below turns back into Input.
                cts.Token.ThrowIfCancellationRequested();

                // Example: if no returned block can be mapped, MappedQuestionCount is 0 and the
                // dialog goes straight to Results with a non-error notice, without calling the
                // content importer.
                if (mapping.MappedQuestionCount == 0)
                {
                    ResultsIsError = false;
                    ResultsBody = Resources.QuizMagicImportNoSupportedBlocks;
                    CurrentPhase = QuizMagicImportDialogPhase.Results;
                    return;
                }

                BuildPrimaryText = Resources.QuizMagicImportPhaseCreatingQuizSlides;
                // Stopping is disabled while slides are created, so neither the Stop button nor
                // Escape can cancel this step, and the token is not passed to ImportQuizAsync.
                IsStopImportEnabled = false;
                BuildProgressIsIndeterminate = true;
                IAiImportOperationResult importResult;
                try
                {
                    string storylineContext =
                        contentImporter.GetStorylineContext(QuizMagicImportStorylineContextHelper.GetSlideGuidsForQuizImport());
                    // Yielding at ApplicationIdle lets the dispatcher render the new text and the
                    // indeterminate bar before the import begins.
                    await Dispatcher.Yield(DispatcherPriority.ApplicationIdle);
                    importResult = await contentImporter.ImportQuizAsync(
                            false,
                            mapping.QuestionsResponse,
                            storylineContext)
                        .ConfigureAwait(true);
                }
                finally
                {
                    // This block runs even if the importer throws, so the stop flag and the
                    // determinate bar are restored before the catch blocks fill in the results.
                    IsStopImportEnabled = true;
                    BuildProgressIsIndeterminate = false;
                    BuildProgressValue = ProgressTimerIntervalMs;
                }

                // At this point a cancel can only come from Dispose, since StopImport was blocked
                // during slide creation.
                if (cts.Token.IsCancellationRequested)
                {
                    ResetToInputAfterCancel();
                    return;
                }

                ApplyImportResultToResults(importResult, mapping);
                CurrentPhase = QuizMagicImportDialogPhase.Results;
            }
            catch (OperationCanceledException)
            {
                ResetToInputAfterCancel();
            }
            catch (Exception)
            {
                // Any other failure is reported with the generic message, and the exception
                // details are discarded.
                ResultsIsError = true;
                ResultsBody = Resources.AiImportErrorMessage;
                CurrentPhase = QuizMagicImportDialogPhase.Results;
            }
            finally
            {
                StopProgressTimer();
                ProgressValue = 0;
                // A source created by another run must not be cleared, but the source this run
                // created is always disposed.
                if (ReferenceEquals(importCts, cts))
                {
                    importCts = null;
                }

                cts.Dispose();
            }
        }

        private void ApplyImportResultToResults(IAiImportOperationResult importResult, QuizMagicImportAiQuizMappingResult mapping)
        {
            // A failed result shows the importer's own message, or the generic error message when
            // that is null or empty.
            if (!importResult.Success)
            {
                ResultsIsError = true;
                ResultsBody = string.IsNullOrEmpty(importResult.FailureMessage)
                    ? Resources.AiImportErrorMessage
                    : importResult.FailureMessage;
                return;
            }

            ResultsIsError = false;
            // Example: with two skipped blocks the format that includes the skipped count is used
            // with AddedAs and 2; with none, only AddedAs is shown.
            ResultsBody = mapping.SkippedBlockCount > 0
                ? string.Format(Resources.QuizMagicImportQuizSlidesAddedWithSkipped, importResult.AddedAs, mapping.SkippedBlockCount)
                : string.Format(Resources.QuizMagicImportQuizSlidesAdded, importResult.AddedAs);
        }

        private void ResetToInputAfterCancel()
        {
            // ImportText is left untouched, so the same text can be submitted again.
            CurrentPhase = QuizMagicImportDialogPhase.Input;
            IsStopImportEnabled = true;
            BuildProgressIsIndeterminate = false;
            BuildProgressValue = 0;
            BuildPrimaryText = string.Empty;
            BuildSecondaryText = string.Empty;
        }

        private void StopImport()
        {
            if (!IsStopImportEnabled || !IsActiveImportPhase())
            {
                return;
            }

            // This only cancels. SubmitAsync, still awaiting, sees the token and calls
            // ResetToInputAfterCancel itself.
            importCts?.Cancel();
            StopProgressTimer();
            ProgressValue = 0;
        }

        private void ImportAgain()
        {
            // Clears the previous results and build state, but keeps ImportText so the text can be
            // edited and resubmitted.
            ResultsBody = string.Empty;
            ResultsIsError = false;
            LastResponse = null;
            BuildPrimaryText = string.Empty;
            BuildSecondaryText = string.Empty;
            BuildProgressIsIndeterminate = false;
            BuildProgressValue = 0;
            CurrentPhase = QuizMagicImportDialogPhase.Input;
            IsStopImportEnabled = true;
        }

        private void StartProgressTimer()
        {
            // The bar restarts from 0 for each fetch, so each run gets its full 7.7 second creep.
            ProgressValue = 0;
            progressTimer.Start();
        }

        private void StopProgressTimer()
        {
            progressTimer.Stop();
        }

        private void RequestClose()
        {
            OnRequestClose?.Invoke(this, EventArgs.Empty);
        }
    }
}
