using Zaldaren.Analytics;
using Zaldaren.Design;
using Zaldaren.Utility;
using System.Collections.Generic;

namespace ElbeLia.Ai.Audio;

/// <summary>Builds analytics payloads for Storyline AI audio generation flows.</summary>
internal static class AiAudioGenerationAnalyticsHelper
{
    /// <summary>Creates the shared analytics properties for an AI audio flow.</summary>
    public static IDictionary<string, object?> CreateBaseProperties(string context, string audioType)
    {
        // Reads the project from the current project file on every call, so the properties always
        // describe whichever project is open when the event is tracked.
        IProject project = ProjectFile.Current.Project;
        // SetItem returns the dictionary to use next, so each call is chained or its result
        // reassigned rather than assumed to change the dictionary in place.
        IDictionary<string, object?> properties = ((IDictionary<string, object?>)AnalyticsHelper.EmptyProperties)
            .SetItem("ai-audio-generation-context", context)
            .SetItem("ai-audio-generation-audio-type", audioType)
            .SetItem("project-id", project.Guid.ToString());

        string? localizationProjectId = project.LocalizationProjectId;
        // The localization key is added only when the project has one, so events from unlocalized
        // projects carry no such key at all.
        if (localizationProjectId is not null)
        {
            properties = properties.SetItem("localization-project-id", localizationProjectId);
        }

        return properties;
    }

    /// <summary>Tracks the initiation of an AI audio generation request.</summary>
    public static void TrackGenerationRequest(
        string context,
        string audioType,
        IDictionary<string, object?>? additionalProperties = null)
    {
        // Additional properties are merged after the base ones, and an absent set falls back to
        // the empty properties so the merge always has a dictionary.
        IDictionary<string, object?> properties = CreateBaseProperties(context, audioType)
            .Merge(additionalProperties ?? AnalyticsHelper.EmptyProperties);

        Zaldaren.Instances.Analytics.Track("ai-audio-generation-request", properties);
    }

    /// <summary>Tracks the completion of an AI audio generation request.</summary>
    public static void TrackGenerationFinish(
        string context,
        string audioType,
        int numFailed,
        IDictionary<string, object?>? additionalProperties = null)
    {
        // The fail count is set before the merge of additional properties, which lets those
        // properties supply their own value for the same key.
        IDictionary<string, object?> properties = CreateBaseProperties(context, audioType)
            .SetItem("ai-audio-generation-number-of-fails", numFailed)
            .Merge(additionalProperties ?? AnalyticsHelper.EmptyProperties);

        Zaldaren.Instances.Analytics.Track("ai-audio-generation-finish", properties);
    }

    /// <summary>Stable analytics audio type labels.</summary>
    public static class AudioType
    {
        /// <summary>Text-to-speech audio generation.</summary>
        public const string TextToSpeech = "TextToSpeech";

        /// <summary>Voice generation.</summary>
        public const string Voices = "Voices";

        /// <summary>Sound effect generation.</summary>
        public const string SoundEffects = "SoundEffects";

        /// <summary>Voice library generation.</summary>
        public const string VoiceLibrary = "VoiceLibrary";
    }
}
