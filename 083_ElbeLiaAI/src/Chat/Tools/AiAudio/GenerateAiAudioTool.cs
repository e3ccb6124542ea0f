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
using ElbeLia.AI.Audio.Models;
using ElbeLia.AI.Audio.Voices;
using ElbeLia.AI.Chat.Tools.AiAudio.Args;
using ElbeLia.AI.Chat.Tools.ToolResults;
using Zaldaren.Undo;

namespace ElbeLia.AI.Chat.Tools.AiAudio;

/// <summary>
/// Generates a voiceover in a My Voices voice, or a sound effect, without inserting it: the clip
/// is kept under a new IterationId for InsertGeneratedAudioTool.
/// </summary>
[Description("Generates AI audio (Tts voiceover or Sfx sound effect) without inserting it into the project. Returns an IterationId; after the user confirms, call InsertGeneratedAudioTool with it to insert the audio or replace existing audio.")]
internal sealed class GenerateAiAudioTool : AsyncToolBase<GenerateAiAudioToolArgs>
{
    private readonly IAiConnect aiConnect;
    private readonly IAiVoicesProvider voicesProvider;
    private readonly ITtsModels ttsModels;
    private readonly AudioIterationService audioIterationService;

    public override ResponseType ResponseType => ResponseType.Generation;

    public GenerateAiAudioTool(IAiConnect aiConnect, IAiVoicesProvider voicesProvider, ITtsModels ttsModels, AudioIterationService audioIterationService)
    {
        this.aiConnect = aiConnect;
        this.voicesProvider = voicesProvider;
        this.ttsModels = ttsModels;
        this.audioIterationService = audioIterationService;
    }

    protected override async Task<IToolResult> ExecuteAsync(
        string toolCallId,
        GenerateAiAudioToolArgs args,
        IUndoGroup undoGroup,
        CancellationToken cancellationToken)
    {
        ReportChatActivity();
        AudioIterationData iteration;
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
                    break;
                }
                case AiAudioGenerationType.Sfx:
                {
                    var failure = CheckSoundEffect(args);
                    if (failure is not null)
                    {
                        return ToolResult.Failure(failure);
                    }

                    var data = new AiAudioSfxGenerationData(
                        args.Prompt,
                        args.AutoDuration ?? AiAudioSfxGenerationData.AutoDurationDefault,
                        args.Duration ?? AiAudioSfxGenerationData.DurationDefault,
                        args.PromptInfluence ?? AiAudioSfxGenerationData.PromptInfluenceDefault,
                        args.GenerateClosedCaptions ?? AiAudioSfxGenerationData.GenerateClosedCaptionsDefault);
                    iteration = await AiAudioClipGenerator.GenerateSoundEffectAsync(aiConnect, data, data.Prompt, cancellationToken).ConfigureAwait(false);
                    break;
                }
                default:
                    return ToolResult.Failure(ToolFailureMessages.AiAudioGenerationUnsupportedType);
            }
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (System.Net.Http.HttpRequestException)
        {
            return ToolResult.Failure(ToolFailureMessages.AiAudioGenerationServiceUnavailable);
        }
        catch (Exception)
        {
            return ToolResult.Failure(ToolFailureMessages.AiAudioGenerationFailed);
        }

        if (iteration is null)
        {
            return ToolResult.Failure(ToolFailureMessages.AiAudioGenerationFailed);
        }

        audioIterationService.Add(iteration);
        return ToolResult.Success(new { iteration.IterationId, AudioType = args.AudioType.ToString(), iteration.Label });
    }

    private async Task<(AiAudioTtsGenerationData Data, TtsModel Model, MyVoice Voice, string Failure)> ResolveSpeechAsync(
        GenerateAiAudioToolArgs args, CancellationToken cancellationToken)
    {
        if (string.IsNullOrWhiteSpace(args.Text))
        {
            return (null, null, null, ToolFailureMessages.AiAudioGenerationTextRequired);
        }

        if (string.IsNullOrWhiteSpace(args.VoiceId))
        {
            return (null, null, null, ToolFailureMessages.AiAudioGenerationVoiceIdRequired);
        }

        var modelId = string.IsNullOrWhiteSpace(args.ModelId) ? AiAudioTtsGenerationData.DefaultModelId : args.ModelId.Trim();
        if (modelId == AiAudioTtsGenerationData.ElevenV4Id && !Features.AiAudioElevenV4.IsAvailable(false))
        {
            return (null, null, null, ToolFailureMessages.AiAudioGenerationElevenV4Unavailable);
        }

        var model = ttsModels.Models.FirstOrDefault(m => m.Id == modelId);
        if (model is null)
        {
            return (null, null, null, Format(ToolFailureMessages.AiAudioGenerationModelUnavailableFormat, modelId));
        }

        if (model.MaxTextLength > 0 && args.Text.Length > model.MaxTextLength)
        {
            return (null, null, null, Format(ToolFailureMessages.AiAudioGenerationTextTooLongFormat, args.Text.Length, model.MaxTextLength));
        }

        await voicesProvider.EnsureVoicesLoadedAsync(cancellationToken).ConfigureAwait(false);
        var voiceId = args.VoiceId.Trim();
        var voice = voicesProvider.Voices.FirstOrDefault(v => string.Equals(v.Id, voiceId, StringComparison.OrdinalIgnoreCase));
        if (voice is null)
        {
            return (null, null, null, Format(ToolFailureMessages.AiAudioGenerationVoiceNotFoundFormat, voiceId));
        }

        if (voice.IsPastNoticePeriod)
        {
            return (null, null, null, Format(ToolFailureMessages.AiAudioGenerationVoiceUnavailableFormat, voice.Name));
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
            voice.PublicVoiceId ?? string.Empty,
            string.Empty,
            string.Empty,
            null);
        return (data, model, voice, null);
    }

    private static string CheckSoundEffect(GenerateAiAudioToolArgs args)
    {
        if (string.IsNullOrWhiteSpace(args.Prompt))
        {
            return ToolFailureMessages.AiAudioGenerationPromptRequired;
        }

        if (args.Prompt.Length > AiAudioSfxGenerationData.PromptMaxLength)
        {
            return Format(ToolFailureMessages.AiAudioGenerationPromptTooLongFormat, args.Prompt.Length, AiAudioSfxGenerationData.PromptMaxLength);
        }

        var duration = args.Duration ?? AiAudioSfxGenerationData.DurationDefault;
        return duration < AiAudioSfxGenerationData.DurationMin || duration > AiAudioSfxGenerationData.DurationMax
            ? ToolFailureMessages.AiAudioGenerationSfxDurationOutOfRange
            : null;
    }

    private static string Format(string format, params object[] values) =>
        string.Format(CultureInfo.InvariantCulture, format, values);
}
