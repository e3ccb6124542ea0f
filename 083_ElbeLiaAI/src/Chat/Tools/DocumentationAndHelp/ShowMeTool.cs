/*
 * Resolves a requested name into candidate ribbon items and highlights the first one that can be
 * shown. Execute blocks while the candidates are tried in order on the main thread. For an item on
 * an unselected tab, the highlight first moves to the tab header. When that animation ends, a
 * continuation selects the tab, retries the command over up to three idle cycles, and completes a
 * task that the loop awaits. The session's generation number drops continuations overtaken by a
 * newer highlight or a dismissal, and each success is reported to analytics.
 */
using ToolResult = ElbeLia.AI.Chat.Tools.ToolResults.ToolResult;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.Tools.DocumentationAndHelp.Args;
using ElbeLia.AI.Chat.Tools.ToolResults;
using Zaldaren.Undo;
using Zaldaren.Ribbon.Items;
using Zaldaren.Windows.Forms.Forms;
using Microsoft.VisualStudio.Threading;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ElbeLia.AI.Chat.Tools.DocumentationAndHelp;

[Description("Highlights some UI in the ribbon to show the user where something is.")]
internal class ShowMeTool : SyncToolBase<ShowMeToolArgs> {
    private readonly JoinableTaskFactory joinableTaskFactory;
    private readonly ShowMeHighlightSession highlightSession;
    private readonly IChatAnalyticsReporter analyticsReporter;

    public override ResponseType ResponseType => ResponseType.Launch;

    public ShowMeTool(
        JoinableTaskFactory joinableTaskFactory,
        ShowMeHighlightSession highlightSession,
        IChatAnalyticsReporter analyticsReporter) {
        this.joinableTaskFactory = joinableTaskFactory;
        this.highlightSession = highlightSession;
        this.analyticsReporter = analyticsReporter;
    }

    protected override IToolResult Execute(string toolCallId, ShowMeToolArgs args, IUndoGroup undoGroup) {
        // Run blocks the calling thread until the async work finishes. SwitchToMainThreadAsync
        // moves that work onto the UI thread that owns the ribbon controls.
        return joinableTaskFactory.Run(async () => {
            await joinableTaskFactory.SwitchToMainThreadAsync();
            return await ExecuteOnMainThreadAsync(args);
        });
    }

    private async Task<IToolResult> ExecuteOnMainThreadAsync(ShowMeToolArgs args) {
        var attemptOrder = GetHighlightablesTool.ResolveForShowMe(args.Name);
        // An empty candidate list fails at once, with the same message used when every candidate
        // fails.
        if (attemptOrder.Count == 0) {
            return ToolResult.Failure("Highlight could not be found.");
        }

        var highlightScope = ResolveHighlightScope(args, attemptOrder);

        foreach (var highlightable in attemptOrder) {
            if (await TryHighlightHighlightableAsync(highlightable, highlightScope)) {
                TrackHighlightPresented(highlightable, highlightScope);
                return ToolResult.Success(new ShowMeToolResponse {
                    Highlighted = true,
                    LocationPath = GetReportedLocationPath(args, highlightable, highlightScope),
                    Scope = highlightScope,
                }, "Highlight set successfully.");
            }
        }

        return ToolResult.Failure("Highlight could not be found.");
    }

    private void TrackHighlightPresented(Highlightable highlightable, HighlightScope highlightScope) {
        analyticsReporter.TrackShowMeHighlightPresented(
            HighlightableResolver.BuildHighlightAnalyticsDescription(highlightable, highlightScope));
    }

    private static string GetReportedLocationPath(ShowMeToolArgs args, Highlightable highlightable, HighlightScope highlightScope) {
        // For chunk scope, the reported path comes from the resolver using the requested name, not
        // from the candidate's own LocationPath.
        if (highlightScope == HighlightScope.Chunk) {
            return HighlightableResolver.GetReportedChunkHighlightPath(args.Name, highlightable);
        }

        return highlightable.LocationPath;
    }

    private static HighlightScope ResolveHighlightScope(
        ShowMeToolArgs args,
        IReadOnlyList<Highlightable> attemptOrder) {
        // Chunk takes precedence over sub-group. If ExpandToChunk is true or the resolver calls
        // for chunk scope, the result is Chunk even when ExpandToSubGroup is also true.
        if (args.ExpandToChunk == true || HighlightableResolver.ShouldUseChunkHighlightScope(args.Name, attemptOrder)) {
            return HighlightScope.Chunk;
        }

        if (args.ExpandToSubGroup == true) {
            return HighlightScope.SubGroup;
        }

        return HighlightScope.Control;
    }

    private async Task<bool> TryHighlightHighlightableAsync(Highlightable highlightable, HighlightScope highlightScope) {
        if (highlightable.Tab != null) {
            if (!HighlightableResolver.MatchesSelectedTab(
                    highlightable.Tab,
                    MainFormBase.Current?.Ribbon?.SelectedTab)) {
                var tabWidget = highlightable.Tab.GetTabWidget();
                // A missing or hidden tab header fails this candidate, so the loop moves on to the
                // next one.
                if (tabWidget is not { Visible: true }) {
                    return false;
                }

                // RunContinuationsAsynchronously stops the awaiting loop from resuming inline
                // inside TrySetResult, which is called from the highlight callback or the cancel
                // handler.
                var completion = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
                // Taking the generation also cancels any earlier pending follow-up, whose cancel
                // handler completes its own task with false.
                var tabSwitchGeneration = highlightSession.PrepareTabSwitchHighlight();
                if (!ShowMeHighlightPlacement.TryMoveHighlight(
                        highlightSession,
                        tabWidget.HostControl,
                        tabWidget.Bounds,
                        1,
                        nextAction: () => ScheduleCommandHighlightAfterTabSwitch(highlightable, highlightScope, completion, tabSwitchGeneration),
                        onNextActionCancelled: () => completion.TrySetResult(false))) {
                    return false;
                }

                return await completion.Task;
            }
        }

        return TryHighlightCommand(highlightable, highlightScope);
    }

    private void ScheduleCommandHighlightAfterTabSwitch(
        Highlightable highlightable,
        HighlightScope highlightScope,
        TaskCompletionSource<bool> completion,
        int tabSwitchGeneration) {
        // This runs from the highlight completion callback and is started without awaiting. Its
        // outcome reaches the waiting loop only through completion.
        joinableTaskFactory.RunAsync(async () => {
            await joinableTaskFactory.SwitchToMainThreadAsync();

            // A dismissal or a newer tab-switch preparation since the header highlight makes this
            // continuation stale. It then gives up without changing the selected tab.
            if (!highlightSession.IsTabSwitchHighlightCurrent(tabSwitchGeneration)) {
                completion.TrySetResult(false);
                return;
            }

            highlightable.Tab!.Ribbon!.SelectedTab = highlightable.Tab;

            var commandHighlighted = await TryHighlightCommandAfterTabSwitchAsync(
                highlightable.LocationPath,
                highlightScope);
            completion.TrySetResult(commandHighlighted);
        }).Task.Forget();
    }

    private async Task<bool> TryHighlightCommandAfterTabSwitchAsync(string locationPath, HighlightScope highlightScope) {
        // Each of up to three attempts waits for the next Application.Idle and then looks the item
        // up again by path. For example, if the item becomes visible on the second idle, the third
        // wait never happens.
        for (var attempt = 0; attempt < 3; attempt++) {
            await WaitForNextApplicationIdleAsync();
            var retry = GetHighlightablesTool.TryGetLiveHighlightable(locationPath);
            if (retry is not null && TryHighlightCommand(retry, highlightScope)) {
                return true;
            }
        }

        return false;
    }

    private static Task WaitForNextApplicationIdleAsync() {
        // The handler unsubscribes itself the first time it fires, so each call waits for exactly
        // one idle event and leaves no handler behind.
        var completion = new TaskCompletionSource<bool>();
        EventHandler? onIdle = null;
        onIdle = (_, _) => {
            Application.Idle -= onIdle;
            completion.TrySetResult(true);
        };
        Application.Idle += onIdle;
        return completion.Task;
    }

    private bool TryHighlightCommand(Highlightable highlightable, HighlightScope highlightScope) {
        var highlightableForPlacement = GetHighlightablesTool.TryGetLiveHighlightable(highlightable.LocationPath)
            ?? highlightable;
        if (!HighlightableResolver.IsCurrentlyVisible(highlightableForPlacement)) {
            return false;
        }

        if (!ShowMeHighlightBounds.TryGet(highlightableForPlacement, highlightScope, out var highlightBounds)) {
            return false;
        }

        // Returns false when visibility, bounds or placement fails. The caller then tries the next
        // candidate or the next idle retry.
        return ShowMeHighlightPlacement.TryMoveHighlight(
            highlightSession,
            highlightBounds.HostControl,
            highlightBounds.Bounds,
            0.5);
    }
}

internal sealed class ShowMeToolResponse {
    public bool Highlighted { get; init; }

    public string? LocationPath { get; init; }

    public HighlightScope Scope { get; init; }
}
