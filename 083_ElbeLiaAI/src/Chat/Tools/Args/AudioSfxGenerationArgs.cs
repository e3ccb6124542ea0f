/*
 * Holds the arguments for generating a sound effect. Prompt must appear in the JSON or
 * System.Text.Json throws, while Duration may be left out.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Tools.Args;

internal sealed class AudioSfxGenerationArgs
{
    [JsonRequired]
    [Description("A description of the sound effect to be generated.")]
    public string Prompt { get; set; }

    /// <summary>
    /// Range only declares 0.5 to 22 seconds; System.Text.Json does not check it while binding.
    /// </summary>
    [Description("The desired duration of the generated sound effect, in seconds.")]
    [Range(0.5, 22)]
    public double? Duration { get; set; }

    [Description("If true, the duration will be determined automatically based on the prompt.")]
    public bool AutoDuration { get; set; } = true;
}
