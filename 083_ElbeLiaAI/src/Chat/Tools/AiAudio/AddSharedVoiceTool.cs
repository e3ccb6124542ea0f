using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Model;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Audio.Voices;
using ElbeLia.AI.Chat.Tools.AiAudio.Args;
using ElbeLia.AI.Chat.Tools.ToolResults;
using Zaldaren.Undo;

namespace ElbeLia.AI.Chat.Tools.AiAudio;

/// <summary>
/// Adds a public library voice to the user's My Voices, so it can voice a generation.
/// </summary>
[Description("Adds a voice from the public voice library (PublicVoiceId from SearchVoiceLibraryTool) to the user's My Voices collection. Returns its MyVoiceId, to use as VoiceId in GenerateAiAudioTool. Call only after the user agrees to add the voice.")]
internal sealed class AddSharedVoiceTool : AsyncToolBase<AddSharedVoiceToolArgs>
{
    private readonly IAiConnect aiConnect;
    private readonly IAiVoicesProvider voicesProvider;

    public override ResponseType ResponseType => ResponseType.Conversation;

    public AddSharedVoiceTool(IAiConnect aiConnect, IAiVoicesProvider voicesProvider)
    {
        this.aiConnect = aiConnect;
        this.voicesProvider = voicesProvider;
    }

    protected override async Task<IToolResult> ExecuteAsync(
        string toolCallId,
        AddSharedVoiceToolArgs args,
        IUndoGroup undoGroup,
        CancellationToken cancellationToken)
    {
        var publicVoiceId = args.PublicVoiceId?.Trim();
        if (string.IsNullOrEmpty(publicVoiceId))
        {
            return ToolResult.Failure(ToolFailureMessages.AiAudioPublicVoiceIdRequired);
        }

        // The library is searched by the id to learn the voice's owner and name.
        AiConnectLibraryVoice libraryVoice;
        try
        {
            var response = await aiConnect.GetSharedVoicesAsync(new SharedVoicesParameters { Search = publicVoiceId }, cancellationToken).ConfigureAwait(false);
            libraryVoice = response?.Voices?.FirstOrDefault(v => string.Equals(v.VoiceId, publicVoiceId, StringComparison.OrdinalIgnoreCase));
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception)
        {
            return ToolResult.Failure(ToolFailureMessages.AiAudioSearchPublicVoiceLibraryFindFailed);
        }

        if (libraryVoice is null)
        {
            return ToolResult.Failure(string.Format(CultureInfo.InvariantCulture, ToolFailureMessages.AiAudioNoPublicVoiceMatchFormat, publicVoiceId));
        }

        AiConnectVoice added;
        try
        {
            added = await aiConnect.GetOrAddLibraryVoiceAsync(libraryVoice.VoiceId, libraryVoice.PublicOwnerId, libraryVoice.Name, cancellationToken).ConfigureAwait(false);
            // My Voices are loaded again so the new voice can be chosen at once.
            await voicesProvider.EnsureVoicesLoadedAsync(cancellationToken, force: true).ConfigureAwait(false);
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception)
        {
            added = null;
        }

        if (added?.Id is null)
        {
            return ToolResult.Failure(string.Format(CultureInfo.InvariantCulture, ToolFailureMessages.AiAudioAddSharedVoiceFailedFormat, libraryVoice.Name));
        }

        return ToolResult.Success(new { MyVoiceId = added.Id, added.Name, PublicVoiceId = libraryVoice.VoiceId });
    }
}
