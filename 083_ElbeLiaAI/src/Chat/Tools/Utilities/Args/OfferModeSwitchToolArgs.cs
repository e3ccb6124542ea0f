/*
 * Arguments for recording a mode-switch offer: only the offered mode, which the tool passes on as
 * its enum name.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;
using ElbeLia.AI.Chat.Modes;

namespace ElbeLia.AI.Chat.Tools.Utilities.Args;

internal sealed class OfferModeSwitchToolArgs
{
    [JsonRequired]
    [Description("Canonical chat mode from OtherModes.modeId (for example QuizAndSummary, Help, Content, Media, JavaScript) that was just offered. Not the localized display name.")]
    public KnownTriageMode ModeId { get; set; }
}
