/*
 * Regenerates AI text-to-speech audio for one target language after its text is translated.
 * SetTargetTextForLanguage stores the text, syncs any per-language voice settings, decides whether
 * audio is needed, and hands GetAudioGenerationTaskAsync to the args as both the task and the
 * retry. Generation holds a narration gate slot, picks a voice and a model the language supports,
 * and synthesizes under a five-minute limit. It then either stores the audio or sets the failed
 * status bit, and analytics are tracked around the synthesis.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Ai;
using Zaldaren.Design.Ai.Audio;
using Zaldaren.Design.Localization;
using Zaldaren.Design.Localization.Narration;
using Zaldaren.Design.Localization.Properties;
using Zaldaren.Globalization;
using Zaldaren.Model;
using ElbeLia.AI.Audio;
using ElbeLia.AI.Audio.Analytics;
using ElbeLia.AI.Audio.Models;
using ElbeLia.AI.Audio.Voices;
using ElbeLia.AI.Audio.ViewModel;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Translation;
using TranslationStatus = Zaldaren.Translation.TranslationStatus;
using AiAudioTtsGenerationData = Zaldaren.Design.Ai.Audio.AiAudioTtsGenerationData;
using IAsset = Zaldaren.Design.IAsset;
using TtsModel = ElbeLia.Ai.Audio.ViewModel.TtsModel;
using AiTextToSpeech = ElbeLia.Ai.Audio.ViewModel.AiTextToSpeech;

namespace ElbeLia.Localization;

public sealed class AiTextToSpeechGenerationDataTranslatableString : GenerationDataTranslatableString
{
    /// <summary>
    /// 300000 ms, the five-minute cap on one synthesis.
    /// </summary>
    private const int SynthesizeSpeechTimeout = 5 * 60 * 1000;

    public AiTextToSpeechGenerationDataTranslatableString(TranslationTarget target, IAsset asset) : base(target, asset)
    {
    }

    public override void SetTargetTextForLanguage(TranslationArgs args)
    {
        // This is read before the base call can write the text, so it shows whether text existed
        // before this update.
        var generationDataExistsForTarget = !string.IsNullOrWhiteSpace(GetLocalizedTextForLanguage(args.Language));

        base.SetTargetTextForLanguage(args);

        // With the project option or the localization feature off, only the text is set.
        if (!ProjectFile.Current.Project.LocalizationTranslateTtsAudio ||
            !Features.Localization.IsAvailable())
        {
            return;
        }
        if (VariantGenerationData.TryGetValue(args.Language.Name, out var variantGenerationDataForTarget))
        {
            variantGenerationDataForTarget.Text = args.Value;
            variantGenerationDataForTarget.SourceChecksum = args.SourceChecksum;
        }

        switch (args)
        {
            // An update-only pass skips audio when text already existed and the language has no
            // settings of its own, unless video translation is available and TTS audio translation
            // is on.
            case { IsUpdateOnly: true } when generationDataExistsForTarget && variantGenerationDataForTarget == null &&
                                             (!Features.LocalizationVideoTranslation.IsAvailable() ||
                                              !ProjectFile.Current.Project.LocalizationTranslateTtsAudio):
                return;
        }

        // A missing or non-AI variant falls back to the base generationData.
        if (variantGenerationDataForTarget is not AiAudioTtsGenerationData)
        {
            variantGenerationDataForTarget = generationData as AiAudioTtsGenerationData;
        }

        var variantTtsGenerationData = (AiAudioTtsGenerationData)variantGenerationDataForTarget;
        // The delegate captures these args and settings, so a retry reruns with the same inputs.
        args.RetryTask = () => GetAudioGenerationTaskAsync(args, variantTtsGenerationData);

        // Forces a failed status with an already completed task, and makes no speech call.
        if (Features.LocalizationTestFailTTSAudioRegen.IsAvailable())
        {
            args.Status = TranslationStatus.Failed;
            args.Task = Task.CompletedTask;
        }
        else
        {
            args.Task = JoinableTaskFactory.RunAsync(args.RetryTask).Task;
        }
    }

    public async Task GetAudioGenerationTaskAsync(TranslationArgs args,
        AiAudioTtsGenerationData variantTtsGenerationData)
    {
        // The slot is held until the method returns. This await and the setup awaits below sit
        // outside the try, so their cancellation or errors propagate instead of setting the failed
        // bit.
        using var narrationSlot = await ContainerFactory.Container.Resolve<INarrationGenerationGate>()
            .EnterAsync(args.CancellationToken)
            .ConfigureAwait(true);

        var voicesProvider = ContainerFactory.Container.Resolve<IAiVoicesProvider>();
        await voicesProvider.EnsureVoicesLoadedAsync(args.CancellationToken)
            .ConfigureAwait(true);
        var voice = voicesProvider.GetVoiceOrDefaultById(variantTtsGenerationData.VoiceId);
        var modelService = ContainerFactory.Container.Resolve<ITtsModels>();
        var models = new List<TtsModel>(modelService.Models);
        var model = models.FirstOrDefault(m => m.Id == variantTtsGenerationData.ModelId)
            ?? models.FirstOrDefault(m => m.Id == AiAudioTtsGenerationData.DefaultModelId);
        var supporedModels = await modelService.GetModelsForLanguageAsync(args.Language, args.CancellationToken)
            .ConfigureAwait(true);
        var supportedModelIds = supporedModels.Select(m => m.Id).ToList();
        // With no supported model the method returns early, tracks nothing and leaves the status
        // unchanged.
        if (!supportedModelIds.Any())
        {
            // no supported models for the language, nothing to do
            return;
        }

        // Substitutes the first listed model whose id is supported; for example, models [A, B, C]
        // with supported ids {C, B} gives B.
        if (!supportedModelIds.Contains(model.Id))
        {
            model = models.First(m => supportedModelIds.Contains(m.Id));
        }

        // Only the text, model id, resolved stability and checksum differ from the saved settings.
        var ttsGenerationData = new AiAudioTtsGenerationData(
            args.Value,
            variantTtsGenerationData.GenerateClosedCaptions,
            model.ResolveStability(variantTtsGenerationData.Stability),
            variantTtsGenerationData.Speed,
            variantTtsGenerationData.SimilarityBoost,
            variantTtsGenerationData.Style,
            variantTtsGenerationData.SpeakerBoost,
            variantTtsGenerationData.VoiceId,
            model.Id,
            variantTtsGenerationData.PublicVoiceId,
            variantTtsGenerationData.PublicOwnerId,
            variantTtsGenerationData.PublicVoiceName,
            args.SourceChecksum);
        var connect = ContainerFactory.Container.Resolve<IAiConnect>();
        var textToSpeech = new AiTextToSpeech(
            null,
            1,
            voice,
            model,
            ttsGenerationData,
            connect);

        // link caller-provided cancellation with a timeout, so cancelling stops
        // the generation instead of waiting up to the 5-minute timeout.
        using var cts = CancellationTokenSource.CreateLinkedTokenSource(args.CancellationToken);
        cts.CancelAfter(TimeSpan.FromMilliseconds(SynthesizeSpeechTimeout));

        // Tracked only once synthesis is set up, and paired with a finish call in each path below.
        TrackGenerationRequest(ttsGenerationData, voice);

        try
        {
            // The continuation checks the fault itself, so a failed generation doesn't throw here.
            // Only cancellation of cts.Token, which cancels the continuation, or an exception
            // inside the continuation reaches the catch.
            await textToSpeech.GenerateAsync(cts.Token)
                .ContinueWith(
                    result =>
                    {
                        // Failure means a faulted task, the generator's error flag, or no audio
                        // file on disk.
                        if (result.IsFaulted || textToSpeech.IsError ||
                            !File.Exists(textToSpeech.File))
                        {
                            args.Status |= TranslationStatus.Failed;
                            TrackGenerationFinish(1);
                            return;
                        }

                        // On success the failed bit is cleared afterwards, so a successful retry
                        // erases a failure left by an earlier attempt.
                        SetTargetGenerationDataForCulture(args.Language, textToSpeech.File,
                            textToSpeech.CaptionsFile, ttsGenerationData, textToSpeech.WordTimings, AudioImportSource.Ai);

                        TrackGenerationFinish();
                        // clear failed bit
                        args.Status &= ~TranslationStatus.Failed;
                    }, cts.Token,
                    TaskContinuationOptions.None, TaskScheduler.Default)
                .ConfigureAwait(false);
        }
        catch (Exception)
        {
            // This also catches the timeout from the linked token.
            args.Status |= TranslationStatus.Failed;
            TrackGenerationFinish(1);
        }
    }

    private string GetAnalyticsContext()
    {
        // Review targets report as human translation review; all others report as AI translation.
        return target == TranslationTarget.Review ? "HumanTranslationReview" : "AiTranslation";
    }

    private void TrackGenerationRequest(AiAudioTtsGenerationData ttsGenerationData, MyVoice voice)
    {
        var properties = new Dictionary<string, object>
        {
            { "ai-audio-generation-model-id", ttsGenerationData.ModelId },
            { "ai-audio-generation-character-count", ttsGenerationData.Text.Length },
            { "ai-audio-generation-generate-closed-captions", ttsGenerationData.GenerateClosedCaptions },
            { "ai-audio-generation-stability", ttsGenerationData.Stability },
            { "ai-audio-generation-speed", ttsGenerationData.Speed },
            { "ai-audio-generation-similarity-boost", ttsGenerationData.SimilarityBoost },
            { "ai-audio-generation-style", ttsGenerationData.Style },
            { "ai-audio-generation-speaker-boost", ttsGenerationData.SpeakerBoost }
        };

        // A null voice adds no voice properties.
        voice?.FillAnalyticsProperties(properties);

        AiAudioGenerationAnalyticsHelper.TrackGenerationRequest(GetAnalyticsContext(), "TextToSpeech", properties);
    }

    /// <summary>
    /// 0 means success; the failure paths pass 1.
    /// </summary>
    private void TrackGenerationFinish(int numFailed = 0)
    {
        AiAudioGenerationAnalyticsHelper.TrackGenerationFinish(GetAnalyticsContext(),
            "TextToSpeech", numFailed);
    }
}
