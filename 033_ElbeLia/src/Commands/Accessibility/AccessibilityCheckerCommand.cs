/*
 * Shows the number of unresolved accessibility issues on a status-bar command and opens the
 * accessibility checker panel when it is run. CalculateAndUpdateAccessibilityIssueCount arms a
 * one-shot 500 ms timer. The timer's callback starts a joinable task that gathers potential
 * issues, drops passed and suppressed ones, and passes the count to
 * UpdateAccessibilityIssuesCountAsync. That method can start bulk alt-text generation before it
 * refreshes the command on the main thread. The flags isUpdatingIssueCount, altTextGenerating and
 * altTextGenerated stop overlapping work, and each run creates and then discards its own
 * cancellation source. Project messages cancel and join a running calculation and reset the
 * alt-text flag.
 */
using Autofac;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Design.AccessibilityChecker;
using Zaldaren.Design.AccessibilityChecker.ViewModel;
using Zaldaren.Design.BulkOperation.Contracts;
using Zaldaren.Design.Commands;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Configuration;
using Zaldaren.Configuration.Subscriptions;
using ElbeLia;
using ElbeLia.Engagement;
using ElbeLia.Forms;
using ElbeLia.Shared;
using Zaldaren.Windows.Forms;
using Zaldaren.Design;
using Microsoft.VisualStudio.Threading;
using SerilogTracing;
using Zaldaren.Design.ErrorList.ViewModel;
using ElbeLia.Commands.Accessibility;
using Zaldaren.Design.Shapes;

namespace ElbeLia.Commands.Accessibility;

/// <summary>
/// Exposes IssueCount through IAccessibilityCheckerCountCommand, so other code can read the last
/// computed count.
/// </summary>
public class AccessibilityCheckerCommand : BaseCommand, IAccessibilityCheckerCountCommand
{
    /// <summary>
    /// Last count that was published; Text and IssueCount read it.
    /// </summary>
    int issueCount;
    /// <summary>
    /// True while a calculation task runs; the timer callback reschedules itself instead of
    /// starting a second one.
    /// </summary>
    bool isUpdatingIssueCount;
    bool altTextGenerating;
    /// <summary>
    /// Set once alt-text generation has run or been skipped, so it is attempted at most once until
    /// a project is loaded or closed.
    /// </summary>
    bool altTextGenerated;
    /// <summary>
    /// Created without a due time, so it fires only after Change arms it, and then only once.
    /// </summary>
    readonly Timer updateIssueCountTimer;
    /// <summary>
    /// Created when a run starts, then disposed and set to null in that run's finally block.
    /// </summary>
    CancellationTokenSource? cancellationTokenSource;
    readonly IDisposable projectFileDisposingSubscription;
    readonly IDisposable projectFileLoadedSubscription;
    readonly IDisposable projectFileClosedSubscription;
    readonly JoinableTaskFactory joinableTaskFactory;
    readonly IGetPotentialIssues getPotentialIssues;
    /// <summary>
    /// Most recent calculation task, which the disposing subscription joins.
    /// </summary>
    JoinableTask? calculateAndUpdateTask;
    readonly AccessibilityIssueListViewModel accessibilityIssueListViewModel;
    readonly IBulkOperationManager bulkOperationManager;

    public override string Text
    {
        get
        {
            // A count of 1 uses the singular resource; any other value, including 0, goes through
            // the format string.
            if (issueCount is 1)
                return Properties.Resources.AccessibilityCheckerCommandTextSingular;

            return string.Format(Properties.Resources.AccessibilityCheckerCommandTextFormatString, issueCount);
        }
    }

    public override string ToolTipTitle => string.Empty;
    public int IssueCount => issueCount;

    protected ICommand BottomPanelCommand => GetCommand<AccessibilityCheckerTabPageCommand>();

    protected virtual string PanelOpeningSourceName => "StatusBar";

    public AccessibilityCheckerCommand()
    {
        // A Shortcut value of 0 leaves the command without a keyboard shortcut.
        Shortcut = (System.Windows.Forms.Shortcut)0;
        Image = SR.GetSharedImage(SharedImages.AccessibilityCheckerRibbonTabItemIcon);
        joinableTaskFactory = ContainerFactoryBase.Container.Resolve<JoinableTaskFactory>();
        getPotentialIssues = ContainerFactoryBase.Container.Resolve<IGetPotentialIssues>();
        accessibilityIssueListViewModel = ContainerFactoryBase.Container.Resolve<AccessibilityIssueListViewModel>();
        bulkOperationManager = ContainerFactoryBase.Container.Resolve<IBulkOperationManager>();

        Events = ProjectEvent.None;

        // System.Threading.Timer callbacks run on a thread-pool thread, not on the UI thread.
        updateIssueCountTimer = new Timer(_ => CalculateAndUpdateAccessibilityIssueCountCore());
        // On Closed or Disposing, any running calculation is cancelled and then waited for
        // synchronously, so it does not keep working against a project that is being torn down.
        projectFileDisposingSubscription = Zaldaren.ApplicationDispatcher.Messages.Observe(typeof(Zaldaren.Design.ProjectFileBase<IProject>.Messages.Closed), typeof(Zaldaren.Design.ProjectFileBase<IProject>.Messages.Disposing)).Subscribe(_ =>
        {
            try
            {
                cancellationTokenSource?.Cancel();
            }
            catch (ObjectDisposedException)
            {
                // The calculation finished and released its source, so there is nothing to cancel.
            }
            calculateAndUpdateTask?.Join();
        });
        // Both Loaded and Closed clear the flag, so bulk alt-text generation can trigger again for
        // the next project.
        projectFileLoadedSubscription = Zaldaren.ApplicationDispatcher.Messages.Observe<Zaldaren.Design.ProjectFileBase<IProject>.Messages.Loaded>().Subscribe(_ => altTextGenerated = false);
        projectFileClosedSubscription = Zaldaren.ApplicationDispatcher.Messages.Observe<Zaldaren.Design.ProjectFileBase<IProject>.Messages.Closed>().Subscribe(_ => altTextGenerated = false);
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        if (disposing)
        {
            // Disposing the timer stops any further count callbacks.
            updateIssueCountTimer?.Dispose();
            cancellationTokenSource?.Dispose();
            projectFileDisposingSubscription?.Dispose();
            projectFileLoadedSubscription?.Dispose();
            projectFileClosedSubscription?.Dispose();
        }
    }

    /// <summary>
    /// Stores the count first, so Text shows the new value even when alt-text generation is skipped
    /// or fails.
    /// </summary>
    public async Task UpdateAccessibilityIssuesCountAsync(int count)
    {
        issueCount = count;

        // All five conditions must hold. When this is reached from the core calculation,
        // isUpdatingIssueCount is still true, so generation starts only when a caller invokes this
        // outside that calculation.
        if (!isUpdatingIssueCount && !altTextGenerating && !altTextGenerated && accessibilityIssueListViewModel.IsPanelOpen && Workspace.KickoffBulkAiAltTextFlowOnLaunch)
        {
            await StartAltTextGenerationAsync()
                .ConfigureAwait(false);
        }

        // The awaits above use ConfigureAwait(false) and may run off the UI thread, so Update
        // waits until execution is back on the main thread.
        await joinableTaskFactory.SwitchToMainThreadAsync();
        Update();
    }

    public void CalculateAndUpdateAccessibilityIssueCount()
    {
        if (Features.DisableAccessibilityCheckerStatusBarCount.IsAvailable())
            return;

        Zaldaren.Instances.EventSources.AccessibilityChecker.CalculateAndUpdateAccessibilityIssueCount();

        // Each call moves the due time back to 500 ms from now. Calls at 0, 200 and 400 ms
        // therefore give one calculation at about 900 ms.
        updateIssueCountTimer?.Change(500, Timeout.Infinite);
    }

    public void DisplayAccessibilityChecker(string sourceName)
    {
        // Does nothing unless the main form is an exMainForm.
        if (MainForm is exMainForm mainForm)
            mainForm.OpenBottomPanel(BottomPanelCommand, sourceName);
    }


    protected override void OnExecute(params object?[] values)
    {
        // PanelOpeningSourceName is virtual, so a subclass can report a different opening source
        // than "StatusBar".
        if (MainForm is exMainForm mainForm)
            mainForm.ToggleFocusBottomPanel(BottomPanelCommand, PanelOpeningSourceName);
    }

    async Task StartAltTextGenerationAsync()
    {
        // Returns without setting altTextGenerated, so later count updates check the subscription
        // again.
        if (!Features.AiAssistantSubscription.IsAvailable())
            return;

        // When the subscription status calls for engagement, the attempt is marked done and
        // nothing runs for this project.
        if (EngagementWindow.StatusTriggersEngagement(SubscriptionFeatures.AiAssistant.Status))
        {
            altTextGenerated = true;
            return;
        }

        try
        {
            altTextGenerating = true;
            var items = IssueCode.A11yIssueMissingCustomAltText.GetBulkOperationItems(accessibilityIssueListViewModel);
            // With no missing-alt-text items the attempt still counts as done.
            if (items.Count == 0)
            {
                altTextGenerated = true;
                return;
            }

            var bulkOperationName = Zaldaren.Design.Properties.Resources.A11yIssueMissingCustomAltTextShortName;
            await bulkOperationManager
                .StartAsync(bulkOperationName, nameof(AccessibilityCheckerCommand), items, true)
                .ConfigureAwait(false);

            // Reached only if StartAsync completes. If it throws, the flag stays false and a later
            // update may try again.
            altTextGenerated = true;
        }
        finally
        {
            // Cleared even on an exception, so a failed attempt does not block later ones.
            altTextGenerating = false;
        }
    }

    protected override void OnUpdate()
    {
        // Shown only while a project is open.
        Visible = Project is not null;
    }

    void CalculateAndUpdateAccessibilityIssueCountCore()
    {
        // The activity records whether a calculation was already running when the timer fired.
        using var activity = Zaldaren.Instances.EventSources.AccessibilityChecker.Activities.UpdateIssueCountCore(isUpdatingIssueCount);
        // While a run is active, the timer is re-armed for another 500 ms. The check repeats until
        // the earlier run clears the flag.
        if (isUpdatingIssueCount)
        {
            updateIssueCountTimer?.Change(500, Timeout.Infinite);
            return;
        }

        cancellationTokenSource ??= new CancellationTokenSource();
        var cancellationToken = cancellationTokenSource.Token;
        // The project is captured here and only tested for null, which picks between counting
        // issues and reporting zero.
        var project = ProjectProvider.Current;

        // Both branches run the same calculation. This one defers the activity's stop until the
        // task's finally block, so the traced span covers the asynchronous work.
        if (!Features.AccessibilityCheckerLayoutIssues.IsAvailable())
        {
            var deferral = activity.DeferStop();
            calculateAndUpdateTask = joinableTaskFactory.RunAsync(async () =>
            {
                using var _ = Serilog.Log.Logger.StartActivity(nameof(CalculateAndUpdateAccessibilityIssueCountCore));

                try
                {
                    isUpdatingIssueCount = true;
                    // Where is lazy, so the filter runs when Count is called below. A null project
                    // yields a count of 0.
                    var issues = project is not null ? getPotentialIssues.GetPotentialIssues(cancellationToken).Where(issue => !issue.Passed && !issue.Suppress) : null;
                    // The token is read again from the current source, so a cancel raised during
                    // the issue scan stops the count from being published.
                    cancellationToken = cancellationTokenSource.Token;
                    cancellationToken.ThrowIfCancellationRequested();
                    await UpdateAccessibilityIssuesCountAsync(issues?.Count() ?? 0).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                }
                catch (Exception ex)
                {
                    // Once cancellation has been requested, other exceptions are dropped and not
                    // reported.
                    if (cancellationTokenSource?.Token.IsCancellationRequested is true)
                        return;

                    await Zaldaren.Instances.ErrorReporter.SendSilentlyAsync(ex)
                        .ConfigureAwait(false);
                }
                finally
                {
                    // Clearing the source makes the next run create a new one. Resetting
                    // isUpdatingIssueCount lets a rescheduled timer callback go ahead.
                    cancellationTokenSource?.Dispose();
                    cancellationTokenSource = null;
                    isUpdatingIssueCount = false;

                    // Ends the activity that was deferred before the task started.
                    deferral.Stop();
                }
            });
        }
        else
        {
            // Same calculation without the deferral, so the activity ends when the core method
            // returns, before this task finishes.
            calculateAndUpdateTask = joinableTaskFactory.RunAsync(async () =>
            {
                using var _ = Serilog.Log.Logger.StartActivity(nameof(CalculateAndUpdateAccessibilityIssueCountCore));

                try
                {
                    isUpdatingIssueCount = true;
                    var issues = project is not null ? getPotentialIssues.GetPotentialIssues(cancellationToken).Where(issue => !issue.Passed && !issue.Suppress) : null;
                    cancellationToken = cancellationTokenSource.Token;
                    cancellationToken.ThrowIfCancellationRequested();
                    await UpdateAccessibilityIssuesCountAsync(issues?.Count() ?? 0).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                }
                catch (Exception ex)
                {
                    if (cancellationTokenSource?.Token.IsCancellationRequested is true)
                        return;

                    await Zaldaren.Instances.ErrorReporter.SendSilentlyAsync(ex)
                        .ConfigureAwait(false);
                }
                finally
                {
                    cancellationTokenSource?.Dispose();
                    cancellationTokenSource = null;
                    isUpdatingIssueCount = false;
                }
            });
        }
    }
}
