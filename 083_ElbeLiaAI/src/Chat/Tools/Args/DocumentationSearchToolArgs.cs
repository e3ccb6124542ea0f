/*
 * Argument shape for a documentation search tool call. Query must appear in the JSON, while
 * ContextSummary may be left out and then stays null.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Tools.Args
{
    internal sealed class DocumentationSearchToolArgs
    {
        [JsonRequired]
        [Description(
            "Focused documentation question (vendor.example / vendorsupport.example only). Use the user's wording; " +
            "one topic per call—no long transcripts.")]
        public string Query { get; set; }

        /// <summary>
        /// Optional; when blank or missing, DocumentationSearchTool leaves out its Context block.
        /// </summary>
        [Description(
            "Optional: at most a few sentences of prior context—never paste the full thread.")]
        public string ContextSummary { get; set; }
    }
}
