/*
 * Arguments for a standalone sound-effect request: Prompt is required at deserialization, an
 * omitted AutoDuration stays true through its initializer, and an omitted Duration stays null.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Tools.AiAudio.Args;

internal sealed class GenerateAudioSfxToolArgs
{
    [JsonRequired]
    [Description("A description of the sound effect to be generated.")]
    public string Prompt { get; set; }

    [Description("The desired duration of the generated sound effect, in seconds.")]
    [Range(0.5, 22)]
    public double? Duration { get; set; }

    [Description("If true, the duration will be determined automatically based on the prompt.")]
    public bool AutoDuration { get; set; } = true;
}
