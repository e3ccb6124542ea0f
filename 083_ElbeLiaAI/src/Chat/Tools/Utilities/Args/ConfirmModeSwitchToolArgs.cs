/*
 * Arguments for confirming a mode switch: the target mode as an enum value and the user prompt to
 * replay. JsonRequired makes both properties mandatory in the JSON, but the prompt's value can
 * still be null.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;
using ElbeLia.AI.Chat.Modes;

namespace ElbeLia.AI.Chat.Tools.Utilities.Args;

internal sealed class ConfirmModeSwitchToolArgs
{
    [JsonRequired]
    [Description("Canonical chat mode from OtherModes.modeId (for example QuizAndSummary, Help, Content, Media, JavaScript). Not the localized display name.")]
    public KnownTriageMode ModeId { get; set; }

    [JsonRequired]
    [Description("Exact text of the earlier user message to retry after switching modes. Copy it from chat history; do not paraphrase.")]
    public string? OriginalUserPrompt { get; set; }
}
