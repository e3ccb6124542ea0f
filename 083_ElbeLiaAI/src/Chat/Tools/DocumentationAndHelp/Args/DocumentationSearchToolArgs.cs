/*
 * Argument shape for a documentation search call, filled from JSON. Query must be present in the
 * payload, while ContextSummary may be absent or null.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Tools.DocumentationAndHelp.Args;

internal sealed class DocumentationSearchToolArgs {
    [JsonRequired]
    [Description("Focused documentation question (zaldaren.com / zaldarensupport.com only). Use the user's wording; one topic per call—no long transcripts.")]
    public string Query { get; set; }

    [Description("Optional: at most a few sentences of prior context—never paste the full thread.")]
    public string? ContextSummary { get; set; }
}
