using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ElbeLia.Ai.Audio.ViewModel;
using Zaldaren.Configuration;
using Zaldaren.Design.Ai.Audio;
using Zaldaren.ThreeSixty.Model;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Audio.AudioV2.Voices;
using ElbeLia.AI.Audio.Models;
using ElbeLia.AI.Chat.Tools.AiAudio;
using ElbeLia.AI.Chat.Tools.AiAudioV2.Args;
using ElbeLia.AI.Chat.Tools.AiAudioV2.Models;
using ElbeLia.AI.Chat.Tools.AiAudioV2.Responses;
using ElbeLia.AI.Chat.Tools.AiAudioV2.Services;
using ElbeLia.AI.Properties;
using ElbeLia.AI.Chat.Tools.ToolResults;
using Zaldaren.Undo;
using AudioIterationService = ElbeLia.AI.Chat.Tools.AiAudioV2.Services.AudioIterationService;

namespace ElbeLia.AI.Chat.Tools.AiAudioV2;

/// <summary>
/// Generates a voiceover or a sound effect without inserting it: the clip is kept under a new
/// IterationId for InsertGeneratedAudioV2Tool.
/// </summary>
[Description("Generates AI audio (Tts voiceover or Sfx sound effect) without inserting it into the project. Returns an IterationId; after the user confirms, call InsertGeneratedAudioV2Tool with it to insert the audio or replace existing audio.")]
internal sealed class GenerateAiAudioV2Tool : AsyncToolBase<GenerateAiAudioV2ToolArgs>
{
    private readonly IAiConnect aiConnect;
    private readonly IAiVoicesManager voicesManager;
    private readonly VoiceResolver voiceResolver;
    private readonly ITtsModels ttsModels;
    private readonly AudioIterationService audioIterationService;
    private readonly TimeProvider timeProvider;

    public override ResponseType ResponseType => ResponseType.Generation;

    public GenerateAiAudioV2Tool(
        IAiConnect aiConnect,
        IAiVoicesManager voicesManager,
        VoiceResolver voiceResolver,
        ITtsModels ttsModels,
        AudioIterationService audioIterationService,
        TimeProvider timeProvider)
    {
        this.aiConnect = aiConnect;
        this.voicesManager = voicesManager;
        this.voiceResolver = voiceResolver;
        this.ttsModels = ttsModels;
        this.audioIterationService = audioIterationService;
        this.timeProvider = timeProvider;
    }

    protected override async Task<IToolResult> ExecuteAsync(
        string toolCallId,
        GenerateAiAudioV2ToolArgs args,
        IUndoGroup undoGroup,
        CancellationToken cancellationToken)
    {
        if (!Features.AiAudioVoicesV2.IsAvailable())
        {
            return ToolResult.Failure(AiAudioFailureMessages.ToolsUnavailable);
        }

        ReportChatActivity();
        AudioIterationData iteration;
        AiTtsModel aiTts = null;
        try
        {
            switch (args.AudioType)
            {
                case AiAudioGenerationType.Tts:
                {
                    var (data, model, voice, failure) = await ResolveSpeechAsync(args, cancellationToken).ConfigureAwait(false);
                    if (failure is not null)
                    {
                        return ToolResult.Failure(failure);
                    }

                    iteration = await AiAudioClipGenerator.GenerateSpeechAsync(aiConnect, model, data, voice.Name, cancellationToken).ConfigureAwait(false);
                    if (iteration is not null)
                    {
                        voicesManager.AddRecentVoice(voice);
                        aiTts = AiTtsModel.From(data, voicesManager, timeProvider.GetUtcNow());
                    }

                    break;
                }
                case AiAudioGenerationType.Sfx:
                {
                    var (data, failure) = ResolveSoundEffect(args);
                    if (failure is not null)
                    {
                        return ToolResult.Failure(failure);
                    }

                    iteration = await AiAudioClipGenerator.GenerateSoundEffectAsync(aiConnect, data, data.Prompt, cancellationToken).ConfigureAwait(false);
                    break;
                }
                default:
                    return ToolResult.Failure(AiAudioFailureMessages.GenerationUnsupportedType);
            }
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (System.Net.Http.HttpRequestException)
        {
            return ToolResult.Failure(AiAudioFailureMessages.GenerationServiceUnavailable);
        }
        catch (Exception)
        {
            return ToolResult.Failure(AiAudioFailureMessages.GenerationFailed);
        }

        if (iteration is null)
        {
            return ToolResult.Failure(AiAudioFailureMessages.GenerationFailed);
        }

        audioIterationService.Add(iteration);
        return ToolResult.Success(new GenerateAiAudioV2ToolResponse(
            iteration.IterationId,
            args.AudioType,
            iteration.Label,
            aiTts,
            AiSfxModel.From(iteration.GenerationData as AiAudioSfxGenerationData)));
    }

    /// <summary>
    /// The model, the voice (a community voice is added to the account first) and the settings,
    /// each omitted setting at its default; or the message that tells why not.
    /// </summary>
    private async Task<(AiAudioTtsGenerationData Data, TtsModel Model, AccountVoice Voice, string Failure)> ResolveSpeechAsync(
        GenerateAiAudioV2ToolArgs args, CancellationToken cancellationToken)
    {
        if (string.IsNullOrWhiteSpace(args.Text))
        {
            return (null, null, null, AiAudioFailureMessages.GenerationTextRequired);
        }

        if (string.IsNullOrWhiteSpace(args.VoiceId))
        {
            return (null, null, null, AiAudioFailureMessages.GenerationVoiceIdRequired);
        }

        var modelId = string.IsNullOrWhiteSpace(args.ModelId) ? AiAudioTtsGenerationData.DefaultModelId : args.ModelId.Trim();
        if (modelId == AiAudioTtsGenerationData.ElevenV4Id && !Features.AiAudioElevenV4.IsAvailable(false))
        {
            return (null, null, null, AiAudioFailureMessages.GenerationElevenV4Unavailable);
        }

        var model = ttsModels.Models.FirstOrDefault(m => m.Id == modelId);
        if (model is null)
        {
            return (null, null, null, Format(AiAudioFailureMessages.GenerationModelUnavailableFormat, modelId));
        }

        if (model.MaxTextLength > 0 && args.Text.Length > model.MaxTextLength)
        {
            return (null, null, null, Format(AiAudioFailureMessages.GenerationTextTooLongFormat, args.Text.Length, model.MaxTextLength));
        }

        await voicesManager.EnsureVoicesLoadedAsync(cancellationToken).ConfigureAwait(false);
        if (voicesManager.IsError)
        {
            return (null, null, null, AiAudioFailureMessages.VoicesFetchProblem);
        }

        var cardVoice = await voiceResolver.ResolveAsync(args.VoiceId, cancellationToken).ConfigureAwait(false);
        if (cardVoice is null)
        {
            return (null, null, null, Format(AiAudioFailureMessages.VoiceNotFoundFormat, args.VoiceId));
        }

        if (VoiceExpiration.IsExpiredAt(cardVoice, timeProvider.GetUtcNow()))
        {
            return (null, null, null, Format(AiAudioFailureMessages.GenerationVoiceUnavailableFormat, cardVoice.Name));
        }

        AccountVoice voice;
        try
        {
            voice = await voicesManager.GetOrAddAccountVoiceAsync(cardVoice).ConfigureAwait(false);
        }
        catch (Exception)
        {
            return (null, null, null, Format(AiAudioFailureMessages.GetVoiceReadyFailedFormat, cardVoice.Name));
        }

        var data = new AiAudioTtsGenerationData(
            args.Text,
            args.GenerateClosedCaptions ?? AiAudioTtsGenerationData.GenerateClosedCaptionsDefault,
            args.Stability ?? AiAudioTtsGenerationData.StabilityDefault,
            args.Speed ?? AiAudioTtsGenerationData.SpeedDefault,
            args.SimilarityBoost ?? AiAudioTtsGenerationData.SimilarityBoostDefault,
            args.Style ?? AiAudioTtsGenerationData.StyleDefault,
            args.SpeakerBoost ?? AiAudioTtsGenerationData.SpeakerBoostDefault,
            voice.Id,
            model.Id,
            voice.PublicVoiceId,
            voice.PublicOwnerId,
            voice.PublicVoiceName,
            null);
        return (data, model, voice, null);
    }

    private static (AiAudioSfxGenerationData Data, string Failure) ResolveSoundEffect(GenerateAiAudioV2ToolArgs args)
    {
        if (string.IsNullOrWhiteSpace(args.Prompt))
        {
            return (null, AiAudioFailureMessages.GenerationPromptRequired);
        }

        if (args.Prompt.Length > AiAudioSfxGenerationData.PromptMaxLength)
        {
            return (null, Format(AiAudioFailureMessages.GenerationPromptTooLongFormat, args.Prompt.Length, AiAudioSfxGenerationData.PromptMaxLength));
        }

        var duration = args.Duration ?? AiAudioSfxGenerationData.DurationDefault;
        if (duration < AiAudioSfxGenerationData.DurationMin || duration > AiAudioSfxGenerationData.DurationMax)
        {
            return (null, AiAudioFailureMessages.GenerationSfxDurationOutOfRange);
        }

        return (new AiAudioSfxGenerationData(
            args.Prompt,
            args.AutoDuration ?? AiAudioSfxGenerationData.AutoDurationDefault,
            duration,
            args.PromptInfluence ?? AiAudioSfxGenerationData.PromptInfluenceDefault,
            args.GenerateClosedCaptions ?? AiAudioSfxGenerationData.GenerateClosedCaptionsDefault), null);
    }

    private static string Format(string format, params object[] values) =>
        string.Format(CultureInfo.InvariantCulture, format, values);
}
