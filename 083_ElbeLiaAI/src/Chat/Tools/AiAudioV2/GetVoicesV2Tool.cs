/*
 * Builds the list of voices for the chat, plus the voice of the project's newest voiceover. Voices
 * are loaded first, and an error stops the call before any project data is touched. The tool then
 * moves to the main thread to refresh in-project flags and read the project. Voices are sorted
 * with recent ones first, and one UTC timestamp is used for all expiration checks.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Ai.Audio;
using Zaldaren.Design.UI;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Audio.AudioV2.Voices;
using ElbeLia.AI.Chat.Tools.Args;
using ElbeLia.AI.Chat.Tools.AiAudioV2.Models;
using ElbeLia.AI.Chat.Tools.AiAudioV2.Responses;
using ElbeLia.AI.Chat.Tools.ToolResults;
using Zaldaren.Undo;
using Microsoft.VisualStudio.Threading;

namespace ElbeLia.AI.Chat.Tools.AiAudioV2
{
    [Description("Returns the voices available for new voiceovers: Zaldaren voices, the user's favorites (which can include community voices), Legacy voices that haven't been retired yet, and community voices recently used in this project. Each voice has its Type (Zaldaren, Legacy or Community), whether it's a favorite, whether it was recently used (most recent first), and whether it's used in the project. NeverExpires is true for voices that will never be removed; otherwise IsExpiring, ExpirationDate and DaysUntilExpiration say when it stops working. Expired voices can't generate audio. LatestProjectVoice is the voice of the project's most recently added voiceover, if any; IsAvailable says whether it can still generate audio. To find other community voices, call SearchCommunityVoicesTool.")]
    internal sealed class GetVoicesV2Tool : AsyncToolBase<EmptyToolArgs>
    {
        private readonly IAiVoicesManager voicesManager;
        private readonly IStorylineContext storylineContext;
        private readonly TimeProvider timeProvider;
        private readonly JoinableTaskFactory joinableTaskFactory;

        public override ResponseType ResponseType => ResponseType.Conversation;

        public GetVoicesV2Tool(
            IAiVoicesManager voicesManager,
            IStorylineContext storylineContext,
            TimeProvider timeProvider,
            JoinableTaskFactory joinableTaskFactory)
        {
            this.voicesManager = voicesManager;
            this.storylineContext = storylineContext;
            this.timeProvider = timeProvider;
            this.joinableTaskFactory = joinableTaskFactory;
        }

        protected override async Task<IToolResult> ExecuteAsync(
            string toolCallId,
            EmptyToolArgs args,
            IUndoGroup undoGroup,
            CancellationToken cancellationToken)
        {
            if (!Features.AiAudioVoicesV2.IsAvailable())
            {
                return ToolResult.Failure("These AI Audio tools need the new AI Audio voices, which aren't turned on. Tell the user AI Audio isn't available in this chat right now.");
            }

            // Loading must finish before IsError is read, since that flag reflects the outcome of
            // this load.
            await voicesManager.EnsureVoicesLoadedAsync(cancellationToken).ConfigureAwait(false);

            if (voicesManager.IsError)
            {
                return ToolResult.Failure("A problem occurred while trying to fetch the voices.");
            }

            // RefreshIsInProject and the project read in GetLatestProjectVoice both run after this
            // switch. This ensures the in-project flags are current when each VoiceModel is built.
            await joinableTaskFactory.SwitchToMainThreadAsync(cancellationToken);
            voicesManager.RefreshIsInProject();

            // The position in this list is the recency rank, with index 0 the most recent voice.
            var recentIds = voicesManager.RecentVoices.Select(v => v.Id).ToList();
            // One captured time is shared by every voice and by the latest project voice, so they
            // are all judged against the same moment.
            DateTimeOffset now = timeProvider.GetUtcNow();
            // Recent voices sort by their rank, and all others get int.MaxValue. Because OrderBy
            // is stable, the others keep their AllVoices order. For example, recent [B, A] with
            // all voices [A, B, C] gives B, A, C.
            VoiceModel[] models = voicesManager.AllVoices
                .OrderBy(v =>
                {
                    int index = recentIds.IndexOf(v.Id);
                    return index < 0 ? int.MaxValue : index;
                })
                .Select(v => VoiceModel.From(v, recentIds.Contains(v.Id), now))
                .ToArray();

            return ToolResult.Success(new GetVoicesV2ToolResponse(
                GetLatestProjectVoice(now),
                models));
        }

        private LatestProjectVoiceModel? GetLatestProjectVoice(DateTimeOffset now)
        {
            IProject? project = storylineContext.Project;
            // Only assets produced by TTS generation count. Each must have consumers, or be
            // imported and not hidden when unused. Sorting by DateAdded and taking the last picks
            // the newest one. A null project or no match gives null.
            IGenerationData? generationData = project?.Assets
                .Where(a =>
                    a.GenerationData is AiAudioTtsGenerationData &&
                    (a.Consumers.Count > 0 || (a.IsImported && !a.IsHiddenIfNotUsed)))
                .OrderBy(a => a.DateAdded)
                .LastOrDefault()
                ?.GenerationData;

            // This pattern test also rejects null, so a project without a qualifying asset reports
            // no latest voice.
            if (generationData is not AiAudioTtsGenerationData tts)
            {
                return null;
            }

            AccountVoice voice = voicesManager.FindVoice(tts);
            // A voice counts as available only if it has not expired at now and is still in
            // AllVoices.
            bool isAvailable = !VoiceExpiration.IsExpiredAt(voice, now) &&
                voicesManager.AllVoices.Contains(voice);

            // When the voice is unavailable its Id is withheld as null. Its name and public voice
            // id are still returned so the chat can describe it.
            return new LatestProjectVoiceModel(
                isAvailable ? voice.Id : null,
                voice.Name,
                tts.PublicVoiceId,
                isAvailable);
        }
    }
}
