using System.Collections.Generic;
namespace ElbeLia.AI.Chat.Dev.TriageTesting {
    /// <summary>One recorded turn within a single (possibly multi-turn) triage sample.</summary>
    internal sealed class TriageProbeStep
    {
        /// <summary>
        /// Position of this turn within the sample's Steps.
        /// </summary>
        public int Index { get; init; }
        public string AgentName { get; init; } = null!;
        /// <summary>
        /// Pairs with RetriageArguments, which stays null when this is false.
        /// </summary>
        public bool CalledRetriage { get; init; }
        // Raw JSON arguments retriage was called with; null if retriage was not called this turn.
        public string? RetriageArguments { get; init; }
        /// <summary>
        /// Defaults to an empty list rather than null, so a turn with no tool calls can be
        /// enumerated directly.
        /// </summary>
        public IReadOnlyList<string> ToolNames { get; init; } = System.Array.Empty<string>();
        public string ReplyText { get; init; } = null!;
        /// <summary>The triage model's <c>routingDecision</c>.</summary>
        public string? RoutingDecision { get; set; }
        /// <summary>Prompt tokens the triage model consumed this turn, if the provider reported usage.</summary>
        public int? PromptTokens { get; init; }
        /// <summary>Completion tokens it generated this turn (including thinking tokens), if reported.</summary>
        public int? CompletionTokens { get; init; }
        /// <summary>Wall-clock milliseconds this turn took from user message to final agent reply.</summary>
        public long ElapsedMilliseconds { get; init; }
    }
}
