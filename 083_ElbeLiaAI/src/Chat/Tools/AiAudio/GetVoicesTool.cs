using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Audio.Voices;
using ElbeLia.AI.Chat.Tools.Args;
using ElbeLia.AI.Chat.Tools.ToolResults;
using Zaldaren.Undo;

namespace ElbeLia.AI.Chat.Tools.AiAudio;

/// <summary>
/// Lists the voices of the user's My Voices collection for a voiceover.
/// </summary>
[Description("Returns the voices in the user's My Voices collection, each with its Id, Name, Description, Category, Gender, Age, Accent, Language, UseCase, the PublicVoiceId of a voice added from the public voice library, and whether it's past its notice period (such a voice can't generate audio). Use an Id as VoiceId in GenerateAiAudioTool. To find other voices, call SearchVoiceLibraryTool.")]
internal sealed class GetVoicesTool : AsyncToolBase<EmptyToolArgs>
{
    private readonly IAiVoicesProvider voicesProvider;

    public override ResponseType ResponseType => ResponseType.Conversation;

    public GetVoicesTool(IAiVoicesProvider voicesProvider)
    {
        this.voicesProvider = voicesProvider;
    }

    protected override async Task<IToolResult> ExecuteAsync(
        string toolCallId,
        EmptyToolArgs args,
        IUndoGroup undoGroup,
        CancellationToken cancellationToken)
    {
        try
        {
            await voicesProvider.EnsureVoicesLoadedAsync(cancellationToken).ConfigureAwait(false);
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception)
        {
            return ToolResult.Failure(ToolFailureMessages.AiAudioMyVoicesFetchProblem);
        }

        if (voicesProvider.Voices.Count == 0)
        {
            return ToolResult.Failure(ToolFailureMessages.AiAudioMyVoicesFetchProblem);
        }

        return ToolResult.Success(voicesProvider.Voices.Select(v => new
        {
            v.Id,
            v.Name,
            v.Description,
            v.Category,
            v.Gender,
            v.Age,
            v.Accent,
            v.Language,
            v.UseCase,
            v.PublicVoiceId,
            v.IsPastNoticePeriod,
        }).ToArray());
    }
}
