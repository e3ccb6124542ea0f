using System.Collections.Generic;
using System.Linq;

namespace ElbeLia.AI.Chat.Dev.TriageTesting {
    /// <summary>What one routing probe (<c>ChatManager.RunTriageTestAsync</c>) came to: its steps, the agent it
    /// ended at and, when it failed, why.</summary>
    internal sealed class TriageTestOutcome
    {
        public bool Success { get; init; }
        public IReadOnlyList<TriageProbeStep> Steps { get; init; } = System.Array.Empty<TriageProbeStep>();
        public string? FinalAgentName { get; init; }
        public long TotalElapsedMilliseconds { get; init; }
        public IReadOnlyList<string> ToolCallLog { get; init; } = System.Array.Empty<string>();
        public string? FinalAssistantText { get; init; }
        public bool TurnHasVisibleToolResult { get; init; }
        public string? FailureMessage { get; init; }

        /// <summary>Why the probe failed; null when it succeeded.</summary>
        public string? ProbeError => Success ? null : FailureMessage;

        /// <summary>The agent the turn was routed to, the one that answered last.</summary>
        public string? RoutedAgentName => FinalAgentName;

        /// <summary>The tools every agent of the probe asked for.</summary>
        public IReadOnlyList<string> RequestedAgentToolNames => Steps.SelectMany(s => s.ToolNames).Distinct().ToList();

        /// <summary>The tools the routed agent asked for.</summary>
        public IReadOnlyList<string> RoutedAgentToolNames =>
            Steps.Where(s => s.AgentName == RoutedAgentName).SelectMany(s => s.ToolNames).Distinct().ToList();
    }
}
