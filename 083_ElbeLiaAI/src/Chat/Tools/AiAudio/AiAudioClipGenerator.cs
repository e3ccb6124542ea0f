using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using ElbeLia.Ai.Audio.ViewModel;
using Zaldaren.Design;
using Zaldaren.Design.Ai.Audio;
using Zaldaren.Design.TextToSpeech;
using Zaldaren.Design.WordTimings;
using Zaldaren.IO;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.AI.Chat.Tools.AiAudio;

/// <summary>
/// Generates one clip for the chat's audio tools through AI Connect, as the audio dialog does:
/// the audio in a temporary file, its word timings and, when asked for, its captions.
/// </summary>
internal static class AiAudioClipGenerator
{
    /// <summary>
    /// A short id the model can name the clip by, e.g. "a1b2c3".
    /// </summary>
    public static string NewIterationId() => Guid.NewGuid().ToString("N").Substring(0, 6);

    public static async Task<AudioIterationData> GenerateSpeechAsync(IAiConnect aiConnect, TtsModel model,
        AiAudioTtsGenerationData data, string label, CancellationToken cancellationToken)
    {
        var response = await aiConnect.PostTextToSpeechAsync(
            data.Text,
            data.VoiceId,
            data.ModelId,
            data.Stability,
            model.ResolveSpeed(data.Speed),
            model.ResolveSimilarityBoost(data.SimilarityBoost),
            model.ResolveStyle(data.Style),
            model.ResolveSpeakerBoost(data.SpeakerBoost),
            ResourceId,
            cancellationToken).ConfigureAwait(false);

        if (response?.AudioBase64 is null)
        {
            return null;
        }

        var file = PathHelper.GetTempFileName(".mp3");
        File.WriteAllBytes(file, Convert.FromBase64String(response.AudioBase64));
        var captions = data.GenerateClosedCaptions ? AiAudioCaptionsGenerator.Generate(response.Alignment) : null;
        return new AudioIterationData(NewIterationId(), Args.AiAudioGenerationType.Tts, file, captions,
            WordTimingExtractor.Extract(response.Alignment), data, label);
    }

    public static async Task<AudioIterationData> GenerateSoundEffectAsync(IAiConnect aiConnect,
        AiAudioSfxGenerationData data, string label, CancellationToken cancellationToken)
    {
        // Without a duration the service picks one from the prompt.
        var file = await aiConnect.PostSoundEffectAsync(data.Prompt, data.AutoDuration ? null : data.Duration,
            data.PromptInfluence, ResourceId, cancellationToken).ConfigureAwait(false);
        if (string.IsNullOrEmpty(file) || !File.Exists(file))
        {
            return null;
        }

        var captions = data.GenerateClosedCaptions
            ? AiAudioCaptionsGenerator.Generate($"[{data.Prompt}]", TimeSpan.FromSeconds(CaptionsGenerator.Mp3DurationSeconds(File.ReadAllBytes(file))))
            : null;
        return new AudioIterationData(NewIterationId(), Args.AiAudioGenerationType.Sfx, file, captions, [], data, label);
    }

    private static string ResourceId => ProjectFile.Current?.Guid.ToString();
}
