/*
 * Summary-generation arguments, plus a required choice between a prebuilt slide layout and a blank
 * slide.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Tools.Args;

internal sealed class GenerateSummaryArgs : ContentGenerationArgsBase
{

    [Description("The type of summary to include.")]
    [JsonRequired]
    public SummaryContentType SummaryType { get; set; }
}

internal enum SummaryContentType
{
    PrebuiltLayout,
    BlankSlide
}
