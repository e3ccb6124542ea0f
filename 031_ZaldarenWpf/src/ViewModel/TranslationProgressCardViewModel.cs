/*
 * Each Update call turns a progress snapshot into header text, cancel text and one row per step,
 * and a null snapshot ends the operation. Rows are kept while their titles stay the same, so
 * per-row connector state survives later snapshots. A row reveals its state only after the row
 * above reports its connector full, through the view's ConnectorFilledCommand or a fallback timer,
 * and each report runs ShowRunSteps again. After a completed run ends, the card waits for every
 * row to read complete, holds, fades and hides, with every delay going through the schedule
 * delegate.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reactive.Disposables;
using System.Windows.Input;
using System.Windows.Threading;
using Zaldaren.Translation;
using Zaldaren.Wpf.Properties;

#nullable enable
namespace Zaldaren.Wpf.ViewModel;


using Resources = global::Zaldaren.Wpf.Properties.Resources;
/// <summary>
/// The view model behind the translation progress card. It paces the display of run-based progress,
/// hides the card after work ends, and forwards cancellation requests.
/// </summary>
/// <remarks>
/// The schedule delegate is optional. By default, delays run on a <see cref="DispatcherTimer"/>, so
/// callbacks update the card on the Dispatcher thread.
/// </remarks>
public sealed class TranslationProgressCardViewModel : NotifyPropertyChangedSource
{
    private bool isExpanded = true;
    private bool isHeaderAnimating;
    private bool isFadingOut;
    private string headerText = string.Empty;
    private IReadOnlyList<TranslationProgressStep> steps = Array.Empty<TranslationProgressStep>();
    private string cancelText = string.Empty;
    private bool canCancel;
    /// <summary>
    /// The last non-null snapshot; IsVisible is derived from it, so each assignment is followed by
    /// a manual IsVisible notification.
    /// </summary>
    private TranslationProgressSnapshot? snapshot;
    /// <summary>
    /// Steps are the displayed rows and runSteps the latest target state for each; ShowRunSteps
    /// pairs them by index, which holds because equal title sequences imply equal counts.
    /// </summary>
    private IReadOnlyList<RunStep> runSteps = Array.Empty<RunStep>();
    // Set when a completed run ends; the card keeps its completed state until it fades out.
    private bool isEndingCompleted;
    // Marks connectors as filled when the view does not report the end of their fill animation.
    private readonly Dictionary<TranslationProgressStep, IDisposable> connectorFallbacks = new();

    private readonly Action cancelAction;
    /// <summary>
    /// Called with a delay and an action; disposing the returned handle must keep the action from
    /// running, which Hide, ClearConnectorFallbacks and OnConnectorFilled rely on.
    /// </summary>
    private readonly Func<TimeSpan, Action, IDisposable> schedule;
    /// <summary>
    /// Holds the hold timer and then the fade timer; a non-null value tells FadeOutIfDone the
    /// sequence has already started.
    /// </summary>
    private IDisposable? fadeOut;

    public bool IsVisible => this.snapshot != null;

    public bool IsHeaderAnimating
    {
        get => this.isHeaderAnimating;
        private set => this.SetField(ref this.isHeaderAnimating, value);
    }

    public bool IsFadingOut
    {
        get => this.isFadingOut;
        private set => this.SetField(ref this.isFadingOut, value);
    }

    public bool IsExpanded
    {
        get => this.isExpanded;
        private set => this.SetField(ref this.isExpanded, value);
    }

    public string ToggleExpandedName =>
        this.IsExpanded ? Resources.TranslationProgressCollapse : Resources.TranslationProgressExpand;

    public string HeaderText
    {
        get => this.headerText;
        private set => this.SetField(ref this.headerText, value);
    }

    public IReadOnlyList<TranslationProgressStep> Steps
    {
        get => this.steps;
        private set => this.SetField(ref this.steps, value);
    }

    public string CancelText
    {
        get => this.cancelText;
        private set => this.SetField(ref this.cancelText, value);
    }

    public bool CanCancel
    {
        get => this.canCancel;
        private set => this.SetField(ref this.canCancel, value);
    }

    public ICommand ToggleExpandedCommand { get; }

    public ICommand CancelCommand { get; }

    public TranslationProgressCardViewModel(Action cancelAction, Func<TimeSpan, Action, IDisposable>? schedule = null)
    {
        this.cancelAction = cancelAction;
        this.schedule = schedule ?? ScheduleOnDispatcher;
        this.ToggleExpandedCommand = new Command(this.ToggleExpanded);
        this.CancelCommand = new Command(this.Cancel);
    }

    public void Update(TranslationProgressSnapshot? progressSnapshot)
    {
        // A null snapshot means no operation is running any more.
        if (progressSnapshot == null)
        {
            // Only a run whose last snapshot had finalizing complete and was not cancelling ends
            // as completed; a cancelled or unfinished run hides at once. Further null snapshots
            // while a completed run is ending match neither branch and do nothing.
            if (this.snapshot is {
                    FinalizingState: TranslationStepState.Complete,
                    IsCancelling: false,
                } &&
                !this.isEndingCompleted)
            {
                this.isEndingCompleted = true;
                this.CanCancel = false;
                this.IsHeaderAnimating = false;
                // If rows are still held pending behind connector animations, fading is deferred;
                // OnConnectorFilled calls FadeOutIfDone again after each fill.
                this.FadeOutIfDone();
            }
            else if (!this.isEndingCompleted)
            {
                this.Hide();
            }
            return;
        }

        if (this.isEndingCompleted)
        {
            // A new operation replaces the completed card.
            this.Hide();
        }

        this.snapshot = progressSnapshot;
        this.NotifyPropertyChanged(nameof(this.IsVisible));
        // Every non-null snapshot restarts the header animation; it stops when a completed run
        // ends or the card hides.
        this.IsHeaderAnimating = true;
        // While cancelling, the header names the operation being cancelled; otherwise it counts
        // languages, using the single-language text when TotalLanguages is 1.
        this.HeaderText = progressSnapshot.IsCancelling ? progressSnapshot.Operation switch
        {
            TranslationOperation.Update => Resources.TranslationProgressCancellingUpdates,
            TranslationOperation.Import => Resources.TranslationProgressCancellingImports,
            _ => Resources.TranslationProgressCancellingTranslations,
        } :
            progressSnapshot.Operation switch
            {
                TranslationOperation.Update => LanguageCountHeader(progressSnapshot.TotalLanguages,
                    Resources.TranslationProgressUpdatingHeaderOneLanguage,
                    Resources.TranslationProgressUpdatingHeader),
                TranslationOperation.Import => LanguageCountHeader(progressSnapshot.TotalLanguages,
                    Resources.TranslationProgressImportingHeaderOneLanguage,
                    Resources.TranslationProgressImportingHeader),
                _ => LanguageCountHeader(progressSnapshot.TotalLanguages,
                    Resources.TranslationProgressTranslatingHeaderOneLanguage,
                    Resources.TranslationProgressTranslatingHeader),
            };

        this.runSteps = CreateRunSteps(progressSnapshot);
        // Rows are rebuilt only when the title sequence differs, for example when IncludesMedia
        // turns on and three titles replace two, so unchanged rows keep their fill values and
        // IsConnectorFilled flags across snapshots.
        var rebuildSteps = !this.Steps.Select(step => step.Title).SequenceEqual(this.runSteps.Select(step => step.Title));
        if (rebuildSteps)
        {
            // Pending fallbacks target the old rows, so they are cancelled before those rows are
            // replaced.
            this.ClearConnectorFallbacks();
            // Every row but the last has a connector below it, and each row reports the end of its
            // fill to OnConnectorFilled.
            this.Steps = this.runSteps.Select((step, index) => new TranslationProgressStep(step.Title,
                index < this.runSteps.Count - 1, this.OnConnectorFilled)).ToList();
        }

        // Freshly built rows count as settled, so complete rows mark their connectors filled at
        // once. Example: new rows in states Complete, Running, Pending show Complete with fill 1
        // and Running with fill 0.5, while the third stays Pending because the second connector is
        // not filled.
        this.ShowRunSteps(rebuildSteps);

        this.CancelText = progressSnapshot.Operation switch
        {
            TranslationOperation.Update => Resources.TranslationProgressCancelUpdates,
            TranslationOperation.Import => Resources.TranslationProgressCancelImports,
            _ => Resources.TranslationProgressCancelTranslation,
        };
        this.CanCancel = progressSnapshot.CanCancel;
    }

    /// <summary>
    /// Rows are walked top to bottom so a connector marked filled earlier in the same pass lets the
    /// next row show its state in that pass.
    /// </summary>
    private void ShowRunSteps(bool isSettled)
    {
        for (var index = 0; index < this.Steps.Count; index++)
        {
            var run = this.Steps[index];
            var previousRun = index > 0 ? this.Steps[index - 1] : null;
            var runStep = this.runSteps[index];
            // A row shows its state once the previous row's connector has filled, unless it
            // shows its own state; until then it stays pending.
            run.State = previousRun == null || previousRun.IsConnectorFilled || runStep.ShowsOwnState ?
                runStep.State :
                TranslationStepState.Pending;
            // Pending rows show no detail.
            run.Detail = run.IsPending ? null : runStep.Detail;
            // The last row has no connector, so only its state and detail apply.
            if (!run.HasNextStep)
            {
                continue;
            }

            // Running draws the connector halfway, Complete draws it fully, and any other state
            // leaves it empty.
            var targetFill = run.State switch
            {
                TranslationStepState.Running => 0.5,
                TranslationStepState.Complete => 1,
                _ => 0.0,
            };

            // On settled rows a full connector counts as filled immediately, so no fallback is
            // scheduled for it below.
            if (targetFill >= 1 && isSettled)
            {
                run.IsConnectorFilled = true;
            }

            // Only a change of fill starts an animation; a new fill of 1 not yet marked filled
            // gets a fallback that marks it filled after ConnectorFillFallback, 500 ms by default,
            // if the view never reports the end.
            if (run.ConnectorFill != targetFill)
            {
                run.ConnectorFill = targetFill;
                if (targetFill >= 1 && !run.IsConnectorFilled)
                {
                    this.connectorFallbacks[run] = this.schedule(ConnectorFillFallback,
                        () => this.OnConnectorFilled(run));
                }
            }
        }
    }

    private void FadeOutIfDone()
    {
        // Fades only after a completed run has ended, only once, and only when every row reads
        // complete, which excludes rows still held pending behind an unfilled connector.
        if (!this.isEndingCompleted || this.fadeOut != null || !this.Steps.All(step => step.IsComplete))
        {
            return;
        }

        // Holds the completed card for CompletedHoldDuration, then sets IsFadingOut and hides
        // after FadeOutDuration, 1.4 seconds in all with the defaults.
        this.fadeOut = this.schedule(CompletedHoldDuration, () =>
        {
            this.IsFadingOut = true;
            // Replacing the handle lets Hide, and so a new snapshot, cancel whichever phase is
            // pending.
            this.fadeOut = this.schedule(FadeOutDuration, this.Hide);
        });
    }

    private void Hide()
    {
        // Cancels a pending hold or fade; when Hide runs as the fade callback, this disposes the
        // handle of the timer that just fired.
        this.fadeOut?.Dispose();
        this.fadeOut = null;
        this.isEndingCompleted = false;
        this.IsFadingOut = false;
        this.IsHeaderAnimating = false;
        this.snapshot = null;
        this.NotifyPropertyChanged(nameof(this.IsVisible));
        // Every per-run field is reset so the next non-null snapshot builds fresh rows.
        this.ClearConnectorFallbacks();
        this.Steps = Array.Empty<TranslationProgressStep>();
        this.runSteps = Array.Empty<RunStep>();
    }

    /// <summary>
    /// Any count other than 1, including 0, goes through the several-languages format with the
    /// count as its argument.
    /// </summary>
    private static string LanguageCountHeader(int languageCount, string oneLanguage, string severalLanguages) =>
        languageCount == 1 ? oneLanguage : string.Format(CultureInfo.CurrentCulture,
            severalLanguages,
            languageCount);

    private void OnConnectorFilled(TranslationProgressStep step)
    {
        // Reports are ignored for fills below 1, such as the end of a half fill, for rows already
        // marked filled, as when the fallback fired first, and for rows no longer in Steps after a
        // rebuild or hide.
        if (step.ConnectorFill < 1 || step.IsConnectorFilled || !this.Steps.Contains(step))
        {
            return;
        }

        // When the view reports first, the fallback is cancelled and removed so it cannot fire for
        // this row later.
        if (this.connectorFallbacks.TryGetValue(step, out var fallback))
        {
            fallback.Dispose();
            this.connectorFallbacks.Remove(step);
        }

        step.IsConnectorFilled = true;
        // Re-running the reveal pass lets the next row show its state and start its own connector;
        // isSettled is false so that row's full fill still waits for animation.
        this.ShowRunSteps(isSettled: false);
        // The fill that just ended may have been the last thing holding back the fade.
        this.FadeOutIfDone();
    }

    private void ClearConnectorFallbacks()
    {
        foreach (var fallback in this.connectorFallbacks.Values)
        {
            fallback.Dispose();
        }
        this.connectorFallbacks.Clear();
    }

    // Runs display timers on the Dispatcher, so their actions execute on the UI thread.
    private static IDisposable ScheduleOnDispatcher(TimeSpan delay, Action action)
    {
        // The timer fires once: Tick stops it before running the action, and disposing the handle
        // stops it so an action that has not fired yet never runs.
        var timer = new DispatcherTimer(DispatcherPriority.Normal) { Interval = delay };
        timer.Tick += (_, _) =>
        {
            timer.Stop();
            action();
        };
        timer.Start();
        return Disposable.Create(timer.Stop);
    }

    /// <summary>
    /// Translation and update runs get a course text row, a media row when IncludesMedia is set,
    /// and a finalizing row with no detail, while imports go to CreateImportSteps. Each detail
    /// formats completed languages against TotalLanguages through the LanguagesComplete resource.
    /// </summary>
    private static IReadOnlyList<RunStep> CreateRunSteps(TranslationProgressSnapshot progressSnapshot)
    {
        string LanguagesComplete(int completedLanguages) => string.Format(CultureInfo.CurrentCulture,
            Resources.TranslationProgressLanguagesComplete,
            completedLanguages,
            progressSnapshot.TotalLanguages);

        if (progressSnapshot.Operation == TranslationOperation.Import)
        {
            return CreateImportSteps(progressSnapshot);
        }

        var updatesCourse = progressSnapshot.Operation == TranslationOperation.Update;
        var steps = new List<RunStep>
        {
            new(updatesCourse ?
                    Resources.TranslationProgressCourseTextUpdates :
                    Resources.TranslationProgressCourseTextTranslation,
                LanguagesComplete(progressSnapshot.TextCompletedLanguages),
                progressSnapshot.TextState),
        };
        if (progressSnapshot.IncludesMedia)
        {
            steps.Add(new RunStep(updatesCourse ?
                    Resources.TranslationProgressMediaUpdates :
                    Resources.TranslationProgressMediaTranslation,
                LanguagesComplete(progressSnapshot.MediaCompletedLanguages),
                progressSnapshot.MediaState));
        }

        steps.Add(new RunStep(Resources.TranslationProgressFinalizing,
            null,
            progressSnapshot.FinalizingState));
        return steps;
    }

    /// <summary>
    /// Imports have no finalizing row, and their media row shows its own state instead of waiting
    /// for the text row's connector to fill.
    /// </summary>
    private static IReadOnlyList<RunStep> CreateImportSteps(TranslationProgressSnapshot progressSnapshot)
    {
        string LanguagesComplete(int completedLanguages) => string.Format(CultureInfo.CurrentCulture,
            Resources.TranslationProgressLanguagesComplete,
            completedLanguages,
            progressSnapshot.TotalLanguages);

        var steps = new List<RunStep>
        {
            new(Resources.TranslationProgressCourseTextImports,
                LanguagesComplete(progressSnapshot.TextCompletedLanguages),
                progressSnapshot.TextState),
        };
        if (progressSnapshot.IncludesMedia)
        {
            steps.Add(new RunStep(Resources.TranslationProgressMediaImports,
                LanguagesComplete(progressSnapshot.MediaCompletedLanguages),
                progressSnapshot.MediaState,
                ShowsOwnState: true));
        }

        return steps;
    }

    /// <summary>
    /// The fallback waits 200 ms beyond ConnectorFillDuration, 500 ms with the default, giving the
    /// view's fill animation time to report before the row is marked filled anyway.
    /// </summary>
    public static TimeSpan ConnectorFillDuration { get; } = TimeSpan.FromMilliseconds(300);

    private static TimeSpan ConnectorFillFallback => ConnectorFillDuration + TimeSpan.FromMilliseconds(200);

    public static TimeSpan CompletedHoldDuration { get; } = TimeSpan.FromSeconds(1);

    public static TimeSpan FadeOutDuration { get; } = TimeSpan.FromMilliseconds(400);

    /// <param name="ShowsOwnState">
    /// Whether this row shows its own state instead of waiting for the previous row's connector to
    /// fill.
    /// </param>
    private sealed record RunStep(string Title, string? Detail, TranslationStepState State, bool ShowsOwnState = false);

    /// <summary>
    /// ToggleExpandedName is computed from IsExpanded, so its change is raised here by hand.
    /// </summary>
    private void ToggleExpanded()
    {
        this.IsExpanded = !this.IsExpanded;
        this.NotifyPropertyChanged(nameof(this.ToggleExpandedName));
    }

    private void Cancel()
    {
        // The check makes the command do nothing once the snapshot disallows cancelling or a
        // completed run is ending.
        if (this.CanCancel)
        {
            this.cancelAction();
        }
    }
}
