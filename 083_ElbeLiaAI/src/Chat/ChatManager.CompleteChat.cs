/*
 * Runs one user turn of the chat. It first records any slide, scene or undo/redo change as one
 * synthetic user line, then adds the real prompt and opens an undo group on the main thread. A
 * pending highlight offer may finish the turn early through a fast path. Otherwise a loop triages
 * to an agent, builds and sends a request (streamed or not), appends the assistant reply, runs its
 * tool calls in order and either sends results back, re-routes on a Retriage call, or stops. The
 * session version captured at the start is rechecked after awaits, and fields such as
 * pendingHighlightOffer, retriageSameAgentHint and lastRetriageHandoff carry state between turns
 * and helper calls. Every normal exit goes through FinishChatTurnAsync with the counters gathered
 * here.
 */
using System;
using Zaldaren.Diagnostics;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.Dev;
using ElbeLia.AI.Chat.Tools;
using ElbeLia.AI.Chat.Tools.DocumentationAndHelp;
using ElbeLia.AI.Chat.Tools.DocumentationAndHelp.Args;
using ElbeLia.AI.Chat.Tools.Utilities;
using ElbeLia.AI.Chat.UI.ViewModel;
using ElbeLia.AI.Utils;
using Zaldaren.ThreeSixty.Model.AI;
using Microsoft.VisualStudio.Threading;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.AI.Chat
{
    internal sealed partial class ChatManager : IChatManager
    {
        /// <summary>
        /// Processes a complete chat cycle, including task determination, API interaction, tool execution, and state updates.
        /// This is the core orchestration method that handles the full AI assistant interaction loop.
        /// </summary>
        /// <param name="chatControlViewModel">The view model representing the chat control. Used for UI updates, progress
        /// reporting, and rendering chat messages.</param>
        /// <param name="chatId">The identifier of the chat, used for analytics.</param>
        /// <param name="userPrompt">The text of the user's prompt to be sent to the AI assistant. Cannot be null or empty.</param>
        /// <param name="cancellationToken">A cancellation token that can be used to cancel the chat completion operation before it finishes.</param>
        /// <returns>A task that represents the asynchronous chat completion operation. The task result contains the outcome
        /// of the turn, or null when no agent was available.</returns>
        public async Task<CompleteChatResult?> CompleteChatAsync(
            string chatId,
            string userPrompt,
            IChatControlViewModel chatControlViewModel,
            IReadOnlyList<byte[]>? imageAttachments = null,
            bool skipInitialTaskLaunchAnalytics = false,
            IDictionary<string, object>? customPromptAnalytics = null,
            bool skipTriageForKnownAgent = false,
            bool isModeSwitchRetry = false,
            ElbeLia.AI.Chat.Context.ChatTurnContext? turnContext = null,
            CancellationToken cancellationToken = default)
        {
            // Moves the continuation onto a thread-pool thread before any history, analytics or
            // network work starts, so none of it runs on the thread that called the method.
            await TaskScheduler.Default;
            AgencyManager.ClearPreviousAgentName();

            // Local snapshot of the session version. It is passed to every history write,
            // staleness check and IsCurrentSession call below, so a turn whose session changed
            // during an await stops or skips its writes.
            var chatSessionVersion = this.chatSessionVersion;
            // Taken before triage can change CurrentAgent, so FinishChatTurnAsync receives the
            // agent that was active when the turn began.
            string? previousAgentName = CurrentAgent?.Name;
            // Set to true only after RunFastTriageAsync actually runs in the loop. The highlight
            // fast path finishes with a literal false instead.
            var handedOffToAgencyClassifier = false;
            // Ensures ReportFirstToolCall fires once per turn, even when the loop makes several
            // model calls that each return tool calls.
            var firstToolCallReported = false;

            // Retriage switches allowed per user turn.
            const int MaxRetriageSwitchesPerUserTurn = 2;

            // An unselected slide or scene becomes an empty key, which the change checks below
            // compare against the last recorded ids.
            string slideUniqueKeyAfter =
                storylineContext.CurrentSlideBase?.UniqueKey ?? string.Empty;
            string sceneUniqueKeyAfter =
                storylineContext.CurrentScene?.UniqueKey ?? string.Empty;
            // Read before anything is added this turn, so it is true only when earlier turns left
            // messages. It gates both the undo/redo wake line and the task-launch analytics.
            var hasExistingChatMessages = allMessages.Count > 0;
            // Build a single optional [SYSTEM] line for slide / scene changes (separate blocks used to duplicate).
            var slideChanged = lastSlideId != string.Empty && slideUniqueKeyAfter != lastSlideId;
            // A change counts only when a previous id was recorded. For example, lastSceneId "A"
            // and no scene now gives true, and the message names NoneSelected. An empty
            // lastSceneId never counts, whatever the current key is.
            var sceneChanged = lastSceneId != string.Empty && sceneUniqueKeyAfter != lastSceneId;
            // Capacity 3 matches the three possible parts: slide, scene and undo/redo.
            var contextChangeParts = new List<string>(capacity: 3);

            if (slideChanged)
            {
                // The slide part is built from both the new key and the current slide object.
                contextChangeParts.Add(
                    BuildSlideChangedWakeMessage(
                        slideUniqueKeyAfter,
                        storylineContext.CurrentSlideBase));
            }

            if (sceneChanged)
            {
                // A blank or whitespace scene key is reported as NoneSelected rather than as an
                // empty value in the format string.
                contextChangeParts.Add(
                    string.Format(
                        SceneChangedMessageFormatString,
                        string.IsNullOrWhiteSpace(sceneUniqueKeyAfter) ? NoneSelected : sceneUniqueKeyAfter));
            }

            // Called before the empty-chat check, so it runs on every turn whether or not the wake
            // line is used afterwards.
            bool undoRedoChanged = chatUndoRedoWakeTracker.TryConsumeWakePrompt();

            // Skip on empty chat so session-boot undo state adds no wake line.
            if (hasExistingChatMessages && undoRedoChanged)
            {
                // Added only when the chat already had messages and the tracker reported an
                // undo/redo change.
                contextChangeParts.Add(UndoRedoWakeMessage);
            }

            // All parts go into one user-role message with a single space between them. It is
            // written before the real prompt, so the model reads the context change first.
            if (contextChangeParts.Count > 0)
            {
                string syntheticLine = string.Join(' ', contextChangeParts);

                TryAddMessage(
                    chatSessionVersion,
                    ChatMessage.CreateUserMessage(syntheticLine));
                chatControlViewModel.HandleDebugMessage(new DebugItem(DebugItemType.UserPrompt, syntheticLine));
            }

            // The real prompt, with any images, follows the synthetic line. SetLastSlideAndScene
            // then stores the current keys, which the next turn compares against.
            AddMessage(chatSessionVersion, BuildUserChatMessage(userPrompt, imageAttachments));
            SetLastSlideAndScene(chatSessionVersion, slideUniqueKeyAfter, sceneUniqueKeyAfter);
            chatControlViewModel.HandleDebugMessage(new DebugItem(DebugItemType.UserPrompt, userPrompt));

            // Stops here if the session was replaced while the messages above were being added.
            ThrowIfSessionStale(chatSessionVersion);

            // The first prompt of a chat counts as a task launch.
            if (!hasExistingChatMessages && !skipInitialTaskLaunchAnalytics)
            {
                // Only the first prompt of a chat is reported as a launch. Callers that already
                // reported the launch pass skipInitialTaskLaunchAnalytics to avoid a second event.
                analyticsReporter.TrackAiTaskLaunched(null, null, ChatSidebar);
            }

            // Track the user's initial prompt submission
            analyticsReporter.TrackPromptSubmittedEvent(chatId, userPrompt.Length, GetTaskType(), CurrentAgent?.TaskResourceType, customPromptAnalytics);

            // Rechecked after the analytics calls and before the main-thread undo grouping call.
            ThrowIfSessionStale(chatSessionVersion);

            // The using declaration keeps the group open until the method exits, which is after
            // FinishChatTurnAsync completes. Every tool edit in every loop pass of this turn,
            // including the fast path, therefore shares one undo group.
            using var undoGroup =
                await undoManagerProvider
                    .UndoManager
                    .BeginUndoGroupingOnMainAsync("CompleteChatAsync")
                    .ConfigureAwait(false);

            // The await above may have taken time on the main thread, so the session is checked
            // again before any turn state is touched.
            ThrowIfSessionStale(chatSessionVersion);

            // A set, so two tools that report the same undo action name add it only once.
            var undoActionNames = new HashSet<string>();
            // When true, the first loop pass skips RunFastTriageAsync and keeps the current agent.
            // The flag is cleared after that first check, and later passes skip triage only where
            // a branch sets it again before continue.
            var skipTriage = TakePendingReplyTriageSkip() || skipTriageForKnownAgent;
            string? taskType = null;
            // Adds up content length in characters, together with the values returned by
            // ShowRetriageFailureMessageAsync, and passes the total to FinishChatTurnAsync.
            var totalOutputTokens = 0;
            var toolCallCount = 0;
            // Incremented before each request and passed to BuildChatRequestAsync. Agent switches,
            // hints and recoveries reset it to 0, so counting restarts for the new routing.
            var modelCallCount = 0;
            // Counts agent switches for this turn only. RetriageLoopPolicy compares it with
            // MaxRetriageSwitchesPerUserTurn, which is 2.
            var retriageSwitchCount = 0;
            var chatWasSuccessful = false;
            // Passed by ref to TryRecoverFromBlankTurn, which uses it to carry its own state
            // across loop passes.
            var retryWithoutRepeatedAgentAttempted = false;

            // Reset per-turn routing state. Nested chats call CompleteChatAsync on the same
            // ChatManager, so state from a nested turn must not leak into this one.
            ResetTurnRoutingState();
            BeginTurnModeSwitchState(isModeSwitchRetry);

            var restoreChatFocus = false;
            // One entry per executed tool (response type, task resource type, success), reported
            // at finish.
            List<(ElbeLia.AI.Analytics.ResponseType Type, string? TaskResourceType, bool Success)> toolExecutions = [];
            // The offer moves into a local and the field is cleared, so nested turns do not see
            // it. It is written back to the field on cancellation, or when no agent is available
            // after the fast path.
            var pendingHighlightOffer = this.pendingHighlightOffer;
            this.pendingHighlightOffer = null;
            // TakeArmedOffer consumes any armed offer. Only whether one existed is kept, and that
            // is passed to the mode-guide handoff helpers.
            var armedModeOfferAtTurnStart = pendingModeSwitchService.TakeArmedOffer() != null;
            // May be null, so every use goes through the null-conditional operator.
            var activityReporter = chatControlViewModel.CreateActivityReporter();

            try
            {
                HighlightRibbonToolArgs? highlightArgs = null;

                // A fast path is possible only when the previous turn left a highlight offer.
                // TryPrepareAsync decides from the new prompt whether to use it.
                if (pendingHighlightOffer != null)
                {
                    highlightArgs =
                        await HighlightConfirmationFastPath.TryPrepareAsync(
                                pendingHighlightOffer,
                                userPrompt,
                                highlightIntentClassifier,
                                chatControlViewModel,
                                cancellationToken)
                            .ConfigureAwait(false);
                }

                if (highlightArgs != null)
                {
                    // Runs the highlight tool directly, with the same undo group and accumulators
                    // as the main loop.
                    HighlightConfirmationFastPathExecution? highlightFastPathExecution =
                        await TryExecuteHighlightConfirmationFastPathAsync(
                                highlightArgs,
                                chatControlViewModel,
                                undoGroup,
                                undoActionNames,
                                toolExecutions,
                                chatSessionVersion,
                                activityReporter,
                                cancellationToken)
                            .ConfigureAwait(false);

                    // Without an agent the turn ends with null and skips FinishChatTurnAsync. The
                    // offer is put back only if this session is still current.
                    if (CurrentAgent == null)
                    {
                        if (IsCurrentSession(chatSessionVersion))
                        {
                            this.pendingHighlightOffer = pendingHighlightOffer;
                        }

                        return null;
                    }

                    // The execution result may be null. Its counts and focus flag are merged only
                    // when it is present.
                    if (highlightFastPathExecution is { } execution)
                    {
                        toolCallCount += execution.ToolCallCount;
                        taskType = execution.ToolTaskType;
                        restoreChatFocus |= execution.ShouldRestoreChatFocus;

                        if (execution.Succeeded)
                        {
                            ThrowIfSessionStale(chatSessionVersion);
                            // Clearing the local matters because FinishChatTurnAsync runs inside
                            // the try: a cancellation there must not restore an offer that was
                            // already used.
                            pendingHighlightOffer = null;

                            // Passes false for the triage handoff because no triage ran on this
                            // path.
                            return await FinishChatTurnAsync(
                                    chatId,
                                    previousAgentName,
                                    false,
                                    undoGroup,
                                    undoActionNames,
                                    totalOutputTokens,
                                    toolCallCount,
                                    taskType,
                                    toolExecutions,
                                    restoreChatFocus,
                                    chatControlViewModel,
                                    customPromptAnalytics)
                                .ConfigureAwait(false);
                        }
                    }

                    // The fast path did not succeed, so the offer is dropped from the field and
                    // the prompt goes through the normal loop. The local copy stays set, so a
                    // later cancellation still restores it.
                    this.pendingHighlightOffer = null;
                }

                // Each pass makes one model call. Continue sends another request, possibly to a
                // different agent. Break ends the turn normally.
                while (true)
                {
                    activityReporter?.Report(ChatActivity.Thinking);

                    if (!skipTriage)
                    {
                        // Triage may change CurrentAgent. This is the first-pass routing, unlike
                        // the later call made after a Retriage tool call.
                        await RunFastTriageAsync(
                                chatControlViewModel,
                                chatSessionVersion,
                                cancellationToken,
                                true,
                                null)
                            .ConfigureAwait(false);
                        handedOffToAgencyClassifier = true;
                    }
                    // Reset after the check, so the skip applies only to the pass right after the
                    // branch that set it.
                    skipTriage = false;

                    // With no agent, the mode guide is tried first and the agency fallback agent
                    // second. The fallback can itself be null, and that case is caught after the
                    // response arrives.
                    if (CurrentAgent == null && !TryHandOffToModeGuide(chatSessionVersion, chatControlViewModel, armedModeOfferAtTurnStart))
                    {
                        chatControlViewModel.HandleDebugMessage(new DebugItem(DebugItemType.Error, "The current agent is null. Setting to fallback."));
                        SetCurrentAgent(chatSessionVersion, AgencyManager.CurrentAgency?.FallbackAgent);
                    }

                    ThrowIfSessionStale(chatSessionVersion);

                    // Counted before the request, so the first request of a routing has count 1.
                    modelCallCount++;

                    // The third argument is the negation of the shared retriageWithheldForTurn
                    // field, which is set outside this method.
                    var (effectiveMessages, completionOptions) = await BuildChatRequestAsync(CurrentAgent, chatControlViewModel, !retriageWithheldForTurn, modelCallCount, turnContext).ConfigureAwait(false);

                    // The options built for the agent decide between modes. Only the streaming
                    // call receives the view model's Progress.
                    var isStreaming = completionOptions.Stream;
                    ChatCompletion aiConnectResponse;

                    if (isStreaming)
                    {
                        aiConnectResponse = await aiConnect.CompleteChatStreamingAsync(
                                effectiveMessages,
                                completionOptions,
                                chatControlViewModel.Progress,
                                cancellationToken)
                            .ConfigureAwait(false);
                    }
                    else
                    {
                        aiConnectResponse = await aiConnect.CompleteChatAsync(
                            effectiveMessages,
                            completionOptions,
                            cancellationToken).ConfigureAwait(false);
                    }

                    // Recheck right after the network call and before the response is logged or
                    // added to history.
                    ChatCompletion safeChatCompletion = aiConnectResponse;
                    ThrowIfSessionStale(chatSessionVersion);

                    chatControlViewModel.HandleDebugMessage(new DebugItem(DebugItemType.RawData, $"REQUEST: {safeChatCompletion.RawRequest}"));

                    if (isStreaming)
                    {
                        // Only streaming responses carry a raw stream to log.
                        chatControlViewModel.HandleDebugMessage(new DebugItem(DebugItemType.RawData, $"STREAM: {safeChatCompletion.RawStream}"));
                    }

                    chatControlViewModel.HandleDebugMessage(new DebugItem(DebugItemType.RawData, $"RESPONSE: {safeChatCompletion.RawResponse}"));

                    if (safeChatCompletion.Usage != null)
                    {
                        chatControlViewModel.HandleDebugMessage(new DebugItem(DebugItemType.TokenUsage, safeChatCompletion.Usage.ToString()!));
                    }

                    // Add message with content and optional tool calls
                    AddMessage(chatSessionVersion, ChatMessage.CreateAssistantMessage(safeChatCompletion.Content, safeChatCompletion.ToolCalls));

                    // Accumulate the output length
                    totalOutputTokens += (safeChatCompletion.Content?.Length ?? 0);
                    // The count includes Retriage tool calls, even though those are removed from
                    // history below.
                    toolCallCount += safeChatCompletion.ToolCalls.Count;

                    // Reports once, on the first response of the turn that has any tool call.
                    if (!firstToolCallReported && safeChatCompletion.ToolCalls.Count > 0)
                    {
                        chatControlViewModel.ReportFirstToolCall();
                        firstToolCallReported = true;
                    }

                    // Check if the assistant's response contains content.
                    if (!string.IsNullOrEmpty(safeChatCompletion.Content))
                    {
                        // We only set it early if it's non-streaming, because we otherwise don't know
                        // the message id, and the streaming function will do it at the end.
                        if (!isStreaming && !string.IsNullOrEmpty(safeChatCompletion.Id))
                        {
                            // A streamed reply gets its completion id from the streaming path, so
                            // it is set here only for non-streaming replies with a non-empty id.
                            chatControlViewModel.SetCurrentCompletionId(safeChatCompletion.Id);
                        }

                        // Visible text marks the turn as successful, and so does a tool result
                        // shown in the UI further down.
                        chatControlViewModel.HandleMessageReceived(safeChatCompletion.Content);
                        chatControlViewModel.HandleDebugMessage(
                            new DebugItem(DebugItemType.AssistantResponse, safeChatCompletion.Content));
                        chatWasSuccessful = true;
                    }

                    // Handle finish reasons and terminate the conversation when necessary.
                    CheckForUnexpectedFinishReason(safeChatCompletion.FinishReason);

                    // A Stop finish ends tool processing for this response. For example, an empty
                    // first reply leaves chatWasSuccessful false; the loop retries if
                    // TryRecoverFromBlankTurn allows it, and otherwise shows the failure message
                    // and stops.
                    if (safeChatCompletion.FinishReason == ChatFinishReason.Stop)
                    {
                        if (TryRecoverFromBlankTurn(chatWasSuccessful, ref retryWithoutRepeatedAgentAttempted, ref skipTriage, ref modelCallCount))
                        {
                            continue;
                        }

                        if (!chatWasSuccessful)
                        {
                            totalOutputTokens += await ShowRetriageFailureMessageAsync(chatSessionVersion, chatControlViewModel, cancellationToken, false).ConfigureAwait(false);
                        }

                        break;
                    }

                    // Per-response flags, reset on every loop pass.
                    var returnResultsToAgent = false;
                    var retriageToolCalled = false;
                    var toolUiReplacedAssistantText = false;
                    // Snapshot taken before this response's tool calls are handled, so
                    // DeferHandoffUntilResultsSeen receives the value from before any
                    // RecordRetriageHandoff call in this pass.
                    var lastRetriageHandoff = this.lastRetriageHandoff;
                    var didToolWork = false;

                    // The fallback agent can also be null. In that case the turn ends with null
                    // and skips FinishChatTurnAsync.
                    if (CurrentAgent == null)
                    {
                        return null;
                    }

                    // Tool calls run one at a time, in the order the model listed them. An
                    // exception stops the remaining calls.
                    foreach (var toolCall in safeChatCompletion.ToolCalls)
                    {
                        ThrowIfSessionStale(chatSessionVersion);

                        // Capture project state BEFORE this tool call executes.
                        var stateBeforeTool = ReadProjectStateBeforeToolCall();
                        // Stays null until the tool has returned. The catch block uses this to
                        // choose how to decide whether the project changed.
                        Guid? stateAfterToolCall = null;

                        try
                        {
                            // Retriage is not executed as a tool. It is recorded, its call is
                            // removed from history by id, and it gets no tool result message.
                            if (toolCall.ToolName.Equals(RetriageToolName,
                                        StringComparison.OrdinalIgnoreCase))
                            {
                                RecordRetriageHandoff(toolCall);
                                RemoveRetriageToolCall(chatSessionVersion, toolCall.Id);
                                retriageToolCalled = true;
                                continue;
                            }

                            // Log the tool call with formatted arguments
                            LogToolCallArguments(chatControlViewModel, toolCall);

                            // A tool missing from the current agent is logged and then thrown. The
                            // catch block below writes the error messages before the exception
                            // leaves the method.
                            var agentTool = GetAgentTool(toolCall.ToolName);
                            var tool = agentTool?.Tool;

                            if (agentTool == null || tool == null)
                            {
                                chatControlViewModel.HandleDebugMessage(
                                    new DebugItem(DebugItemType.Error,
                                        $"Tool '{toolCall.ToolName}' not found for agent '{CurrentAgent?.Name}'!"));
                                throw new Exception();
                            }

                            // Makes the streamed assistant text be committed to history once all
                            // calls of this response are processed.
                            if (tool is IToolCommitsAssistantBubbleToHistory)
                            {
                                toolUiReplacedAssistantText = true;
                            }

                            // Collect undo action names for this turn.
                            if (tool is ISupportUndo supportUndo)
                            {
                                undoActionNames.Add(supportUndo.UndoActionName);
                            }

                            // Execute the tool call and add the result to the chat
                            var result = await ExecuteToolCallAsync(tool, toolCall, undoGroup, activityReporter, turnContext, cancellationToken)
                                .ConfigureAwait(false);

                            // The project state read before and after is compared. Any difference
                            // marks the call as having changed the project.
                            stateAfterToolCall = ReadProjectState();
                            bool toolChangedProjectState = stateAfterToolCall != stateBeforeTool;

                            // Returns to a thread-pool thread, whichever thread the tool call
                            // finished on.
                            await TaskScheduler.Default;

                            // The agent became null while the tool ran. This call still gets its
                            // real result, the rest of the list gets error results, and the turn
                            // ends with null.
                            if (CurrentAgent == null)
                            {
                                // The call that ran keeps its own result; the calls after it are
                                // answered as not executed.
                                TryAddToolResultMessage(chatSessionVersion, toolCall.Id,
                                    tokenReplacer.ReplaceTokens(JsonHelper.SerializeToJson(result?.ToolResponse)),
                                    toolChangedProjectState, out _, stateAfterToolCall);
                                AddMessagesForToolError(
                                    chatSessionVersion,
                                    toolCall,
                                    safeChatCompletion.ToolCalls,
                                    toolChangedProjectState,
                                    stateAfterToolCall);
                                return null;
                            }

                            // A grouped result is shown only when it succeeds. Any other non-null
                            // result is shown if the view model accepts it. A null result shows
                            // nothing.
                            switch (result)
                            {
                                // Result was grouped, so we manage the feedback messages.
                                case IToolGroupedResult:
                                    if (result.IsSuccessful)
                                    {
                                        await chatControlViewModel.AddToGroupedResultAsync(result, undoGroup)
                                            .ConfigureAwait(false);
                                        // The cancellable 100 ms pause means a cancellation here
                                        // reaches the OperationCanceledException handler.
                                        await Task.Delay(100, cancellationToken).ConfigureAwait(false);
                                        chatWasSuccessful = true;
                                    }

                                    break;
                                case not null:
                                    if (chatControlViewModel.CanShowToolResult(result))
                                    {
                                        await chatControlViewModel.SetToolResultAsync(result, undoGroup)
                                            .ConfigureAwait(false);
                                        chatWasSuccessful = true;
                                    }

                                    break;
                            }

                            if (tool is IRestoresChatFocus)
                            {
                                restoreChatFocus = true;
                            }

                            // Track tool execution in analytics
                            toolExecutions.Add((tool.ResponseType, CurrentAgent?.TaskResourceType, result?.IsSuccessful ?? false));

                            // Remembers the agent, so the next user message can be routed back to
                            // it.
                            if (result != null && result.AwaitsUserReply)
                            {
                                pendingReplyAgentName = CurrentAgent?.Name;
                            }

                            didToolWork = true;

                            // Results go back to the model when the agent tool asks for them, when
                            // the tool failed, or when the result asks for them; triage is then
                            // skipped so the same agent continues. For example, a failed result
                            // gives IsSuccessful == false, which sets both flags.
                            if (agentTool.SendReturnValue || (result?.IsSuccessful == false || (result != null && result.SendReturnValue)))
                            {
                                returnResultsToAgent = true;
                                skipTriage = true;
                            }

                            // A rejected mode-switch confirmation leaves a hint in the shared
                            // field for the next request.
                            if (tool is ConfirmModeSwitchTool && result?.IsSuccessful == false)
                            {
                                retriageSameAgentHint = ModeSwitchConfirmRejectedHintMessage;
                            }

                            // Add tool call response to LLM chat history.
                            string? jsonResult = JsonHelper.SerializeToJson(result?.ToolResponse);

                            // Replace tokens & resources with placeholders (before LLM) and add to chat history.
                            jsonResult = tokenReplacer.ReplaceTokens(jsonResult);

                            // The history gets the token-replaced JSON, while the debug log below
                            // shows the JSON before replacement.
                            AddToolResultMessage(chatSessionVersion, toolCall.Id, jsonResult, toolChangedProjectState, stateAfterToolCall);

                            chatControlViewModel.HandleDebugMessage(new DebugItem(
                                DebugItemType.ToolCallResponse,
                                $"Response to {toolCall.Id}\n{JsonHelper.SerializeToJson(result?.ToolResponse)}"));

                            // Set the task type if not already set
                            if (taskType == null)
                            {
                                // The first tool with a non-null TaskTypeOverride sets the turn's
                                // task type. A null override leaves it open for later tools.
                                taskType = tool.TaskTypeOverride;
                            }
                        }
                        catch (Exception)
                        {
                            // If the failure came after the state was read again, the two states
                            // are compared. Otherwise ChangedProject checks the state taken before
                            // the call.
                            bool changedProject = stateAfterToolCall is { } stateAfter
                                ? stateAfter != stateBeforeTool
                                : ChangedProject(stateBeforeTool);

                            // Receives the whole tool-call list, so the failed call and the ones
                            // after it get error results before the exception is rethrown.
                            AddMessagesForToolError(
                                chatSessionVersion,
                                toolCall,
                                safeChatCompletion.ToolCalls,
                                changedProject,
                                stateAfterToolCall);
                            throw;
                        }
                    }

                    // A tool result replaced the streamed text; commit the assistant bubble to history.
                    if (toolUiReplacedAssistantText)
                    {
                        // The await that collects the text is surrounded by staleness checks, so
                        // text is not committed to a replaced session.
                        ThrowIfSessionStale(chatSessionVersion);

                        string allText = await chatControlViewModel.NotifyAssistantMessageAppendsCompleteAsync(cancellationToken).ConfigureAwait(false);
                        allText = allText.Trim();
                        ThrowIfSessionStale(chatSessionVersion);

                        // Commits the trimmed text, then may create a new highlight offer from it
                        // for the next turn's fast path.
                        TryCommitAssistantBubbleToHistory(allMessages, allText);
                        this.pendingHighlightOffer = HighlightConfirmationFastPath.TryCreatePendingOffer(
                            allText,
                            allMessages);
                    }

                    // The handoff can be postponed when DeferHandoffUntilResultsSeen allows it.
                    // The Retriage call is then ignored for this pass, and the tool results go
                    // back to the current agent without triage.
                    if (retriageToolCalled && DeferHandoffUntilResultsSeen(didToolWork, lastRetriageHandoff))
                    {
                        retriageToolCalled = false;
                        returnResultsToAgent = true;
                        skipTriage = true;
                    }

                    if (retriageToolCalled)
                    {
                        // A second Retriage after a same-agent hint does not triage again. It
                        // first tries to reroute while excluding the repeated agent.
                        if (retriageSameAgentHintActive)
                        {
                            chatControlViewModel.HandleDebugMessage(new DebugItem(DebugItemType.Error,
                                "Retriage called again after same-agent hint; stopping further routing."));

                            if (await TryRerouteWithoutRepeatedAgentAsync(chatSessionVersion, chatControlViewModel, cancellationToken).ConfigureAwait(false))
                            {
                                // A successful reroute counts as a switch and restarts the model
                                // call count for the new agent.
                                retriageSwitchCount++;
                                skipTriage = true;
                                modelCallCount = 0;
                                continue;
                            }

                            // Fallbacks are tried in order: mode guide, then withholding retriage.
                            // If neither applies, the failure message is shown and the loop ends.
                            if (TryHandOffToModeGuideAndReset(chatSessionVersion, chatControlViewModel, armedModeOfferAtTurnStart, ref skipTriage, ref modelCallCount)
                                || TryWithholdRetriageAtDeadEnd(chatControlViewModel, ref skipTriage, ref modelCallCount))
                            {
                                continue;
                            }

                            totalOutputTokens += await ShowRetriageFailureMessageAsync(chatSessionVersion, chatControlViewModel, cancellationToken, false).ConfigureAwait(false);
                            break;
                        }

                        // Second routing for this turn. Its outcome is passed to
                        // RetriageLoopPolicy together with the hint flag and the switch count.
                        var routingOutcome = await RunFastTriageAsync(
                                chatControlViewModel,
                                chatSessionVersion,
                                cancellationToken,
                                false,
                                null)
                            .ConfigureAwait(false);

                        switch (RetriageLoopPolicy.Evaluate(retriageSameAgentHintActive, retriageSwitchCount, MaxRetriageSwitchesPerUserTurn, routingOutcome))
                        {
                            case RetriageLoopAction.ContinueWithSameAgentHint:
                                // Triage confirmed the same agent. It is asked again once, with a
                                // continuation hint, and the model call count restarts.
                                retriageSameAgentHint = BuildRetriageSameAgentHint();
                                retriageSameAgentHintActive = true;
                                skipTriage = true;
                                modelCallCount = 0;

                                chatControlViewModel.HandleDebugMessage(new DebugItem(DebugItemType.GeneralMessage,
                                    "Re-triaging after Retriage tool call; same agent confirmed, injecting continuation hint."));
                                continue;

                            // Only this case and the reroute above increment the switch count.
                            // With a limit of 2, the third switch attempt reaches StopWithFailure.
                            case RetriageLoopAction.ContinueWithSwitch:
                                retriageSwitchCount++;
                                skipTriage = true;
                                modelCallCount = 0;

                                chatControlViewModel.HandleDebugMessage(new DebugItem(DebugItemType.GeneralMessage,
                                    "Re-triaging after Retriage tool call."));

                                continue;
                            // Tries the same fallbacks as above before the routing-failure
                            // message, whose last argument is true here.
                            case RetriageLoopAction.StopWithRoutingFailure:
                                chatControlViewModel.HandleDebugMessage(new DebugItem(DebugItemType.Error,
                                    "Retriage routing failed; stopping further routing."));
                                if (TryHandOffToModeGuideAndReset(chatSessionVersion, chatControlViewModel, armedModeOfferAtTurnStart, ref skipTriage, ref modelCallCount)
                                    || TryWithholdRetriageAtDeadEnd(chatControlViewModel, ref skipTriage, ref modelCallCount))
                                {
                                    continue;
                                }

                                totalOutputTokens += await ShowRetriageFailureMessageAsync(chatSessionVersion, chatControlViewModel, cancellationToken, true).ConfigureAwait(false);
                                break;
                            // The debug text depends on the cause: a repeated Retriage after the
                            // hint, or reaching the switch limit.
                            case RetriageLoopAction.StopWithFailure:
                                chatControlViewModel.HandleDebugMessage(new DebugItem(DebugItemType.Error,
                                    retriageSameAgentHintActive
                                        ? "Retriage called again after same-agent hint; stopping further routing."
                                        : $"Retriage limit ({MaxRetriageSwitchesPerUserTurn}) reached for this turn; stopping further routing."));
                                if (TryHandOffToModeGuideAndReset(chatSessionVersion, chatControlViewModel, armedModeOfferAtTurnStart, ref skipTriage, ref modelCallCount)
                                    || TryWithholdRetriageAtDeadEnd(chatControlViewModel, ref skipTriage, ref modelCallCount))
                                {
                                    continue;
                                }

                                totalOutputTokens += await ShowRetriageFailureMessageAsync(chatSessionVersion, chatControlViewModel, cancellationToken, false).ConfigureAwait(false);
                                break;
                            default:
                                break;
                        }

                        // A break inside the switch leaves only the switch. This break is the one
                        // that ends the loop for the stop cases and the default case.
                        break;
                    }

                    // Tool results go back to the agent unless it must call a tool.
                    if (!(CurrentAgent?.RequireToolCall ?? false) && returnResultsToAgent)
                    {
                        // For example, a failed tool with RequireToolCall false continues the
                        // loop. When the agent must call a tool, the results are not sent back,
                        // and the checks below decide instead.
                        continue;
                    }

                    // The turn may produce nothing visible, for example when a tool result could
                    // not be shown. Recovery is then tried before the failure message.
                    if (TryRecoverFromBlankTurn(chatWasSuccessful, ref retryWithoutRepeatedAgentAttempted, ref skipTriage, ref modelCallCount))
                    {
                        continue;
                    }

                    if (!chatWasSuccessful)
                    {
                        totalOutputTokens += await ShowRetriageFailureMessageAsync(chatSessionVersion, chatControlViewModel, cancellationToken, false).ConfigureAwait(false);
                    }

                    // Normal end of the turn after a tool round.
                    break;
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation is recorded only in the session it belongs to. A stale session gets
                // no message, no analytics and no restored offer.
                if (IsCurrentSession(chatSessionVersion))
                {
                    if (pendingHighlightOffer != null)
                    {
                        this.pendingHighlightOffer = pendingHighlightOffer;
                    }

                    // A user-role cancel note goes into history, so the next request knows the
                    // previous reply was cut off.
                    TryAddMessage(chatSessionVersion, ChatMessage.CreateUserMessage(OperationCanceledMessage));
                    chatControlViewModel.HandleDebugMessage(new DebugItem(DebugItemType.GeneralMessage, OperationCanceledMessage));
                    analyticsReporter.TrackResponseCancelledEvent(chatId);
                }

                throw;
            }
            catch (Exception end)
            {
                // Every other failure is logged in full to the debug view and rethrown unchanged.
                chatControlViewModel.HandleDebugMessage(new DebugItem(DebugItemType.Error, "I caught an exception!\n" + end.FullMessage()));
                throw;
            }

            // Last staleness check before finishing. A turn that ended normally but whose session
            // was replaced does not reach FinishChatTurnAsync.
            ThrowIfSessionStale(chatSessionVersion);

            // Here the triage flag is passed along, unlike in the fast path. The undo group stays
            // open until this call completes.
            return await FinishChatTurnAsync(
                    chatId,
                    previousAgentName,
                    handedOffToAgencyClassifier,
                    undoGroup,
                    undoActionNames,
                    totalOutputTokens,
                    toolCallCount,
                    taskType,
                    toolExecutions,
                    restoreChatFocus,
                    chatControlViewModel,
                    customPromptAnalytics)
                .ConfigureAwait(false);
        }
    }
}
