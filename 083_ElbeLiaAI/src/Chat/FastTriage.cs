using Environment = System.Environment;
using System.Linq;
using System;
#nullable enable

using ElbeLia.AI.Chat.Agents;
using ElbeLia.AI.Chat.Dev;
using ElbeLia.AI.Chat.UI.ViewModel;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Model.AI;
using Serilog;
using System.Diagnostics;
using System.Text;
using System.Text.Json;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.AI.Chat;
using Agent = ElbeLia.AI.Chat.Agents.Agent;

// Fast intent triage runs before specialist routing to pick the likely next agent from recent conversation.
// The outcome is deliberately conversational even when the user is asking for tools so domain state,
// recent tool activity, and pending assistant intent can all influence the decision.

internal sealed class FastTriage
{
    // Worst case, classification adds ~32 output tokens of latency before specialist handoff.
    const string DefaultTriageModel = "gpt-5.4-nano-2026-03-17";
    /// <summary>
    /// Named as the provider only when the UseAiGateway feature is enabled; otherwise the provider
    /// is left null.
    /// </summary>
    const string AiGatewayProvider = "AiGateway";
    // The reply is a single agent name; the cap only matters when a model misbehaves.
    const int DefaultTriageMaxTokens = 32;

    // Each triage message carries an agent's *trigger* description — a summary of when to hand off,
    // not what the agent does.
    const int TriageSummaryMaxLength = 120;

    // Prior assistant replies are often verbose (status IDs, paths, multi-paragraph summaries). The
    // current triage agent knows its own domain—routing only needs a short trace of what already happened.
    const int TriageAssistantContentMaxLength = 400;

    // How far back to look for tool results when deciding an ambiguous follow-up: a recent tool result
    // should still steer the next handoff, while an unrelated old tool ID should not keep attracting
    // routing attention.
    const int RecentToolActivityLookbackMessages = 24;
    /// <summary>
    /// Appended to a message's text parts, or used as its whole content, wherever an image part is
    /// removed for triage.
    /// </summary>
    const string ImageAttachedMessage = "(Image will be attached to request)";
    /// <summary>
    /// Added after truncated text, so a capped string can be one character longer than its maximum
    /// length.
    /// </summary>
    const string TriageAssistantTruncationSuffix = "…";

    // Context-wake system messages (slide / scene / undo–redo changed, or the project
    // changed outside the chat) tell the *current agent* how to react to something the
    // previous turn did. They are operationally addressed to that agent only —
    // ProjectChangePolicy routes on genuinely new user input — and none of them states a
    // domain or names a tool, so triage would resolve any request that opens with one on
    // its own existing domain signal. After undoing or revising a project change, that
    // signal belongs to the agent that made the change, which then edited or undid its own
    // work instead of handing off to the specialist whose tools do what the user asked for.
    // Triage therefore never sees these messages. Keep in step with the markers
    // SignalProjectContextWakeAsync emits and IsProjectChangedSimulatedUserInput detects.
    internal static readonly string[] ContextWakeMessagePrefixes =
    [
        "IMPORTANT: The current slide has changed",
        "IMPORTANT: The current scene has changed",
        "IMPORTANT: Undo or Redo was performed",
        "IMPORTANT: From a result in this chat, the user changed the project",
        "IMPORTANT: The project changed outside this chat since the last request",
    ];

    readonly IAiConnect aiConnect;
    readonly IAgencyManager agencyManager;
    readonly ILogger logger;

    /// <summary>
    /// The logger is tagged with this class as its source context, so every triage log entry is
    /// attributed to FastTriage.
    /// </summary>
    public FastTriage(IAiConnect aiConnect, IAgencyManager agencyManager, ILogger logger)
    {
        this.aiConnect = aiConnect;
        this.agencyManager = agencyManager;
        this.logger = logger.ForContext<FastTriage>();
    }

    /// <summary>
    /// Returns the raw normalized agent name from the model, or an empty string when there is no
    /// current agency or the call fails. Callers map it to an agent via MatchAgent; cancellation
    /// propagates as an exception.
    /// </summary>
    public async Task<string> CheckAgentAsync(
        Agent? currentAgent,
        IReadOnlyList<ChatMessage> messages,
        IChatControlViewModel chatControlViewModel,
        CancellationToken cancellationToken,
        bool preferCurrentAgentStickiness = true,
        SessionBrief? sessionBrief = null,
        RetriageHandoff? retriageHandoff = null,
        Agent? excludedAgent = null,
        string? focusLine = null)
    {
        // Triage is orchestration-level (not per-executing-agent) and only needs agent names + descriptions
        // as classification input, so resolve the story-wide agency — the "current agency" at user-turn time
        // — and not a specific agent's effective agency.
        var agency = agencyManager.CurrentAgency;
        if (agency is null)
        {
            // An empty string signals "no triage result" to the caller, the same value a failed
            // request returns.
            return string.Empty;
        }

        chatControlViewModel.HandleDebugMessage(new DebugItem(DebugItemType.GeneralMessage, "FAST TRIAGE"));

        // Stable for the life of the agency (no active/incompatible filter, names from the same
        // registry as NavigateAgentTool), so the prefix caches. The dynamic tail — which agents are
        // active right now, the conversation summary, and the simulated user-change prompt — always
        // follows, so it recomputes on every plain-text triage call without invalidating the cache.
        // Re-triage passes the agent it just left as excludedAgent: it is inactive mid-call, so the
        // cached prompt still lists it and the exclusion rides in the tail instead. The changed-prompt
        // path (preferCurrentAgentStickiness == false) keeps the whole list — a re-handoff there
        // needs the out-of-list agent to hand back from.
        var staticPrompt = excludedAgent is null
            ? TriageSystemPromptCache.GetStaticPrompt(agency)
            : TriageSystemPromptCache.BuildStaticPromptWithout(agency, excludedAgent);

        // Dynamic blocks are appended in this order after the static prompt: stickiness,
        // exclusion, focus line, hand-off reason, session brief, then tool activity.
        var systemMessageBuilder = new List<string>();

        var currentAgentContext = BuildCurrentAgentStickinessContext(currentAgent, preferCurrentAgentStickiness, sessionBrief);
        if (!string.IsNullOrEmpty(currentAgentContext))
        {
            systemMessageBuilder.Add(currentAgentContext);
        }

        // The excluded agent is inactive mid-re-triage and, in the normal flow, appears nowhere else
        // in the conversation — its handoffs go through the SwitchAgent tool and leave no trace in
        // history. Left unexplained, the roster silently drops it and triage can send the next request
        // back to it anyway.
        var exclusionContext = BuildExclusionContext(excludedAgent);
        if (exclusionContext is { Length: > 0 })
        {
            systemMessageBuilder.Add(exclusionContext);
        }

        // The current turn's own user message is runtime input, but the frontend redacts the
        // history copies of it to just the displayed few words — so the session brief's full
        // task summary can hold the turn's real detail ("…with placeholder captions") while the
        // thread shows a bare command ("This slide looks cool …"). The focus line restates the
        // user's words, so a requested quality check keeps its own word even on a continued task.
        if (!string.IsNullOrWhiteSpace(focusLine))
        {
            systemMessageBuilder.Add(focusLine);
            chatControlViewModel.HandleDebugMessage(new DebugItem(
                DebugItemType.GeneralMessage,
                "Fast triage included the focus line"));
        }

        // A re-triage's hand-off reason is the receiving agent's own stated intent — the most
        // direct routing signals there are — but it never enters the conversation triage sees
        // (it lives on the pending RetriageHandoff and reaches the receiving agent as hidden
        // instructions only), so it is surfaced the same way as the stickiness context.
        var retriageHandoffContext = BuildRetriageHandoffContext(retriageHandoff);
        if (retriageHandoffContext is { Length: > 0 })
        {
            systemMessageBuilder.Add(retriageHandoffContext);
            chatControlViewModel.HandleDebugMessage(new DebugItem(
                DebugItemType.GeneralMessage,
                "Fast triage included the hand-off reason"));
        }

        if (sessionBrief is { IsEmpty: false })
        {
            systemMessageBuilder.Add(sessionBrief.Text);
            chatControlViewModel.HandleDebugMessage(new DebugItem(DebugItemType.GeneralMessage, "Fast triage included the session brief"));
        }

        // When a session brief is present it already summarizes earlier turns, so tool activity is
        // read from the current turn only; without a brief the whole message list is scanned.
        var recentToolActivityContext = BuildRecentToolActivityContext(sessionBrief is { IsEmpty: false }
            ? CurrentTurn(messages)
            : messages);
        if (recentToolActivityContext is { Length: > 0 })
        {
            systemMessageBuilder.Add(recentToolActivityContext);
            chatControlViewModel.HandleDebugMessage(new DebugItem(
                DebugItemType.GeneralMessage,
                "Fast triage included recent tool activity context"));
        }

        // With no dynamic blocks the system message is the static prompt unchanged, which keeps
        // the cached prefix byte-identical.
        var systemMessage = systemMessageBuilder.Count == 0
            ? staticPrompt
            : staticPrompt + "\r\n\r\n" + string.Join(Environment.NewLine + Environment.NewLine, systemMessageBuilder);

        // Keep the newest N non-system turns with N = TriageMaxMessages. Zero means unbounded
        // (sends whole conversation).
        var conversationHistory = FilterConversationalMessages(messages);

        // Trimming happens after filtering, so the limit counts only conversational messages. For
        // example, with 30 kept messages and a limit of 10, the first 20 are skipped.
        if (agency.TriageMaxMessages > 0 && conversationHistory.Count > agency.TriageMaxMessages)
        {
            conversationHistory = conversationHistory.Skip(conversationHistory.Count - agency.TriageMaxMessages).ToList();
            chatControlViewModel.HandleDebugMessage(new DebugItem(
                DebugItemType.GeneralMessage,
                $"Fast triage history trimmed to {agency.TriageMaxMessages} messages"));
        }

        // This mutates the clones produced by FilterConversationalMessages, not the caller's
        // messages.
        StripImageAttachments(conversationHistory);

        var fastTriageMessages = new List<ChatMessage>
        {
            ChatMessage.CreateSystemMessage(systemMessage)
        };
        fastTriageMessages.AddRange(conversationHistory);

        chatControlViewModel.HandleDebugMessage(new DebugItem(DebugItemType.SystemMessage, systemMessage));

        // Resolve the Agency's ceiling triage model and PromptType here (mirroring ChatResponseHandler's CHC
        // request) so the request is provider-keyed off Agency config rather than the global user-selected
        // model / PromptType (which triage can no longer assume). Provider is named only when the AiGateway
        // feature is on, just as the response handler gates it — when off, ProviderForRequest resolves the
        // gateway from the bare model id regardless.
        var triageModel = string.IsNullOrWhiteSpace(agency.TriageModel)
            ? DefaultTriageModel
            : agency.TriageModel.Trim();

        // MaxTokens caps the reply length; the FallbackModel comes from agency config as is and is
        // not trimmed the way the primary model is.
        var chatCompletionOptions = new ChatCompletionOptions
        {
            Model = triageModel,
            FallbackModel = agency.TriageFallbackModel,
            Provider = agencyManager.IsFeatureEnabled(AgencyFeature.UseAiGateway) ? AiGatewayProvider : null,
            PromptType = ChatPromptType.Ultra,
            MaxTokens = DefaultTriageMaxTokens
        };

        chatControlViewModel.HandleDebugMessage(new DebugItem(DebugItemType.ChatOptions, chatCompletionOptions.ToString()));

        var stopwatch = Stopwatch.StartNew();

        try
        {
            var completion = await aiConnect.CompleteChatAsync(
                fastTriageMessages,
                chatCompletionOptions,
                cancellationToken).ConfigureAwait(false);

            stopwatch.Stop();

            // Normalization happens before logging, so the debug output and the logs show the same
            // value that is returned.
            var rawContent = NormalizeAgentName(completion.Content ?? String.Empty);

            chatControlViewModel.HandleDebugMessage(new DebugItem(DebugItemType.RawData, "REQUEST: " + completion.RawRequest));
            chatControlViewModel.HandleDebugMessage(new DebugItem(DebugItemType.RawData, "RESPONSE: " + completion.RawResponse));
            chatControlViewModel.HandleDebugMessage(new DebugItem(DebugItemType.TriageResult, "FastTriage => " + rawContent));

            var usage = completion.Usage;
            logger.Information(
                "Fast triage completed in {ElapsedMs}ms; CurrentAgent={CurrentAgent}; Response={FastTriageResponse}; PromptTokens={PromptTokens}; CompletionTokens={CompletionTokens}; CachedPromptTokens={CachedPromptTokens}",
                stopwatch.ElapsedMilliseconds,
                currentAgent?.Name,
                rawContent,
                usage?.PromptTokens,
                usage?.CompletionTokens,
                usage?.PromptTokenDetails?.CachedTokens);

            return rawContent;
        }
        catch (OperationCanceledException)
        {
            // Cancellation is the user stopping the turn, not a triage failure — re-throw without
            // the Error log. A failure that merely coincides with cancellation (provider threw
            // before observing the token) is still swallowed and logged below.
            throw;
        }
        catch (Exception exception)
        {
            // Any non-cancellation failure is downgraded to a warning and an empty result, so
            // triage never blocks the chat turn.
            stopwatch.Stop();
            chatControlViewModel.HandleDebugMessage(new DebugItem(DebugItemType.Error, "Fast triage failed with exception: " + exception.Message));
            logger.Warning(
                exception,
                "Fast triage failed after {ElapsedMs}ms; CurrentAgent={CurrentAgent}",
                stopwatch.ElapsedMilliseconds,
                currentAgent?.Name);
            return string.Empty;
        }
    }

    // When a current agent exists (including the fallback and-help agent), bias the classifier to keep handing off
    // to the same agent for follow-up tool requests in the same turn or short burst of tool-driven behaviour.
    // For messages that arrive after tools and are hard to classify, stickiness now leans to the agent that just did
    // the tooling so the story stays with that agent until the user changes domain or asks for something else.
    // Keep in step with StickyAgentPreferenceInstruction in TriageSystemPromptCache.
    internal static string BuildCurrentAgentStickinessContext(Agent? currentAgent, bool preferCurrentAgentStickiness, SessionBrief? sessionBrief = null)
    {
        // With no current agent there is nothing to stick to, so no block is added.
        if (currentAgent is null)
        {
            return string.Empty;
        }

        // The cached prompt's tie-break rule covers this facts-present case too (see
        // StickyAgentPreferenceInstruction), so the block carries facts only — it no longer
        // re-states "send modification requests to the agent that made the earlier change".
        var ownershipFacts = BuildOwnershipFacts(currentAgent, sessionBrief);

        // The brief never names the fallback agent (the orchestrator skips it as a latest agent), so a
        // fallback that answered (e.g. a loop abort) is only visible through the current agent — and
        // keeping triage "sticky" to it just reloads that same agent next turn.
        if (preferCurrentAgentStickiness && Agency.IsFallbackAndHelpAgent(currentAgent))
        {
            return "The current agent is: " + currentAgent.Name
                + ", the catch-all for product help." + ownershipFacts
                + " Do not prefer it: keep it only for questions about using Storyline, and send any"
                + " request to change the project to the specialist that does that work, including"
                + " short follow-ups about earlier turns.";
        }

        // The cached prompt's "### Sticky agent preference" rule teaches the grants-not-barriers
        // model, so the current-agent block carries the agent's identity (and the ownership facts)
        // but no tool paraphrase — and never a tie-break. Keep in step with
        // StickyAgentPreferenceInstruction in TriageSystemPromptCache.
        if (preferCurrentAgentStickiness && ownershipFacts.Length > 0)
        {
            // Used only when another agent owns the latest change or offer, so the preference
            // names both candidates.
            return "The current agent is: " + currentAgent.Name + "." + ownershipFacts +
                " Prefer this agent for the same in-lane task—including read-only project-content questions and direct authoring imperatives in the same domain—or the agent named above when the user follows up on that change or offer. Switch when the user clearly changes domain or when another specialist's description clearly fits better.";
        }

        if (preferCurrentAgentStickiness)
        {
            return "The current agent is: " + currentAgent.Name + ". Prefer this agent when the user continues the same in-lane task from recent conversation or recent tool activity—including read-only project-content questions and direct authoring imperatives in the same domain. Switch when the user clearly changes domain or when another specialist's description clearly fits better.";
        }

        // Reached only when stickiness is off, such as after a mid-turn handoff; here ownership
        // facts are still given but the bias is reversed.
        return "The current agent is: " + currentAgent.Name + "." + ownershipFacts +
            " A mid-turn handoff just occurred—pick the best agent for the user's request even if that means switching away from the current agent. Do not prefer the current agent when the request clearly belongs to a different specialist.";
    }

    // The "which output is the user reacting to" facts: which other agent made the latest change
    // and which asked the latest question or made the latest offer.
    static string BuildOwnershipFacts(Agent currentAgent, SessionBrief? sessionBrief)
    {
        // Name comparison is case-insensitive, so a brief naming the current agent with different
        // casing is not reported as another agent.
        static bool IsOtherAgent(string? agentName, Agent current) =>
            !string.IsNullOrEmpty(agentName) &&
            !string.Equals(agentName, current.Name, StringComparison.OrdinalIgnoreCase);

        var changer = IsOtherAgent(sessionBrief?.LatestChangeAgentName, currentAgent)
            ? sessionBrief!.LatestChangeAgentName : null;
        var offerer = IsOtherAgent(sessionBrief?.LatestQuestionAgentName, currentAgent)
            ? sessionBrief!.LatestQuestionAgentName : null;

        // When one agent made both the latest change and the latest offer, a single sentence is
        // emitted instead of two that repeat the name.
        if (changer is not null && string.Equals(changer, offerer, StringComparison.OrdinalIgnoreCase))
        {
            return " The latest change and the latest question or offer in this chat came from "
                + changer + ".";
        }

        return (changer is null ? string.Empty
                : " The latest change in this chat was made by " + changer + ".")
            + (offerer is null ? string.Empty
                : " The latest question or offer in this chat came from " + offerer + ".");
    }

    // The agent the orchestrator just excluded from this turn (it handed the request off twice).
    // The cached static prompt's roster cannot carry this, so the exclusion is announced here,
    // next to the current-agent block: inactive means it is not available to the user at all,
    // not a bad pick for the remaining work.
    internal static string BuildExclusionContext(Agent? excludedAgent) =>
        excludedAgent is null
            ? string.Empty
            : excludedAgent.Name + " is not in the list above: it has already handed this request"
                + " off twice in this turn because its tools do not cover it. Choose the listed agent"
                + " whose tools do, even where a rule above names " + excludedAgent.Name + ".";

    // The receiving specialist's own stated reason for the re-handoff, rendered as routing input.
    // Names the sender either way; intro wording stays model-visible guidance only — keep it
    // general across agents and product copy churn.
    internal static string BuildRetriageHandoffContext(RetriageHandoff? retriageHandoff)
    {
        if (retriageHandoff is null) return string.Empty;

        // The remaining request is capped at 240 characters plus the suffix, so a long reason does
        // not dominate the prompt.
        var remaining = string.IsNullOrWhiteSpace(retriageHandoff.RemainingRequest)
            ? string.Empty
            : " It already did part of the request; what is left: \""
                + TruncateForTriage(retriageHandoff.RemainingRequest, 240) + "\".";

        return string.IsNullOrWhiteSpace(retriageHandoff.Reason)
            ? retriageHandoff.AgentName + " handed this request off." + remaining
                + " Pick the agent whose tools do what is left."
            : retriageHandoff.AgentName + " handed this request off: \"" + retriageHandoff.Reason
                + "\"." + remaining + " Pick the agent whose tools do what it needs."
                + " Pick " + retriageHandoff.AgentName
                + " again only if that reason is mistaken.";
    }

    // The agents the agency offers for triage.
    internal static IEnumerable<Agent> GetTriageEligibleAgents(Agency? agency)
    {
        // A null agency yields an empty sequence rather than null.
        return agency?.GetTriageAgents() ?? [];
    }

    // Prefer the dedicated trigger description, falling back to Description truncated to the legacy
    // 120-char budget so agents that have not authored a trigger summary yet still get something.
    internal static string GetTriageDescription(Agent agent)
    {
        if (!string.IsNullOrWhiteSpace(agent?.TriageDescription))
        {
            // TriageDescription is used in full after trimming; only the Description fallback is
            // capped.
            return agent!.TriageDescription!.Trim();
        }

        return TruncateForTriage(agent?.Description, TriageSummaryMaxLength);
    }

    internal static List<ChatMessage> FilterConversationalMessages(IReadOnlyList<ChatMessage>? messages)
    {
        // Strip tool traffic only: assistant tool_calls and anything carrying a ToolCallId, including
        // tool results — so intent is visible without wasting tokens on JSON or duplicated stream chunks.
        //
        // Messages carrying context-wake markers (see ContextWakeMessagePrefixes) are dropped as
        // well: they are operationally addressed to the current agent and never classification
        // evidence, and letting one stand in for the last user message pushed the triage agent to
        // re-classify a fresh-looking request on the wake domain's own keywords instead of reading
        // the conversation for the user's real intent.
        return messages?.Where(m => m is not null &&
            m.Role != ChatMessageRole.Tool &&
            string.IsNullOrWhiteSpace(m.ToolCallId) &&
            (m.ToolCalls is null || m.ToolCalls.Count <= 0) &&
            !IsContextWakeMessage(m))
            .Select(CloneForTriage)
            .ToList() ?? [];
    }

    // Triage is for user-intent routing, not a faithful audit trail. Assistant prose is included as
    // execution evidence (status IDs, ULIDs, detailed action text, workarounds) and dominates the
    // prompt; only a bounded prefix is needed to know what the agent said or tried.
    internal static ChatMessage CloneForTriage(ChatMessage message)
    {
        // Work is done on a copy so that truncation and image stripping never alter the live chat
        // history.
        var copy = new ChatMessage(message);
        if (copy.Role == ChatMessageRole.Assistant &&
            !string.IsNullOrEmpty(copy.Content) &&
            copy.Content!.Length > TriageAssistantContentMaxLength)
        {
            copy.Content = TruncateForTriage(copy.Content, TriageAssistantContentMaxLength);
        }

        return copy;
    }

    internal static string TruncateForTriage(string? text, int maxLength)
    {
        // Text that is short, empty or only whitespace is trimmed and returned without a suffix. A
        // null input gives an empty string.
        if (string.IsNullOrWhiteSpace(text) || text!.Length <= maxLength)
        {
            return text?.Trim() ?? string.Empty;
        }

        // The cut is made before TrimEnd, so trailing whitespace at the cut point is dropped
        // before the ellipsis. For example, "abc def" capped at 4 becomes "abc…".
        return text[..maxLength].TrimEnd() + TriageAssistantTruncationSuffix;
    }

    // Images are a huge cost in triage requests. Replace with a marker so classification still knows an image was in the turn.
    internal static void StripImageAttachments(IList<ChatMessage>? messages)
    {
        if (messages is null || messages.Count == 0) return;

        foreach (var message in messages)
        {
            if (message.ContentParts is null || !message.ContentParts.Any(part => part.Type == ChatMessageContentPartType.Image))
            {
                continue;
            }

            // Image parts are removed first; the rest of the loop then decides whether a text part
            // can carry the marker.
            message.ContentParts.RemoveAll(part => part.Type == ChatMessageContentPartType.Image);

            if (message.ContentParts.Exists(part => part.Type == ChatMessageContentPartType.Text))
            {
                foreach (var textPart in message.ContentParts.Where(part => part.Type == ChatMessageContentPartType.Text))
                {
                    textPart.TextOrImageUri += " " + ImageAttachedMessage;
                }

                continue;
            }

            // Only image parts were present, so the parts are replaced by plain marker content and
            // the message keeps a text body.
            message.Content = ImageAttachedMessage;
            message.ContentParts = null;
        }
    }

    internal static string BuildRecentToolActivityContext(IReadOnlyList<ChatMessage>? messages)
    {
        if (messages == null || messages.Count == 0)
        {
            return string.Empty;
        }

        // For example, with 30 messages and a lookback of 24, the first 6 are skipped. A tool call
        // that falls outside the window leaves its result with the tool name UnknownTool.
        var recent = messages.Skip(Math.Max(0, messages.Count - RecentToolActivityLookbackMessages));

        var results = new List<string>();
        foreach (var (toolName, _, toolResult) in PairToolResults(recent))
        {
            var outcome = ExtractToolOutcomeForTriage(toolResult.Content);
            if (!string.IsNullOrWhiteSpace(outcome))
            {
                results.Add("- " + (toolName ?? "UnknownTool") + ": " + outcome);
            }
        }

        if (results.Count == 0)
        {
            return string.Empty;
        }

        return "Recent tool activity in this conversation (for routing context):\r\n" + string.Join(Environment.NewLine, results);
    }

    internal static IEnumerable<(string? ToolName, ChatToolCall? ToolCall, ChatMessage ToolResult)> PairToolResults(IEnumerable<ChatMessage> messages)
    {
        // A list is made first because it is enumerated twice: once to collect calls and once to
        // pair results.
        var turn = messages.Where(message => message != null).ToList();

        // Duplicate call IDs, such as repeated stream chunks, collapse to the first call, so
        // ToDictionary never throws on a repeated key.
        var callsById = turn
            .Where(message => message.Role == ChatMessageRole.Assistant && message.ToolCalls is { Count: > 0 })
            .SelectMany(message => message.ToolCalls!)
            .Where(toolCall => !string.IsNullOrEmpty(toolCall?.Id))
            .GroupBy(toolCall => toolCall.Id!, StringComparer.Ordinal)
            .ToDictionary(group => group.Key, group => group.First(), StringComparer.Ordinal);

        foreach (var toolResult in turn.Where(message => message.Role == ChatMessageRole.Tool && !string.IsNullOrWhiteSpace(message.ToolCallId)))
        {
            var toolCall = callsById.GetValueOrDefault(toolResult.ToolCallId!);
            // Results whose call cannot be found still yield a result, with a null name and a null
            // call.
            yield return (string.IsNullOrEmpty(toolCall?.ToolName) ? null : toolCall.ToolName, toolCall, toolResult);
        }
    }

    internal static IReadOnlyList<ChatMessage> CurrentTurn(IReadOnlyList<ChatMessage>? messages)
    {
        // Scans backwards for the latest real user message; context-wake messages are also user
        // messages, but they do not start a turn.
        for (var i = (messages?.Count ?? 0) - 1; i >= 0; i--)
        {
            if (messages![i]?.Role == ChatMessageRole.User && !IsContextWakeMessage(messages[i]))
            {
                return messages.Skip(i).ToList();
            }
        }

        // With no real user message the whole list counts as the current turn.
        return messages ?? Array.Empty<ChatMessage>();
    }

    internal static bool IsContextWakeMessage(ChatMessage? message)
    {
        // Only user-role messages can be wake messages, because the wake markers are sent as
        // simulated user input.
        if (message?.Role != ChatMessageRole.User)
        {
            return false;
        }

        var content = message.Content?.TrimStart();
        if (string.IsNullOrEmpty(content))
        {
            return false;
        }

        // The match is ordinal and case-sensitive against the left-trimmed content, so the
        // prefixes must match exactly what is emitted.
        return ContextWakeMessagePrefixes.Any(prefix =>
            content.StartsWith(prefix, StringComparison.Ordinal));
    }

    internal static Agent? MatchAgent(Agency? agency, string agentName)
    {
        var normalizedName = NormalizeAgentName(agentName);
        if (agency is null || string.IsNullOrWhiteSpace(normalizedName))
        {
            return null;
        }

        // The name must match a triage-eligible agent exactly, ignoring case. A partial or
        // decorated name that survives normalization returns null.
        return GetTriageEligibleAgents(agency).FirstOrDefault(a =>
            a.Name.Equals(normalizedName, StringComparison.OrdinalIgnoreCase));
    }

    internal static string ExtractToolOutcomeForTriage(string? toolContent)
    {
        if (string.IsNullOrWhiteSpace(toolContent))
        {
            return string.Empty;
        }

        var trimmed = toolContent.Trim();

        // A tool result may be a plain quoted JSON string.
        if (trimmed.StartsWith('"') && trimmed.EndsWith('"') && trimmed.Length > 1)
        {
            // The inner text is used as is; escape sequences are not decoded.
            var unquoted = trimmed[1..^1];
            return TruncateForTriage(unquoted, TriageSummaryMaxLength);
        }

        try
        {
            using var doc = JsonDocument.Parse(trimmed);
            if (doc.RootElement.ValueKind == JsonValueKind.Object)
            {
                // Both casings are checked because result objects may be serialized with either
                // naming policy.
                foreach (var propertyName in new[] { "message", "Message" })
                {
                    if (doc.RootElement.TryGetProperty(propertyName, out var messageElement) &&
                        messageElement.ValueKind == JsonValueKind.String)
                    {
                        var message = messageElement.GetString();
                        if (!string.IsNullOrWhiteSpace(message))
                        {
                            return TruncateForTriage(message, TriageSummaryMaxLength);
                        }
                    }
                }
            }
        }
        catch (JsonException)
        {
            // Fall through to truncated raw text.
        }

        // Reached for non-object JSON, for objects without a usable message, and for text that is
        // not JSON.
        return TruncateForTriage(trimmed, TriageSummaryMaxLength);
    }

    // Classification is single-token in practice, but tolerate lightweight formatting from chatty models.
    internal static string NormalizeAgentName(string? agentName)
    {
        if (string.IsNullOrWhiteSpace(agentName))
        {
            return string.Empty;
        }

        var trimmed = agentName.Trim();

        // The Length check stops "****" from producing an empty name; text such as "**Name**"
        // becomes Name.
        if (trimmed.StartsWith("**", StringComparison.Ordinal) &&
            trimmed.EndsWith("**", StringComparison.Ordinal) &&
            trimmed.Length > 4)
        {
            trimmed = trimmed[2..^2].Trim();
        }

        // Punctuation is trimmed both before and after unquoting, so forms like "Name". and
        // "Name." both resolve to Name.
        trimmed = trimmed.TrimEnd('.', ',', ';', ':', '!', '?');

        if ((trimmed.StartsWith('"') && trimmed.EndsWith('"') && trimmed.Length > 1) ||
            (trimmed.StartsWith('\'') && trimmed.EndsWith('\'') && trimmed.Length > 1))
        {
            trimmed = trimmed[1..^1].Trim();
        }

        return trimmed.TrimEnd('.', ',', ';', ':', '!', '?');
    }
}
