using Zaldaren.ThreeSixty.Model.AI;
using Serilog;
using System.Diagnostics;
using System.Threading;
using System;

namespace ElbeLia.AI.Chat;

/// <summary>
/// Captures provider-reported token usage for the duration of an operation.
/// </summary>
/// <remarks>
/// <para>
/// Streaming and non-streaming provider methods return immediately or enumerate responses, so a
/// chat-completion-level Serilog context cannot outlive the method call. This recorder keeps the
/// accumulator in an ambient <see cref="AsyncLocal{T}"/>. Providers emit each provider-reported
/// usage value to the innermost active scope and to every ancestor scope. Nested scopes chain to
/// their parent, and each completing scope emits its own aggregate total plus scope metadata. In
/// triage, the outer triage total is therefore the aggregate for the whole operation, while an
/// inner handoff total is just that downstream work. Nested recorders do not emit a second record
/// for tokens already counted by the parent, and agents without an active scope emit no record.
/// </para>
/// <para>
/// This intentionally records exact provider-reported usage and does not try to compute requests-per-minute
/// (RPM). RPM varies by provider/model/account and should be derived from the emitted request counts
/// over time with the deployment's own limit/reset information.
/// </para>
/// <para>
/// Records are emitted on scope completion/exit, not individual provider responses. A cancelled or
/// failed operation does not necessarily emit its aggregate; include the scope id/parent id metadata
/// when analysing logs.
/// </para>
/// </remarks>
internal sealed class TokenUsageRecorder
{
    private readonly ILogger logger;
    private readonly AsyncLocal<UsageState> current = new();

    public TokenUsageRecorder(ILogger logger)
    {
        this.logger = logger.ForContext<TokenUsageRecorder>();
    }

    /// <summary>
    /// Begins tracking usage for the current async flow (operation scope).
    /// </summary>
    public IDisposable Begin(string operationName)
    {
        // The parent is captured before the new state becomes current, so nested scopes form a
        // chain back to the outermost one.
        var state = new UsageState(operationName, current.Value);
        current.Value = state;

        return new UsageScope(this, state);
    }

    /// <summary>
    /// Records usage reported by a provider response. Ignored outside of <see cref="Begin"/> scope.
    /// </summary>
    public void Record(ChatTokenUsage? usage)
    {
        // A response without usage data leaves every counter unchanged, including the request
        // count.
        if (usage is null)
        {
            return;
        }

        var cachedPromptTokens = usage.PromptTokenDetails?.CachedTokens ?? 0;

        // Emit the already-aggregated provider usage to every scope in the current async flow.
        // A child scope (for example a triage handoff) will emit a small record on its own exit;
        // the outer scope emits the aggregate total using its own scope id in the log context.
        for (var state = current.Value; state is not null; state = state.Parent)
        {
            Interlocked.Add(ref state.PromptTokens, usage.PromptTokens);
            Interlocked.Add(ref state.CachedPromptTokens, cachedPromptTokens);
            Interlocked.Add(ref state.CompletionTokens, usage.CompletionTokens);
            Interlocked.Add(ref state.TotalTokens, usage.TotalTokens);
            Interlocked.Increment(ref state.RequestCount);

            // A request counts as a cache hit only when the provider reported at least one cached
            // prompt token.
            if (cachedPromptTokens > 0)
            {
                Interlocked.Increment(ref state.CacheHitRequestCount);
            }
        }
    }

    private void Complete(UsageState state)
    {
        logger.Information(
            "AI token usage tracking completed for {OperationName}; ScopeId={ScopeId}; ParentScopeId={ParentScopeId}; ElapsedMs={ElapsedMs}; PromptTokens={PromptTokens}; CachedPromptTokens={CachedPromptTokens}; UncachedPromptTokens={UncachedPromptTokens}; CompletionTokens={CompletionTokens}; TotalTokens={TotalTokens}; RequestCount={RequestCount}; CacheHitRequestCount={CacheHitRequestCount}",
            state.OperationName,
            state.ScopeId,
            state.Parent?.ScopeId,
            state.Timer.ElapsedMilliseconds,
            state.PromptTokens,
            state.CachedPromptTokens,
            state.PromptTokens - state.CachedPromptTokens,
            state.CompletionTokens,
            state.TotalTokens,
            state.RequestCount,
            state.CacheHitRequestCount);

        // Restores the parent as current on exit; disposing scopes out of nesting order would
        // leave a different scope current than the one that began last.
        current.Value = state.Parent;
    }

    private sealed class UsageScope : IDisposable
    {
        private TokenUsageRecorder? recorder;
        private readonly UsageState state;

        public UsageScope(TokenUsageRecorder recorder, UsageState state)
        {
            this.recorder = recorder;
            this.state = state;
        }

        public void Dispose()
        {
            // The exchange makes a repeated Dispose a no-op, so each scope logs its totals at most
            // once.
            var recorder = Interlocked.Exchange(ref this.recorder, null);
            recorder?.Complete(state);
        }
    }

    /// <summary>
    /// Counters are plain fields so Interlocked can update them from concurrent provider callbacks.
    /// </summary>
    private sealed class UsageState
    {
        public long PromptTokens;
        public long CachedPromptTokens;
        public long CompletionTokens;
        public long TotalTokens;
        public long RequestCount;
        public long CacheHitRequestCount;
        public readonly Guid ScopeId = Guid.NewGuid();
        public readonly string OperationName;
        public readonly UsageState? Parent;
        public readonly Stopwatch Timer = Stopwatch.StartNew();

        public UsageState(string operationName, UsageState? parent)
        {
            OperationName = operationName;
            Parent = parent;
        }
    }
}
