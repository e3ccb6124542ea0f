using System.Collections.Generic;
namespace ElbeLia.AI.Chat.Dev.TriageTesting {
    /// <summary>The full outcome of running one sample of a spec.</summary>
    internal sealed class TriageSampleRecord
    {
        public int SampleNumber { get; init; }
        public bool Passed { get; init; }
        /// <summary>
        /// Nullable so a record can carry no failure category.
        /// </summary>
        public TriageFailureCategory? FailureCategory { get; init; }
        public string Detail { get; init; } = null!;
        /// <summary>
        /// Defaults to an empty list rather than null, so readers can enumerate it without a null
        /// check.
        /// </summary>
        public IReadOnlyList<TriageProbeStep> Steps { get; init; } = System.Array.Empty<TriageProbeStep>();
        /// <summary>
        /// Nullable, so a sample may have no recorded agent path.
        /// </summary>
        public string? AgentPath { get; init; }
        public string? FinalReply { get; init; }
        /// <summary>Total wall-clock milliseconds across all turns of this sample.</summary>
        public long ElapsedMilliseconds { get; init; }
        /// <summary>Total prompt tokens the triage model consumed across every turn of this sample.</summary>
        public int PromptTokens { get; init; }
        /// <summary>Total completion tokens it generated across every turn of this sample.</summary>
        public int CompletionTokens { get; init; }
    }
}
