/*
 * Holds one text-to-speech generation: the voice, the model and the settings used. On generation
 * it posts the text and settings to AI Connect, writes the returned base64 audio to a temporary
 * .mp3 file, and derives word timings and a captions file from the response alignment.
 * GenerationDataSummary formats the settings for display and lists only the options the model
 * reports as supported. The analytics hooks report the voice's properties, id and name.
 */
using Convert = System.Convert;
using Environment = System.Environment;
using ElbeLia.Ai.Audio.ViewModel;
using WixToolset.BootstrapperApplicationApi;
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Design;
using Zaldaren.Design.Ai.Audio;
using Zaldaren.Design.WordTimings;
using Zaldaren.IO;
using ElbeLia.AI.Audio.AudioV2.Voices;
using ElbeLia.AI.Audio.Models;
using ElbeLia.AI.Audio.ViewModel;
using ElbeLia.AI.Properties;
using Zaldaren.ThreeSixty.Model;
using System.Collections.Generic;

namespace ElbeLia.AI.Audio.AudioV2.ViewModel
{
    internal class AiTextToSpeech : GenerableAudio
    {
        /// <summary>
        /// P0 shows a fraction as a whole percentage, so 0.75 becomes 75%; the spacing depends on
        /// the culture.
        /// </summary>
        private const string PercentFormat = "P0";

        /// <summary>
        /// Set only by DoGenerateAsync and null until a generation has completed.
        /// </summary>
        private string? captionsFile;

        private readonly AiAudioTtsGenerationData ttsGenerationData;

        public AccountVoice Voice { get; }
        public TtsModel Model { get; }

        public override string AssetDisplayName => Display;

        public override string? CaptionsFile => captionsFile;

        public override string GenerationDataSummary
        {
            get
            {
                // Stability is always listed; each other setting is added on its own line only
                // when the model supports it. When captions are off, the captions line is empty,
                // which still leaves a blank line.
                var builder = new StringBuilder()
                              .AppendLine(Voice.Name)
                              .AppendLine(Model.Display)
                              .AppendLine()
                              .AppendLine(ttsGenerationData.Text)
                              .AppendLine(GenerateClosedCaptions ? $"{Environment.NewLine}{Resources.AiAudioCcGeneratedToolTip}{Environment.NewLine}" : string.Empty)
                              .Append(FormatSetting(Resources.AiTtsStabilityLabel, ttsGenerationData.Stability.ToString(PercentFormat)));

                if (Model.IsSpeedSupported)
                {
                    builder.AppendLine().Append(FormatSetting(Resources.AiTtsSpeedLabel, ttsGenerationData.Speed.ToString(PercentFormat)));
                }

                if (Model.IsSimilarityBoostSupported)
                {
                    builder.AppendLine().Append(FormatSetting(Resources.AiTtsSimilarityLabel, ttsGenerationData.SimilarityBoost.ToString(PercentFormat)));
                }

                if (Model.IsStyleSupported)
                {
                    builder.AppendLine().Append(FormatSetting(Resources.AiTtsStyleLabel, ttsGenerationData.Style.ToString(PercentFormat)));
                }

                if (Model.IsSpeakerBoostSupported)
                {
                    builder.AppendLine().Append(FormatSetting(
                        Resources.AiTtsSpeakerBoostLabel,
                        ttsGenerationData.SpeakerBoost ? Resources.AiTtsSpeakerBoostEnabled : Resources.AiTtsSpeakerBoostDisabled));
                }

                return builder.ToString();
            }
        }

        public override bool GenerateClosedCaptions => ttsGenerationData.GenerateClosedCaptions;
        public override bool DisplayClosedCaptionsIcon => GenerateClosedCaptions;

        public AiTextToSpeech(
            IGenerableAiAudioService service,
            int generateAttempt,
            AccountVoice voice,
            TtsModel model,
            AiAudioTtsGenerationData ttsGenerationData,
            IAiConnect aiConnect)
            : base(aiConnect)
        {
            this.service = service;
            GenerateAttempt = generateAttempt;
            Voice = voice;
            Model = model;
            this.ttsGenerationData = ttsGenerationData;
            // Stored both as the typed field and as the base GenerationData, so the TTS-specific
            // values stay available here.
            GenerationData = ttsGenerationData;
            // The spoken text doubles as Display, and through it as AssetDisplayName.
            Display = ttsGenerationData.Text;
        }

        public override void FillSelectionProperties(Dictionary<string, object> properties)
        {
            Voice.FillAnalyticsProperties(properties);
        }

        public override void FillContentPreviewedProperties(IDictionary<string, object> properties)
        {
            properties["voice_id"] = Voice.Id;
            properties["voice_name"] = Voice.Name;
        }

        protected override async Task DoGenerateAsync(CancellationToken cancellationToken)
        {
            // Speed, similarity boost, style and speaker boost pass through the model's Resolve
            // methods before they are sent, while stability is sent as stored.
            // ConfigureAwait(true) resumes on the captured context, so the properties below are
            // set there.
            var response = await aiConnect.PostTextToSpeechAsync(
                ttsGenerationData.Text,
                ttsGenerationData.VoiceId,
                ttsGenerationData.ModelId,
                ttsGenerationData.Stability,
                Model.ResolveSpeed(ttsGenerationData.Speed),
                Model.ResolveSimilarityBoost(ttsGenerationData.SimilarityBoost),
                Model.ResolveStyle(ttsGenerationData.Style),
                Model.ResolveSpeakerBoost(ttsGenerationData.SpeakerBoost),
                ProjectFile.Current.Guid.ToString(),
                cancellationToken).ConfigureAwait(true);

            // If the response has no audio, File keeps its previous value, but word timings and
            // captions are still taken from the alignment.
            if (response.AudioBase64 is not null)
            {
                var audioBytes = Convert.FromBase64String(response.AudioBase64);
                var file = PathHelper.GetTempFileName(".mp3");
                // File is assigned only after all bytes are written; a cancellation during the
                // write leaves it unassigned.
                await System.IO.File.WriteAllBytesAsync(file, audioBytes, cancellationToken).ConfigureAwait(true);
                File = file;
            }

            WordTimings = WordTimingExtractor.Extract(response.Alignment);
            captionsFile = AiAudioCaptionsGenerator.Generate(response.Alignment);
        }

        /// <summary>
        /// The label/value layout comes from the localized format string.
        /// </summary>
        private static string FormatSetting(string label, string value) => string.Format(Resources.AiAudioPropertyValuePairFormat, label, value);
    }
}
