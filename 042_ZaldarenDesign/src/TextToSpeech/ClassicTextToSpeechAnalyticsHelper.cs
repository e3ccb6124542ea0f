using System.Collections.Generic;
using Autofac;
using Zaldaren.Configuration;
using Zaldaren.Model;

namespace Zaldaren.Design.TextToSpeech;

/// <summary>
/// Analytics of the classic (non-AI) text-to-speech voices: one event a synthesis request, with
/// where it came from, the asset, the voice and the length of the text.
/// </summary>
public static class ClassicTextToSpeechAnalyticsHelper
{
    public const string SynthesisRequestedEventName = "Classic Text To Speech Synthesis Requested";

    public static void TrackSynthesisRequest(string context, bool isPreview, string assetId, string voiceName, string engine, string languageCode, int textLength)
    {
        ContainerFactoryBase.Container?.ResolveOptional<IStandardAnalytics>()?.Track(SynthesisRequestedEventName, new Dictionary<string, object>
        {
            ["context"] = context,
            ["is_preview"] = isPreview,
            ["asset_id"] = assetId,
            ["voice_name"] = voiceName,
            ["engine"] = engine,
            ["language_code"] = languageCode,
            ["text_length"] = textLength
        });
    }
}
