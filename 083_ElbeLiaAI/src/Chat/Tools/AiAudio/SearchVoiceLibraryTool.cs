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
/// Searches the public voice library, marking the voices already in My Voices.
/// </summary>
[Description("Searches the public voice library. Returns each voice's PublicVoiceId, name, description and labels, usage, notice period, and whether it's already in the user's My Voices (with its MyVoiceId). To use a voice that isn't in My Voices yet, add it with AddSharedVoiceTool.")]
internal sealed class SearchVoiceLibraryTool : AsyncToolBase<SearchVoiceLibraryToolArgs>
{
    /// <summary>
    /// A search of more words than this that finds nothing is told to retry with fewer.
    /// </summary>
    private const int ShortSearchWordCount = 4;

    private readonly IAiConnect aiConnect;
    private readonly IAiVoicesProvider voicesProvider;

    public override ResponseType ResponseType => ResponseType.Conversation;

    public SearchVoiceLibraryTool(IAiConnect aiConnect, IAiVoicesProvider voicesProvider)
    {
        this.aiConnect = aiConnect;
        this.voicesProvider = voicesProvider;
    }

    protected override async Task<IToolResult> ExecuteAsync(
        string toolCallId,
        SearchVoiceLibraryToolArgs args,
        IUndoGroup undoGroup,
        CancellationToken cancellationToken)
    {
        AiConnectVoiceLibraryResponse response;
        try
        {
            await voicesProvider.EnsureVoicesLoadedAsync(cancellationToken).ConfigureAwait(false);
            response = await aiConnect.GetSharedVoicesAsync(new SharedVoicesParameters
            {
                Search = args.Search?.Trim(),
                Gender = args.Gender,
                Age = args.Age,
                UseCase = args.UseCase,
                Sort = args.Sort,
            }, cancellationToken).ConfigureAwait(false);
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception)
        {
            return ToolResult.Failure(ToolFailureMessages.AiAudioSearchPublicVoiceLibraryFailed);
        }

        var voices = response?.Voices ?? [];
        if (voices.Count == 0 && args.Search?.Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Length > ShortSearchWordCount)
        {
            return ToolResult.Failure(string.Format(CultureInfo.InvariantCulture, ToolFailureMessages.AiAudioSearchPublicVoiceLibraryLongSearchNoResultsFormat, args.Search));
        }

        var myVoicesByPublicId = voicesProvider.Voices
            .Where(v => !string.IsNullOrEmpty(v.PublicVoiceId))
            .GroupBy(v => v.PublicVoiceId)
            .ToDictionary(g => g.Key, g => g.First().Id);
        return ToolResult.Success(voices.Select(v => SharedVoiceLibraryModel.FromLibraryVoice(v, myVoicesByPublicId)).ToArray());
    }
}
