using Zaldaren;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using Zaldaren.Design;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.Agents;
using ElbeLia.AI.Chat.Dev;
using ElbeLia.AI.Chat.Errors;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Tools.DocumentationAndHelp;
using ElbeLia.AI.Chat.UI.ViewModel;
using ElbeLia.AI.Properties;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Model.AI;
using Zaldaren.Undo;
using Microsoft.VisualStudio.Threading;

namespace ElbeLia.AI.Chat;
using Agent = ElbeLia.AI.Chat.Agents.Agent;

internal sealed partial class ChatManager : IChatManager
{
    // Reroute a turn whose triage handed off twice from the same agent: ask fast triage again
    // with that agent excluded, so the user's request goes to a specialist instead of looping
    // back. Bounded to one reroute per turn via rerouteWithoutRepeatedAgentUsed. Returns false
    // when there is nothing to reroute or fast triage could not pick another agent.
    private async Task<bool> TryRerouteWithoutRepeatedAgentAsync(
        int sessionVersion,
        IChatControlViewModel chatControlViewModel,
        CancellationToken cancellationToken)
    {
        if (!retriageSameAgentHintActive || rerouteWithoutRepeatedAgentUsed || CurrentAgent is not { } repeatedAgent)
        {
            return false;
        }

        // Set before awaiting so a second call during or after this reroute cannot start another
        // one.
        rerouteWithoutRepeatedAgentUsed = true;

        var outcome = await RunFastTriageAsync(
                chatControlViewModel,
                sessionVersion,
                cancellationToken,
                preferCurrentAgentStickiness: false,
                excludedAgent: repeatedAgent)
            .ConfigureAwait(false);
        // Both SameAgent and a failed pick count as no reroute. The one-reroute flag stays set, so
        // this turn never retries the reroute.
        if (outcome != FastTriageRoutingOutcome.Switch)
        {
            return false;
        }

        // The hint was armed for the repeated agent; the rerouted agent must not inherit it.
        retriageSameAgentHintActive = false;
        retriageSameAgentHint = null;

        chatControlViewModel.HandleDebugMessage(new DebugItem(
            DebugItemType.GeneralMessage,
            repeatedAgent.Name + " handed off twice; re-triaged without it and switched to " + CurrentAgent?.Name + "."));
        return true;
    }

    // Remembers the handoff the agent just made, for fast triage and the Retriage success
    // return to use.
    private void RecordRetriageHandoff(ChatToolCall toolCall)
    {
        var handoff = RetriageHandoff.TryParse(CurrentAgent?.Name, toolCall.Function?.Arguments);

        // A Retriage call without its own "Done so far:" part inherits the previous one's
        // statement, so routing awareness does not fade after the first handoff.
        if (handoff?.RemainingRequest == null && lastRetriageHandoff?.RemainingRequest is { } remaining)
        {
            handoff = (handoff ?? new RetriageHandoff(CurrentAgent?.Name, null, null)) with { RemainingRequest = remaining };
        }

        // A parse failure with no earlier statement stores null, which clears any previous
        // handoff.
        lastRetriageHandoff = handoff;
    }

    // When another tool call in the response ran, restores the handoff recorded before the
    // response and returns true; otherwise returns false.
    private bool DeferHandoffUntilResultsSeen(bool otherToolRan, RetriageHandoff handoffBeforeResponse)
    {
        if (!otherToolRan)
        {
            return false;
        }

        // The handoff is rolled back so routing does not act on it before the agent has seen the
        // other tools' results.
        lastRetriageHandoff = handoffBeforeResponse;

        return true;
    }

    // Routing note telling the agent which part of the request is still left. Null when the
    // last Retriage handoff gave no remaining-work statement.
    private string BuildRemainingRequestNote()
    {
        string remainingRequest = lastRetriageHandoff?.RemainingRequest;
        if (remainingRequest == null)
        {
            return null;
        }

        return
            "[Internal routing note - not shown to user] Part of this request is already done. What is left: \"" +
            remainingRequest + "\". Do only that part. Do not mention routing, agents, specialists, or handoffs to the user.";
    }

    // Routing note for when fast triage re-picks the agent that just called Retriage. When the
    // handoff reason is known, it is quoted back; otherwise the generic message is used.
    private string BuildRetriageSameAgentHint()
    {
        string reason = lastRetriageHandoff?.Reason;
        if (reason == null)
        {
            return RetriageSameAgentHintMessage;
        }

        return "[Internal routing note - not shown to user] You handed this request off because \"" + reason +
               "\", and fast triage sent it back to you. Check your tools again: if they can do it, handle it, or ask the user one short question about details you need. If they really cannot, call Retriage once more with the reason; never use a tool for something it was not made for. Do not mention routing, agents, specialists, or handoffs to the user.";
    }

    // Grounds fast triage in the current focus (selected slide, scene, ...), built from the
    // provider context unless a probe override is set. Null when there is no focus line.
    private string BuildTriageFocusLine()
    {
        // The JSON override wins over the context override, and both win over the live provider. A
        // null context gives null JSON, which the builder is given as is.
        string focusContextJson = probeContextJsonOverride ??
            (probeContextOverride ?? contextProvider.GetStorylineContext(TriageFocusContextArgs))?.GetJson();

        string focusLine = TriageFocusLineBuilder.Build(focusContextJson);
        // An empty focus line is turned into null so callers only need to check for null.
        return focusLine is { Length: > 0 } ? focusLine : null;
    }

    // Attribution accessor. A missing record yields null.
    private string GetMessageAgentName(ChatMessage message)
    {
        return message is not null && messageRecords.TryGetValue(message, out var record)
            ? record.AgentName
            : null;
    }

    private SessionBrief BuildSessionBrief()
    {
        return SessionBriefBuilder.Build(
            allMessages,
            GetMessageAgentName,
            GetChangedProject);
    }

    internal bool TryAddMessageForTests(int sessionVersion, ChatMessage message)
    {
        return TryAddMessage(sessionVersion, message);
    }

    internal void AddMessagesForToolErrorForTests(
        int sessionVersion,
        ChatToolCall currentToolCall,
        IReadOnlyList<ChatToolCall> toolCalls)
    {
        AddMessagesForToolError(sessionVersion, currentToolCall, toolCalls, currentCallChangedProject: false);
    }

    private async Task<CompleteChatResult> FinishChatTurnAsync(
        string chatId,
        string startingAgentName,
        bool triaged,
        IUndoGroup undoGroup,
        HashSet<string> toolUndoNames,
        int contentLength,
        int toolCallCount,
        string toolTaskType,
        List<(ResponseType, string, bool)> responseTypes,
        bool shouldRestoreChatFocus,
        IChatControlViewModel chatControlViewModel,
        IDictionary<string, object> customPromptAnalytics)
    {
        if (undoGroup is { IsEmpty: false })
        {
            undoGroup.SetActionName(string.Format(
                Resources.UndoGroupBaseNameFormatString,
                string.Join(", ", toolUndoNames)));
        }

        var (responseType, generationType) = GetResponseAndGenerationTypes(responseTypes);

        // Emit completion event
        analyticsReporter.TrackResponseGeneratedEvent(
            chatId,
            contentLength,
            toolCallCount,
            toolTaskType ?? GetTaskType(),
            CurrentAgent?.TaskResourceType,
            responseType,
            responseTypes.Any(t => t.Item1 == ResponseType.Generation),
            generationType,
            customPromptAnalytics);

        if (shouldRestoreChatFocus)
        {
            await RestoreChatInputFocusAsync(chatControlViewModel).ConfigureAwait(false);
        }

        var switchOffer = pendingModeSwitchService.TakeConfirmedSwitch();
        return new CompleteChatResult
        {
            Agency = AgencyManager.CurrentAgency?.Name,
            StartingAgent = startingAgentName,
            EndingAgent = CurrentAgent?.Name,
            Triaged = triaged,
            ToolCallCount = toolCallCount,
            SwitchToModeId = switchOffer?.ModeId,
            FollowUpUserPrompt = switchOffer?.OriginalUserPrompt,
        };
    }

    private void LogToolCallArguments(
        IChatControlViewModel chatControlViewModel,
        ChatToolCall toolCall)
    {
        chatControlViewModel.HandleDebugMessage(new DebugItem(
            DebugItemType.ToolCall,
            $"{toolCall.ToolName} ({toolCall.Id})\nArgs: {toolCall.ToolArguments}"));

        using var argumentJson = JsonDocument.Parse(toolCall.ToolArguments);
        if (argumentJson.RootElement.TryGetProperty("jqQuery", out var jqQueryElement))
        {
            var query = jqQueryElement.GetString();
            if (!string.IsNullOrEmpty(query))
            {
                chatControlViewModel.HandleDebugMessage(new DebugItem(
                    DebugItemType.GeneralMessage,
                    "JQ Query: " + query));
            }
        }
    }

    private async Task RestoreChatInputFocusAsync(
        IChatControlViewModel chatControlViewModel)
    {
        // FocusTextBox touches WPF controls, which must be used on the UI thread.
        await jtf.SwitchToMainThreadAsync();
        // Yielding at ApplicationIdle lets pending layout and input work finish first, so the
        // focus call is not undone by whatever rendering the turn just triggered.
        await Dispatcher.Yield(DispatcherPriority.ApplicationIdle);
        chatControlViewModel.FocusTextBox(selectAll: false);
    }

    private void AddMessage(int sessionVersion, ChatMessage message)
    {
        if (!TryAddMessage(sessionVersion, message))
        {
            throw new OperationCanceledException();
        }
    }

    /// <summary>
    /// The agent is only changed for the current session. Writes from an older session's work are
    /// dropped.
    /// </summary>
    private bool TrySetCurrentAgent(int sessionVersion, Agent agent)
    {
        if (!IsCurrentSession(sessionVersion))
        {
            return false;
        }

        CurrentAgent = agent;

        return true;
    }

    private void SetCurrentAgent(int sessionVersion, Agent agent)
    {
        if (!TrySetCurrentAgent(sessionVersion, agent))
        {
            throw new OperationCanceledException();
        }
    }

    internal static string BuildSlideChangedWakeMessage(
        string slideId,
        ISlideBase slideBase)
    {
        // A blank or whitespace id is reported as the none-selected text rather than as an empty
        // value.
        var slideIdText = string.IsNullOrWhiteSpace(slideId) ? NoneSelected : slideId;

        // No resolved slide object to derive a kind from: keep the message without a kind label.
        if (slideBase is null)
        {
            return string.Format(
                CultureInfo.InvariantCulture,
                SlideChangedLegacyMessageFormatString,
                slideIdText);
        }

        // The kind label comes straight off the resolved slide object.
        var slideKind = ProjectModelHelper.GetSlideKind(slideBase);
        var kindText = CommonUtils.GetDescriptionAttribute(slideKind);

        return string.Format(
            CultureInfo.InvariantCulture,
            SlideChangedKindMessageFormatString,
            kindText,
            slideIdText);
    }

    private void SetLastSlideAndScene(int sessionVersion, string slideId, string sceneId)
    {
        // Checked before either field is written, so a stale session never leaves the slide and
        // the scene out of step.
        ThrowIfSessionStale(sessionVersion);
        lastSlideId = slideId;
        lastSceneId = sceneId;
    }

    private void ThrowIfSessionStale(int sessionVersion)
    {
        if (!IsCurrentSession(sessionVersion))
        {
            throw new OperationCanceledException();
        }
    }

    private bool IsCurrentSession(int sessionVersion)
    {
        return sessionVersion == chatSessionVersion;
    }

    private void SyncPendingHighlightOfferFromHistory()
    {
        pendingHighlightOffer = HighlightConfirmationFastPath.TryCreatePendingOfferFromHistory(allMessages);
    }

    private string GetTaskType()
    {
        return CurrentAgent != null ? CurrentAgent.TaskType : "triage";
    }

    private static (string ResponseType, string GenerationType) GetResponseAndGenerationTypes(
        List<(ResponseType Type, string Data, bool WasSuccessful)> responseTypes)
    {
        var responseType = ResponseType.Conversation;
        // Non-generation turns always report the generation type "conversation", even for updates
        // and launches.
        var generationType = nameof(ResponseType.Conversation).ToLowerInvariant();
        var generationSuccessful = true;

        // Precedence is Generation over Update over Launch over Conversation: only the highest
        // type present decides the label and the success flag, and entries of lower types are
        // ignored.
        if (responseTypes.Any(t => t.Type == ResponseType.Generation))
        {
            responseType = ResponseType.Generation;
            generationSuccessful = responseTypes
                .Where(t => t.Type == ResponseType.Generation)
                .All(t => t.WasSuccessful);
            // Only the first generation entry's data names the generation type, so a turn that
            // generated "quiz" then "slide" reports "quiz:generate". A null data value gives
            // ":generate".
            generationType = responseTypes
                                 .Where(t => t.Type == ResponseType.Generation)
                                 .Select(t => t.Data)
                                 .FirstOrDefault() + ":generate";
        }
        else if (responseTypes.Any(t => t.Type == ResponseType.Update))
        {
            responseType = ResponseType.Update;
            generationSuccessful = responseTypes
                .Where(t => t.Type == ResponseType.Update)
                .All(t => t.WasSuccessful);
        }
        else if (responseTypes.Any(t => t.Type == ResponseType.Launch))
        {
            responseType = ResponseType.Launch;
            generationSuccessful = responseTypes
                .Where(t => t.Type == ResponseType.Launch)
                .All(t => t.WasSuccessful);
        }

        return (
            (responseType.ToString().ToRubyCase() + (generationSuccessful ? string.Empty : "_failure")),
            generationType);
    }

    // Replaces the content of the most recent assistant message in the given history with the
    // final bubble text. Blank bubble text leaves the history unchanged.
    private static void TryCommitAssistantBubbleToHistory(IList<ChatMessage> messages, string bubbleMarkdown)
    {
        if (string.IsNullOrWhiteSpace(bubbleMarkdown))
        {
            return;
        }

        // Searches from the end: only the newest assistant message is overwritten. Earlier ones
        // are kept, and with no assistant message nothing changes.
        for (var i = messages.Count - 1; i >= 0; i--)
        {
            if (messages[i].Role == ChatMessageRole.Assistant)
            {
                messages[i].Content = bubbleMarkdown;

                return;
            }
        }
    }

    // Removes a Retriage tool call from allMessages. Stale sessions are ignored.
    private void RemoveRetriageToolCall(int sessionVersion, string toolCallId)
    {
        if (!IsCurrentSession(sessionVersion))
        {
            return;
        }

        // LastOrDefault picks the newest message holding that id, in case an id appears more than
        // once.
        var owningMessage = allMessages.LastOrDefault(message =>
            message.ToolCalls?.Exists(toolCall => toolCall.Id == toolCallId) == true);

        if (owningMessage is null)
        {
            return;
        }

        // Every call with the id is removed from that message, not just the first.
        owningMessage.ToolCalls.RemoveAll(toolCall => toolCall.Id == toolCallId);

        // If the assistant message carried no text either, leave nothing behind; otherwise keep
        // the message for its text and any remaining tool calls.
        if (string.IsNullOrEmpty(owningMessage.Content) && owningMessage.ToolCalls.Count == 0)
        {
            allMessages.Remove(owningMessage);
        }
    }

    private void BeginTurnModeSwitchState(bool isModeSwitchRetry)
    {
        // Offers from the previous turn are dropped. A retry after a mode switch also blocks
        // confirmations, so the retry cannot offer a switch again.
        pendingModeSwitchService.Clear();
        if (isModeSwitchRetry)
        {
            pendingModeSwitchService.BlockConfirmationsForTurn();
        }
    }

    // Last chance for a constrained triage mode: hand the turn to the mode's Mode Guide agent.
    // Once per turn; skipped when Mode Guide is already the current agent.
    private bool TryHandOffToModeGuide(
        int sessionVersion,
        IChatControlViewModel chatControlViewModel,
        bool hasStandingModeSwitchOfferForTurn)
    {
        if (modeGuideHandoffUsed)
        {
            return false;
        }

        var agency = AgencyManager.CurrentAgency;
        if (agency?.IsConstrainedTriageMode != true)
        {
            return false;
        }

        var modeGuideAgent = agency.ModeGuideAgent;
        // Handing Mode Guide to itself would only repeat the same dead end.
        if (modeGuideAgent == null || Agency.IsModeGuideAgent(CurrentAgent))
        {
            return false;
        }

        // Throws cancellation when the session went stale. In that case no flags have been set
        // yet.
        SetCurrentAgent(sessionVersion, modeGuideAgent);

        // Mode Guide owns the whole turn; the Retriage hint must not bounce it back, and the
        // handoff cannot run twice.
        modeGuideHandoffUsed = true;
        retriageSameAgentHintActive = false;

        // With a standing mode-switch offer Mode Guide gets the routed hint; otherwise it gets the
        // dead-end hint and confirmations are blocked for this turn.
        retriageSameAgentHint = hasStandingModeSwitchOfferForTurn
            ? ModeGuideRoutedHintMessage
            : ModeGuideDeadEndHintMessage;

        if (!hasStandingModeSwitchOfferForTurn)
        {
            pendingModeSwitchService.BlockConfirmationsForTurn();
        }

        chatControlViewModel.HandleDebugMessage(new DebugItem(
            DebugItemType.GeneralMessage,
            "No in-mode specialist handled the request; handing off to Mode Guide."));

        return true;
    }

    // Hands the turn to Mode Guide and resets the loop state. Returns true when the caller
    // should restart its loop iteration.
    private bool TryHandOffToModeGuideAndReset(
        int sessionVersion,
        IChatControlViewModel chatControlViewModel,
        bool hasStandingModeSwitchOfferForTurn,
        ref bool skipTriage,
        ref int callCount)
    {
        if (!TryHandOffToModeGuide(
                sessionVersion,
                chatControlViewModel,
                hasStandingModeSwitchOfferForTurn))
        {
            return false;
        }

        // The caller restarts with the new agent directly and with a fresh call budget; running
        // triage again would route away from Mode Guide.
        skipTriage = true;
        callCount = 0;
        return true;
    }

    private bool TryWithholdRetriageAtDeadEnd(
        IChatControlViewModel chatControlViewModel,
        ref bool skipTriage,
        ref int callCount)
    {
        // Once per turn. Without an agent there is no one to continue, so the caller must take
        // another exit.
        if (retriageWithheldForTurn || CurrentAgent == null)
        {
            return false;
        }

        retriageWithheldForTurn = true;
        retriageSameAgentHintActive = false;
        // The fallback-and-help agent gets its own dead-end wording; every other agent gets the
        // general one.
        retriageSameAgentHint = Agency.IsFallbackAndHelpAgent(CurrentAgent)
            ? FallbackRoutingDeadEndHintMessage
            : RoutingDeadEndHintMessage;
        skipTriage = true;
        callCount = 0;
        chatControlViewModel.HandleDebugMessage(new DebugItem(
            DebugItemType.GeneralMessage,
            "Routing dead end; " + CurrentAgent.Name + " continues with Retriage withheld."));

        return true;
    }

    // Arms the one-shot routed hint whenever the current agent is Mode Guide and no hint is
    // pending. A pending hint is kept rather than overwritten.
    private void ArmModeGuideRoutedHint()
    {
        if (Agency.IsModeGuideAgent(CurrentAgent) && string.IsNullOrEmpty(retriageSameAgentHint))
        {
            retriageSameAgentHint = ModeGuideRoutedHintMessage;
        }
    }

    private bool TryRecoverFromBlankTurn(
        bool turnHasVisibleOutput,
        ref bool blankTurnRecoveryAttempted,
        ref bool skipTriage,
        ref int callCount)
    {
        // Recovery is tried only once per turn, and only when nothing visible was produced.
        if (turnHasVisibleOutput || blankTurnRecoveryAttempted)
        {
            return false;
        }

        blankTurnRecoveryAttempted = true;
        // Overwrites any pending hint, so the retry is told only that its turn produced nothing.
        retriageSameAgentHint = TurnProducedNoOutputHintMessage;
        skipTriage = true;
        callCount = 0;

        return true;
    }

    private async Task<int> ShowRetriageFailureMessageAsync(
        int sessionVersion,
        IChatControlViewModel chatControlViewModel,
        CancellationToken cancellationToken,
        bool routingFailure = false)
    {
        var message = routingFailure
            ? ErrorMessages.RetriageRoutingError
            : ErrorMessages.RetriageLimitError;
        await chatControlViewModel.SetCurrentAssistantMessageAsync(
            message,
            cancellationToken).ConfigureAwait(false);
        // The result is ignored: on a stale session the text is still shown but is not added to
        // the history.
        TryAddMessage(
            sessionVersion,
            ChatMessage.CreateAssistantMessage(message));
        // The length feeds the turn's content-length analytics.
        return message.Length;
    }

    private async Task<FastTriageRoutingOutcome> RunFastTriageAsync(
        IChatControlViewModel chatControlViewModel,
        int sessionVersion,
        CancellationToken cancellationToken,
        bool preferCurrentAgentStickiness = true,
        Agent excludedAgent = null)
    {
        if (AgencyManager.CurrentAgency is { } currentAgency &&
            !FastTriage.GetTriageEligibleAgents(currentAgency).Any())
        {
            // No agent in the current mode can be triaged to, so the classifier call is skipped.
            chatControlViewModel.HandleDebugMessage(new DebugItem(
                DebugItemType.GeneralMessage,
                "Fast triage skipped: no agents available for the current mode."));
            return FastTriageRoutingOutcome.Empty;
        }

        var previousAgentName = CurrentAgent?.Name;

        var selectedAgentName = await fastTriage.CheckAgentAsync(
                CurrentAgent,
                allMessages,
                chatControlViewModel,
                cancellationToken,
                preferCurrentAgentStickiness,
                BuildSessionBrief(),
                preferCurrentAgentStickiness ? null : lastRetriageHandoff,
                excludedAgent,
                BuildTriageFocusLine())
            .ConfigureAwait(false);

        var selectedAgent = FastTriage.MatchAgent(AgencyManager.CurrentAgency, selectedAgentName);

        // Guard: if fast triage chose the excluded agent anyway, treat it as "no pick".
        if (excludedAgent != null && string.Equals(selectedAgent?.Name, excludedAgent.Name, StringComparison.OrdinalIgnoreCase))
        {
            chatControlViewModel.HandleDebugMessage(new DebugItem(
                DebugItemType.GeneralMessage,
                "Fast triage chose excluded agent " + excludedAgent.Name + "; ignoring it"));
            selectedAgent = null;
            selectedAgentName = null;
        }

        FastTriageRoutingOutcome outcome;
        if (selectedAgent != null)
        {
            SetCurrentAgent(sessionVersion, selectedAgent);
            // Mode Guide gets its routed hint whenever fast triage picks it.
            ArmModeGuideRoutedHint();
            // Same means triage confirmed the previous agent. Callers use it to tell a loop
            // from a real switch.
            outcome = string.Equals(selectedAgent.Name, previousAgentName, StringComparison.OrdinalIgnoreCase)
                ? FastTriageRoutingOutcome.Same
                : FastTriageRoutingOutcome.Switch;

            chatControlViewModel.HandleDebugMessage(new DebugItem(
                DebugItemType.GeneralMessage,
                "Fast triage selected " + selectedAgent.Name));
        }
        else if (!string.IsNullOrWhiteSpace(selectedAgentName))
        {
            outcome = FastTriageRoutingOutcome.Unknown;

            chatControlViewModel.HandleDebugMessage(new DebugItem(
                DebugItemType.GeneralMessage,
                "Fast triage ignored unknown agent '" + selectedAgentName + "'"));
        }
        else
        {
            outcome = FastTriageRoutingOutcome.Empty;
        }

        chatControlViewModel.HandleDebugMessage(new DebugItem(
            DebugItemType.TriageResult,
            $"Fast triage routing outcome {outcome.ToString().ToLowerInvariant()}; previous={previousAgentName}; response={selectedAgentName}; selected={selectedAgent?.Name ?? previousAgentName}"));

        return outcome;
    }
}
