using System;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Configuration;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Audio.AudioV2.Voices;
using ElbeLia.AI.Chat.Tools.AiAudioV2.Args;
using ElbeLia.AI.Chat.Tools.AiAudioV2.Responses;
using ElbeLia.AI.Chat.Tools.AiAudioV2.Services;
using ElbeLia.AI.Chat.Tools.ToolResults;
using Zaldaren.Undo;

namespace ElbeLia.AI.Chat.Tools.AiAudioV2;

/// <summary>
/// Adds a voice to the user's favorites or takes it out.
/// </summary>
[Description("Adds a voice to the user's favorites (IsFavorite true) or removes it (IsFavorite false). Takes an Id from GetVoicesV2Tool or a PublicVoiceId from SearchCommunityVoicesTool. Changed is false when the voice already had that state.")]
internal sealed class SetVoiceFavoriteTool : AsyncToolBase<SetVoiceFavoriteToolArgs>
{
    private readonly IAiVoicesManager voicesManager;
    private readonly VoiceResolver voiceResolver;

    public override ResponseType ResponseType => ResponseType.Conversation;

    public SetVoiceFavoriteTool(IAiVoicesManager voicesManager, VoiceResolver voiceResolver)
    {
        this.voicesManager = voicesManager;
        this.voiceResolver = voiceResolver;
    }

    protected override async Task<IToolResult> ExecuteAsync(
        string toolCallId,
        SetVoiceFavoriteToolArgs args,
        IUndoGroup undoGroup,
        CancellationToken cancellationToken)
    {
        if (!Features.AiAudioVoicesV2.IsAvailable())
        {
            return ToolResult.Failure(AiAudioFailureMessages.ToolsUnavailable);
        }

        if (string.IsNullOrWhiteSpace(args.VoiceId))
        {
            return ToolResult.Failure(AiAudioFailureMessages.VoiceIdRequired);
        }

        await voicesManager.EnsureVoicesLoadedAsync(cancellationToken).ConfigureAwait(false);
        if (voicesManager.IsError)
        {
            return ToolResult.Failure(AiAudioFailureMessages.VoicesFetchProblem);
        }

        var voice = await voiceResolver.ResolveAsync(args.VoiceId, cancellationToken).ConfigureAwait(false);
        if (voice is null)
        {
            return ToolResult.Failure(string.Format(CultureInfo.InvariantCulture, AiAudioFailureMessages.VoiceNotFoundFormat, args.VoiceId));
        }

        if (voice.IsFavorite == args.IsFavorite)
        {
            return ToolResult.Success(new SetVoiceFavoriteToolResponse(voice.Name, voice.IsFavorite, false));
        }

        try
        {
            await voicesManager.SetFavoriteAsync(voice, args.IsFavorite).ConfigureAwait(false);
        }
        catch (Exception)
        {
            return ToolResult.Failure(string.Format(CultureInfo.InvariantCulture, AiAudioFailureMessages.SetFavoriteFailedFormat, voice.Name));
        }

        return ToolResult.Success(new SetVoiceFavoriteToolResponse(voice.Name, args.IsFavorite, true));
    }
}
