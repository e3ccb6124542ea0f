/*
 * JSON argument shape for a ribbon highlight request. UiSteps must be present when deserializing,
 * while UserQuestion may be left out.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Tools.DocumentationAndHelp.Args;

internal sealed class HighlightRibbonToolArgs {
    [JsonRequired]
    [Description("Numbered UI steps from the prior assistant message that use ribbon or status-bar controls.")]
    public string UiSteps { get; set; }

    [Description("Optional: the user's original question for additional context.")]
    public string UserQuestion { get; set; }
}
