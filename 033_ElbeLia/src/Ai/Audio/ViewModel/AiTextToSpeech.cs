/*
 * Wraps one text-to-speech request as a generable audio item. The constructor captures the voice,
 * the model and the generation settings. DoGenerateAsync sends those settings to the AI connection
 * and writes any returned base64 audio to a temporary .mp3 file. It then derives word timings and
 * a captions file from the response alignment. GenerationDataSummary turns the same settings into
 * readable text, showing each numeric setting as a percentage.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Design;
using Zaldaren.Design.Ai.Audio;
using Zaldaren.Design.WordTimings;
using Zaldaren.IO;
using ElbeLia.AI.Audio.ViewModel;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.Ai.Audio.ViewModel;

using Properties = ElbeLia.AI.Properties;

internal class AiTextToSpeech : GenerableAudio
{
    /// <summary>
    /// Set only by DoGenerateAsync, so CaptionsFile stays null until a generation has finished.
    /// </summary>
    private string         captionsFile;
    private readonly AiAudioTtsGenerationData ttsGenerationData;

    public override string AssetDisplayName => Display;

    public ElbeLia.AI.Audio.Voices.MyVoice Voice { get; }

    public TtsModel Model { get; }

    public override string CaptionsFile => captionsFile;

    public AiTextToSpeech(GenerableAiAudioService service,
                          int                     generateAttempt,
                          ElbeLia.AI.Audio.Voices.MyVoice voice,
                          TtsModel                model,
                          AiAudioTtsGenerationData ttsGenerationData,
                          IAiConnect              aiConnect) : base(aiConnect)
    {
        GenerateAttempt        = generateAttempt;
        Voice                  = voice;
        Model                  = model;
        this.ttsGenerationData = ttsGenerationData;

        // The same settings object serves as the base class's generation data and as the typed
        // field read below, and its text becomes the display name.
        GenerationData = ttsGenerationData;
        Display        = ttsGenerationData.Text;
    }

    /// <summary>
    /// The captions line is passed to AppendLine even when it is empty, so the layout always keeps
    /// a blank line at that spot. The final pair uses Append, so the summary has no trailing
    /// newline. "P0" formats a value such as 0.5 as a whole percentage, for example 50 %, with
    /// spacing that depends on the culture.
    /// </summary>
    public override string GenerationDataSummary =>
        new StringBuilder()
            .AppendLine(Voice.Name)
            .AppendLine(Model.Display)
            .AppendLine()
            .AppendLine(ttsGenerationData.Text)
            .AppendLine(GenerateClosedCaptions 
                ? Environment.NewLine + Properties.Resources.AiAudioCcGeneratedToolTip + Environment.NewLine 
                : string.Empty)
            .AppendLine(string.Format(Properties.Resources.AiAudioPropertyValuePairFormat,
                Properties.Resources.AiTtsStabilityLabel,
                ttsGenerationData.Stability.ToString("P0")))
            .AppendLine(string.Format(Properties.Resources.AiAudioPropertyValuePairFormat,
                Properties.Resources.AiTtsSpeedLabel,
                ttsGenerationData.Speed.ToString("P0")))
            .AppendLine(string.Format(Properties.Resources.AiAudioPropertyValuePairFormat,
                Properties.Resources.AiTtsSimilarityLabel,
                ttsGenerationData.SimilarityBoost.ToString("P0")))
            .AppendLine(string.Format(Properties.Resources.AiAudioPropertyValuePairFormat,
                Properties.Resources.AiTtsStyleLabel,
                ttsGenerationData.Style.ToString("P0")))
            .Append(string.Format(Properties.Resources.AiAudioPropertyValuePairFormat,
                Properties.Resources.AiTtsSpeakerBoostLabel,
                ttsGenerationData.SpeakerBoost 
                    ? Properties.Resources.AiTtsSpeakerBoostEnabled 
                    : Properties.Resources.AiTtsSpeakerBoostDisabled))
            .ToString();

    public override void FillSelectionProperties(Dictionary<string, object> properties)
        => Voice.FillAnalyticsProperties(properties);

    public override bool GenerateClosedCaptions => ttsGenerationData.GenerateClosedCaptions;

    public override bool DisplayClosedCaptionsIcon => GenerateClosedCaptions;

    protected override async Task DoGenerateAsync(CancellationToken cancellationToken)
    {
        // ConfigureAwait(true) resumes on the captured context, so the File, WordTimings and
        // captions assignments below run where the generation started.
        var response = await aiConnect.PostTextToSpeechAsync(
            ttsGenerationData.Text,
            ttsGenerationData.VoiceId,
            ttsGenerationData.ModelId,
            ttsGenerationData.Stability,
            ttsGenerationData.Speed,
            ttsGenerationData.SimilarityBoost,
            ttsGenerationData.Style,
            ttsGenerationData.SpeakerBoost,
            ProjectFile.Current.Guid.ToString(),
            cancellationToken).ConfigureAwait(true);

        // With no audio in the response, File keeps its previous value, but timings and captions
        // are still built from the alignment.
        if (response.AudioBase64 != null)
        {
            var bytes = Convert.FromBase64String(response.AudioBase64);
            var path  = PathHelper.GetTempFileName(".mp3");

            // Each generation writes a new temporary file, and nothing here deletes the earlier
            // one.
            System.IO.File.WriteAllBytes(path, bytes);

            File = path;
        }

        WordTimings  = WordTimingExtractor.Extract(response.Alignment);
        captionsFile = AiAudioCaptionsGenerator.Generate(response.Alignment);
    }
}
