using System.Collections.Generic;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.AI.Audio.AudioV2.Voices;

/// <summary>
/// The labels a community voice is added to the account with, under the keys the account voice's
/// labels use; blank values are left out.
/// </summary>
internal static class SharedVoiceLabels
{
    public static IReadOnlyDictionary<string, string> Build(AiConnectLibraryVoice libraryVoice)
    {
        var labels = new Dictionary<string, string>();
        Add(labels, "accent", libraryVoice.Accent);
        Add(labels, "age", libraryVoice.Age);
        Add(labels, "gender", libraryVoice.Gender);
        Add(labels, "language", libraryVoice.Language);
        Add(labels, "use_case", libraryVoice.UseCase);
        Add(labels, "descriptive", libraryVoice.Descriptive);
        return labels;
    }

    private static void Add(Dictionary<string, string> labels, string key, string value)
    {
        if (!string.IsNullOrWhiteSpace(value))
        {
            labels[key] = value;
        }
    }
}
