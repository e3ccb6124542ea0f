/*
 * Summary-generation arguments: the inherited directions and slide ids, plus a SummaryType that
 * the JSON input must include.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Tools.ContentGenerators.Args;

internal sealed class GenerateSummaryToolArgs : ContentGenerationArgsBase
{
    /// <summary>The type of summary to include.</summary>
    [JsonRequired, Description("The type of summary to include.")]
    public SummaryContentType SummaryType { get; set; }
}
