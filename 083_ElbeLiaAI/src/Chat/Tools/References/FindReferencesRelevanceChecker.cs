using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ElbeLia.AI.Chat.Workflows;
using ElbeLia.AI.Utils;
using Serilog;
using ChatMessage = Zaldaren.ThreeSixty.Model.AI.ChatMessage;

namespace ElbeLia.AI.Chat.Tools.References;

/// <summary>
/// Asks the relevance agent (an embedded YAML resource) which of the places found only through
/// related words cover the user's topic. When the check cannot be made, every place counts as
/// unchecked and none as relevant.
/// </summary>
internal sealed class FindReferencesRelevanceChecker(IChatClient chatClient, ILogger logger) : IFindReferencesRelevanceChecker
{
    private const string AgentResourceName = "ElbeLia.AI.Chat.Tools.References.Agents.FindReferencesRelevanceAgent.yaml";

    public async Task<FindReferencesRelevanceResult> CheckPlacesAsync(string question, string contentLanguage, IReadOnlyList<FindReferencesPlaceContext> places, CancellationToken cancellationToken)
    {
        if (places is not { Count: > 0 })
        {
            return new FindReferencesRelevanceResult(new HashSet<string>(), 0);
        }

        try
        {
            var agent = WorkflowAgent.LoadFromYaml(AgentResourceName)
                        ?? throw new KeyNotFoundException("Find references relevance agent not found in resources");
            ChatMessage[] messages =
            [
                ChatMessage.CreateSystemMessage(agent.Instructions),
                ChatMessage.CreateUserMessage(JsonHelper.SerializeToJson(new { Question = question, ContentLanguage = contentLanguage, Places = places }) ?? string.Empty)
            ];
            var response = await chatClient.CompleteAsync<RelevanceAnswer>(messages, agent.Options, cancellationToken).ConfigureAwait(false);

            // Only ids of places that were sent count, so an invented id keeps nothing.
            var sentIds = places.Select(place => place.PlaceId).ToHashSet(StringComparer.Ordinal);
            var relevant = (response.Value?.RelevantPlaceIds ?? [])
                .Where(sentIds.Contains)
                .ToHashSet(StringComparer.Ordinal);
            return new FindReferencesRelevanceResult(relevant, 0);
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            logger.Warning(ex, "Find references relevance check failed");
            return new FindReferencesRelevanceResult(new HashSet<string>(), places.Count);
        }
    }

    private sealed class RelevanceAnswer
    {
        [Description("The PlaceId of every place whose text is about the user's topic. Leave out places that only mention a related word in passing.")]
        public string[] RelevantPlaceIds { get; init; } = [];
    }
}
