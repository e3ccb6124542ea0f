/*
 * Builds and sends analytics events for AI audio generation. CreateBaseProperties puts together
 * the property set every event shares: the context, the audio type and the current project's id.
 * The two Track methods extend that set and hand it to the analytics tracker. Finish events also
 * carry the number of failed generations, and any caller-supplied properties are merged in after
 * the base ones.
 */
using Zaldaren.Analytics;
using Zaldaren.Design;
using Zaldaren.Model;
using Zaldaren.Utility;
using System.Collections.Generic;

namespace ElbeLia.AI.Audio.Analytics;

internal static class AiAudioGenerationAnalyticsHelper
{
    public static class AudioType
    {
        public const string TextToSpeech = "TextToSpeech";
        public const string Voices = "Voices";
        public const string SoundEffects = "SoundEffects";
        public const string VoiceLibrary = "VoiceLibrary";
    }

    public static IDictionary<string, object> CreateBaseProperties(string context, string audioType)
    {
        var project = ProjectFile.Current.Project;
        var props = AnalyticsHelper.EmptyProperties
            .SetItem("ai-audio-generation-context", context)
            .SetItem("ai-audio-generation-audio-type", audioType)
            .SetItem("project-id", project.Guid.ToString());

        var localizationProjectId = project.LocalizationProjectId;
        // The localization project id is added only when the project has one, so events for other
        // projects lack that key instead of carrying null.
        if (localizationProjectId != null)
        {
            props = props.SetItem("localization-project-id", localizationProjectId);
        }

        return props;
    }

    public static void TrackGenerationRequest(string context, string audioType, IDictionary<string, object>? additionalProperties = null)
    {
        // A null additionalProperties is replaced by the empty property set, so Merge always
        // receives a dictionary.
        var props = CreateBaseProperties(context, audioType)
            .Merge(additionalProperties ?? AnalyticsHelper.EmptyProperties);

        Zaldaren.Instances.Analytics.Track("ai-audio-generation-request", props);
    }

    public static void TrackGenerationFinish(string context, string audioType, int numFailed,
        IDictionary<string, object>? additionalProperties = null)
    {
        var props = CreateBaseProperties(context, audioType)
            .SetItem("ai-audio-generation-number-of-fails", numFailed)
            .Merge(additionalProperties ?? AnalyticsHelper.EmptyProperties);

        Zaldaren.Instances.Analytics.Track("ai-audio-generation-finish", props);
    }
}
