/*
 * Builds the assistant's opening messages and runs a routing probe that plays one chat turn
 * through fast triage and agent completions without running any real tool. GetInitialMessageAsync
 * sends the welcome prompts and, when there are any, the experimental-agent prompts at the same
 * time and returns both texts. RunTriageTestAsync loops: triage picks CurrentAgent, the agent is
 * called without streaming, each non-Retriage tool call gets a stubbed result, and Retriage calls
 * trigger another triage that a policy turns into stay, switch or stop. The probe resets the turn
 * routing state first and then reads and writes the instance's routing fields (same-agent hint,
 * last handoff, withheld Retriage) as it goes. It returns a TriageTestOutcome holding its steps,
 * log and reply text, and turns service and network errors into failed outcomes instead of
 * exceptions.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren;
using Zaldaren.Diagnostics;
using ElbeLia.AI.Chat.Agents;
using ElbeLia.AI.Chat.Dev;
using ElbeLia.AI.Chat.Dev.TriageTesting;
using ElbeLia.AI.Chat.Tools;
using ElbeLia.AI.Chat.UI.ViewModel;
using Zaldaren.ThreeSixty.Model.AI;
using Zaldaren.Windows;
using Microsoft.VisualStudio.Threading;
using Microsoft.Win32;

namespace ElbeLia.AI.Chat
{
    internal sealed partial class ChatManager : IChatManager
    {
        /// <summary>
        /// Returns the welcome text and the experimental-agents text, asking the service for both
        /// in parallel; any non-cancellation failure is logged to the debug channel and rethrown.
        /// </summary>
        public async Task<ChatInitialMessage> GetInitialMessageAsync(
            ElbeLia.AI.Chat.UI.ViewModel.IChatControlViewModel chatControlViewModel,
            CancellationToken cancellationToken)
        {
            // Moves the rest of the method onto a thread-pool thread before the prompts are built
            // and the service is called.
            await TaskScheduler.Default;

            var welcomePrompts = GetWelcomeMessagePrompts();
            var experimentalPrompts = GetExperimentalMessagePrompts();
            var chatCompletionOptions = new ChatCompletionOptions
            {
                Model = InitialMessageModel,
                PromptType = ChatPromptType.SimpleMessage
            };

            try
            {
                // The welcome request is always first, so its result is always at index 0.
                var messageTasks = new List<Task<ChatCompletion>>
                {
                    aiConnect!.CompleteChatAsync(welcomePrompts, chatCompletionOptions, cancellationToken)
                };
                // With no experimental prompts only one request is made and results has length 1.
                if (experimentalPrompts.Count > 0)
                    messageTasks.Add(aiConnect.CompleteChatAsync(experimentalPrompts, chatCompletionOptions, cancellationToken));

                // If either request fails, awaiting WhenAll throws and neither text is returned.
                var results = await Task.WhenAll(messageTasks).ConfigureAwait(false);
                return new ChatInitialMessage
                {
                    WelcomeMessage = results[0].Content,
                    ExperimentalAgentsMessage = results.Length > 1 ? results[1].Content : string.Empty
                };
            }
            catch (OperationCanceledException)
            {
                throw; // Let cancellation propagate cleanly
            }
            catch (Exception ex)
            {
                // The exception is logged with its full message and then rethrown unchanged, so
                // the caller still sees it.
                chatControlViewModel.HandleDebugMessage(new ElbeLia.AI.Chat.Dev.DebugItem(DebugItemType.Error, "I caught an exception!\n" + ex.FullMessage()));
                throw;
            }
        }

        /// <summary>
        /// Simulates one user turn's routing and reports each agent completion as a step; service
        /// or network errors end it as a failed outcome, while other exceptions propagate to the
        /// caller.
        /// </summary>
        public async Task<TriageTestOutcome> RunTriageTestAsync(
        ElbeLia.AI.Chat.UI.ViewModel.IChatControlViewModel chatControlViewModel,
        bool hasStandingModeSwitchOfferForTurn,
        CancellationToken cancellationToken)
        {
            // Bounds the loop: every agent completion, including recovery and post-handoff ones,
            // uses one of these eight passes.
            const int maxAgentCompletions = 8;
            // Passed to RetriageLoopPolicy.Evaluate together with retriageCount to decide when
            // handoffs must stop.
            const int maxRetriagesPerTurn = 2;

            // ---- per-run state ----------------------------------------------
            bool skipTriage = false;
            // Passed to BuildChatRequestAsync; reset to 0 whenever a new agent stint or a hint
            // starts, so the first call in each stint passes 1.
            int callCount = 0;
            int retriageCount = 0;
            // Set once any stubbed tool has a non-Conversation response type; TryContinueAfterStop
            // treats it as the turn having produced output.
            bool turnHasVisibleToolResult = false;
            // Limits blank-turn recovery to one extra completion per probe.
            bool blankTurnRecoveryAttempted = false;

            var steps = new List<TriageProbeStep>();
            // Clears the turn's routing fields before the first triage so hints or handoffs from
            // an earlier run do not leak in.
            ResetTurnRoutingState();
            var lastToolNames = new List<string>();
            var toolCallLog = new List<string>();
            var toolNamesByAgent = new List<(string Agent, string ToolName)>();
            // Joins every non-blank reply across completions with newlines, e.g. "Hi" then "Done"
            // gives "Hi\nDone".
            string? finalAssistantText = null;

            var probeStopwatch = Stopwatch.StartNew();

            for (int probeIterations = 0; probeIterations < maxAgentCompletions; probeIterations++)
            {
                // Triage chooses the agent on the first pass; branches that continue the loop set
                // skipTriage so the chosen agent is reused.
                if (!skipTriage)
                {
                    try
                    {
                        // The returned routing result is not used here; the agent chosen is read
                        // from CurrentAgent afterwards.
                        await RunFastTriageAsync(
                            chatControlViewModel,
                            chatSessionVersion,
                            cancellationToken, true).ConfigureAwait(false);
                    }
                    catch (Exception ex) when (IsInfrastructureError(ex))
                    {
                        return Fail($"Triage request failed: {ex.FullMessage()}");
                    }
                }

                // Triage can leave no agent selected, in which case the fallback agent is used.
                if (CurrentAgent == null)
                {
                    chatControlViewModel.HandleDebugMessage(new DebugItem(DebugItemType.Error,
            "The current agent is null. Setting to fallback."));
                    SetToFallbackAgent();
                }

                // Checked again because the fallback may also leave no agent.
                if (CurrentAgent == null)
                {
                    return Fail("No agent available after triage and fallback; cannot run triage routing probe.");
                }

                callCount++;
                // allowRetriage is false once Retriage has been withheld for the turn at a dead
                // end.
                var (messages, chatCompletionOptions) = await BuildChatRequestAsync(CurrentAgent, chatControlViewModel,
                    allowRetriage: !retriageWithheldForTurn,
                    callCount: callCount).ConfigureAwait(false);
                // Streaming is turned off so each completion arrives whole, with its content and
                // tool calls in one result.
                chatCompletionOptions.Stream = false;

                // Times only the service call; the debug logging below is excluded.
                var stepStopwatch = Stopwatch.StartNew();
                ChatCompletion completion;
                try
                {
                    completion = await aiConnect!.CompleteChatAsync(messages, chatCompletionOptions,
                        cancellationToken).ConfigureAwait(false);
                }
                catch (Exception ex) when (IsInfrastructureError(ex))
                {
                    return Fail($"Agent request failed: {ex.FullMessage()}");
                }
                stepStopwatch.Stop();

                // ---- record raw payloads (same debug channel the dispatch loop uses) ----
                chatControlViewModel.HandleDebugMessage(new DebugItem(DebugItemType.RawData,
                    "REQUEST: " + completion.RawRequest));
                chatControlViewModel.HandleDebugMessage(new DebugItem(DebugItemType.RawData,
                    "RESPONSE: " + completion.RawResponse));
                CheckForUnexpectedFinishReason(completion.FinishReason);

                // Distinct tool names in call order; reused for the step, the log and the
                // per-agent list.
                lastToolNames = ExtractDistinctToolNamesOrdered(completion.ToolCalls);
                if (!string.IsNullOrWhiteSpace(completion.Content))
                {
                    finalAssistantText = string.IsNullOrEmpty(finalAssistantText)
                        ? completion.Content!.Trim()
                        : $"{finalAssistantText}\n{completion.Content!.Trim()}";
                }

                // Matched case-insensitively; only the first Retriage call is kept for the step
                // record.
                var retriageCall = completion.ToolCalls?.FirstOrDefault(toolCall =>
                    toolCall.ToolName.Equals(RetriageToolName, StringComparison.OrdinalIgnoreCase));

                // Index is 1-based; on a Stop finish no tool list or Retriage is recorded because
                // those calls are not run, and arguments of two characters or fewer (such as "{}")
                // are stored as null.
                steps.Add(new TriageProbeStep
                {
                    Index = steps.Count + 1,
                    AgentName = CurrentAgent?.Name,
                    ToolNames = completion.FinishReason == ChatFinishReason.Stop
                        ? new List<string>()
                        : lastToolNames,
                    CalledRetriage = retriageCall != null && completion.FinishReason != ChatFinishReason.Stop,
                    RetriageArguments = retriageCall?.ToolArguments is { Length: > 2 } retriageArgs
                        ? retriageArgs
                        : null,
                    ReplyText = string.IsNullOrWhiteSpace(completion.Content) ? null : completion.Content!.Trim(),
                    PromptTokens = completion.Usage?.PromptTokens,
                    CompletionTokens = completion.Usage?.CompletionTokens,
                    ElapsedMilliseconds = stepStopwatch.ElapsedMilliseconds,
                });

                // On Stop, tool calls are logged as not run and TryContinueAfterStop decides
                // between success, one recovery pass and failure.
                if (completion.FinishReason == ChatFinishReason.Stop)
                {
                    toolCallLog.Add(
                        $"[{probeIterations + 1}] agent={CurrentAgent?.Name}: stopped" +
                        (lastToolNames.Count > 0
                            ? $" (tool calls not run: {string.Join(", ", lastToolNames)})"
                            : string.Empty));
                    if (!TryContinueAfterStop(out var stopOutcome))
                        continue;
                    return stopOutcome!;
                }

                // Track which non-Retriage tools this agent called.
                toolNamesByAgent.AddRange(lastToolNames
                    .Where(toolName => !toolName.Equals(RetriageToolName, StringComparison.OrdinalIgnoreCase))
                    .Select(toolName => (Agent: CurrentAgent?.Name ?? "?", ToolName: toolName)));

                var retriageCalled = false;
                var retriageDeclinedWithOtherToolCalls = false;
                // Snapshot of the handoff from before this completion, since RecordRetriageHandoff
                // below may replace lastRetriageHandoff.
                var retriageHandoffForTurn = lastRetriageHandoff;
                var executedNonRetriageToolCall = false;
                // The assistant message carrying the tool calls is added first so the tool result
                // messages that follow answer existing calls.
                if (completion.ToolCalls is { Count: > 0 } testToolCalls)
                {
                    AddMessage(chatSessionVersion, ChatMessage.CreateAssistantMessage(completion.Content,
                        completion.ToolCalls));

                    foreach (var testToolCall in testToolCalls)
                    {
                        // Retriage is not answered with a result: the handoff is recorded and the
                        // call is removed from the history by its id.
                        if (testToolCall.ToolName.Equals(RetriageToolName, StringComparison.OrdinalIgnoreCase))
                        {
                            RecordRetriageHandoff(testToolCall);
                            RemoveRetriageToolCall(chatSessionVersion, testToolCall.Id);
                            retriageCalled = true;
                            continue;
                        }

                        // Every other tool call gets a stubbed result instead of running.
                        AddStubbedToolResultMessage(chatSessionVersion, testToolCall.Id, testToolCall.ToolName,
                            testToolCall.Function?.Arguments);
                        executedNonRetriageToolCall = true;

                        var testTool = GetAgentTool(testToolCall.ToolName);
                        if (testTool?.Tool is { ResponseType: not ElbeLia.AI.Analytics.ResponseType.Conversation })
                            turnHasVisibleToolResult = true;
                        // A tool whose return value is sent back means the agent must see the
                        // result, so the flag makes the loop call the same agent again.
                        if (testTool?.SendReturnValue is true)
                            retriageDeclinedWithOtherToolCalls = true;
                    }
                }

                toolCallLog.Add(
                    $"[{probeIterations + 1}] agent={CurrentAgent?.Name}: toolCalls=" +
                    $"[{string.Join(", ", lastToolNames)}]" +
                    (retriageCalled ? " (includes Retriage)" : string.Empty));

                // When Retriage came with other tool calls and the handoff must wait for their
                // results, Retriage is dropped for now and the agent is called again.
                if (retriageCalled && DeferHandoffUntilResultsSeen(executedNonRetriageToolCall, retriageHandoffForTurn))
                {
                    toolCallLog.Add(
                        $"[{probeIterations + 1}] Hand-off waits until the agent has seen the results of its other tool calls.");
                    retriageCalled = false;
                    retriageDeclinedWithOtherToolCalls = true;
                }

                // Example: one non-Retriage tool with SendReturnValue false and an agent without
                // RequireToolCall ends the turn here; with SendReturnValue true the agent runs
                // again.
                if (!retriageCalled)
                {
                    // Agents that require a tool call, or turns whose tool results are not
                    // sent back, finish here; otherwise the agent is called again without triage.
                    if (CurrentAgent?.RequireToolCall == true || !retriageDeclinedWithOtherToolCalls)
                    {
                        if (!TryContinueAfterStop(out var finishOutcome))
                            continue;
                        return finishOutcome!;
                    }
                    // The agent is called again with the tool results in the history and no new
                    // triage.
                    skipTriage = true;
                    continue;
                }

                // The agent handed off again after triage had already confirmed it with a hint, so
                // repeated handoff is handled by rerouting, the mode guide, withholding Retriage,
                // or failure, in that order.
                if (retriageSameAgentHintActive)
                {
                    toolCallLog.Add(
                        $"[{probeIterations + 1}] Retriage called again while same-agent hint active{FormatHandoffReasonForLog()}; stopping.");

                    // Captured before rerouting changes CurrentAgent, so the log can name both
                    // agents.
                    var previousRetriageAgentName = CurrentAgent?.Name;
                    bool rerouted;
                    try
                    {
                        rerouted = await TryRerouteWithoutRepeatedAgentAsync(chatSessionVersion, chatControlViewModel,
                            cancellationToken).ConfigureAwait(false);
                    }
                    catch (Exception ex) when (IsInfrastructureError(ex))
                    {
                        return Fail($"Triage request failed: {ex.FullMessage()}");
                    }

                    if (rerouted)
                    {
                        // A successful reroute counts as a retriage and starts a fresh stint in
                        // the new agent.
                        retriageCount++;
                        skipTriage = true;
                        callCount = 0;
                        toolCallLog.Add(
                            $"[{probeIterations + 1}] '{previousRetriageAgentName}' handed off twice; re-triaged without it and switched to '{CurrentAgent?.Name}'.");
                        continue;
                    }

                    // No other agent to route to: hand off to the mode guide.
                    if (TryHandOffToModeGuideAndReset(chatSessionVersion, chatControlViewModel,
                        hasStandingModeSwitchOfferForTurn, ref skipTriage, ref callCount))
                    {
                        // skipTriage and callCount are passed by ref so the helper can set them
                        // for the next pass.
                        continue;
                    }

                    // Mode guide unavailable: withhold Retriage and let the agent answer.
                    if (TryWithholdRetriageAtDeadEnd(chatControlViewModel,
                        ref skipTriage, ref callCount))
                    {
                        // The same agent continues, and the next request is built with
                        // allowRetriage false.
                        toolCallLog.Add(
                            $"[{probeIterations + 1}] Dead end; '{CurrentAgent?.Name}' continues with Retriage withheld.");
                        continue;
                    }

                    return Fail("Retriage called again after same-agent hint; stopping further routing.");
                }

                FastTriageRoutingOutcome fastResult;
                try
                {
                    // Second triage after a Retriage call; its result feeds the loop policy below.
                    fastResult = await RunFastTriageAsync(
                        chatControlViewModel,
                        chatSessionVersion,
                        cancellationToken,
                        false).ConfigureAwait(false);
                }
                catch (Exception ex) when (IsInfrastructureError(ex))
                {
                    return Fail($"Triage request failed: {ex.FullMessage()}");
                }

                // Maps hint state, handoff count, the limit and the triage result to one of the
                // loop actions handled below.
                var triageAction = RetriageLoopPolicy.Evaluate(
                    retriageSameAgentHintActive,
                    retriageCount,
                    maxRetriagesPerTurn,
                    fastResult);

                switch (triageAction)
                {
                    case RetriageLoopAction.ContinueWithSameAgentHint:
                        // Triage re-confirmed the same agent, so the hint is built and marked
                        // active; another Retriage from it then takes the repeated-handoff branch
                        // above.
                        retriageSameAgentHint = BuildRetriageSameAgentHint();
                        retriageSameAgentHintActive = true;
                        skipTriage = true;
                        callCount = 0;
                        toolCallLog.Add(
                            $"[{probeIterations + 1}] Retriage called{FormatHandoffReasonForLog()}; " +
                            $"fast triage re-confirmed '{CurrentAgent?.Name}' (same-agent hint now active).");
                        chatControlViewModel.HandleDebugMessage(new DebugItem(DebugItemType.GeneralMessage,
                            "Re-triaging after Retriage tool call; same agent confirmed, injecting continuation hint."));
                        continue;

                    case RetriageLoopAction.ContinueWithSwitch:
                        // The counter is incremented before the next Evaluate, which compares it
                        // to maxRetriagesPerTurn.
                        retriageCount++;
                        skipTriage = true;
                        callCount = 0;
                        toolCallLog.Add(
                            $"[{probeIterations + 1}] Retriage called{FormatHandoffReasonForLog()}; fast triage switched to " +
                            $"'{CurrentAgent?.Name}' (retriageCount={retriageCount}).");
                        chatControlViewModel.HandleDebugMessage(new DebugItem(DebugItemType.GeneralMessage,
                            "Re-triaging after Retriage tool call."));
                        continue;

                    // Routing failure is tried in the same order as a repeated handoff: mode
                    // guide, then withholding Retriage, then failure.
                    case RetriageLoopAction.StopWithRoutingFailure:
                        toolCallLog.Add($"[{probeIterations + 1}] Retriage routing failed; stopping.");
                        if (TryHandOffToModeGuideAndReset(chatSessionVersion, chatControlViewModel,
                            hasStandingModeSwitchOfferForTurn, ref skipTriage, ref callCount))
                        {
                            continue;
                        }
                        if (TryWithholdRetriageAtDeadEnd(chatControlViewModel,
                            ref skipTriage, ref callCount))
                        {
                            toolCallLog.Add(
                                $"[{probeIterations + 1}] Dead end; '{CurrentAgent?.Name}' continues with Retriage withheld.");
                            continue;
                        }
                        return Fail("Retriage routing failed; stopping further routing.");

                    case RetriageLoopAction.StopWithFailure:
                    // Unknown actions are handled like StopWithFailure.
                    default:
                        toolCallLog.Add($"[{probeIterations + 1}] Retriage limit reached or same-agent hint active; stopping.");
                        if (TryHandOffToModeGuideAndReset(chatSessionVersion, chatControlViewModel,
                            hasStandingModeSwitchOfferForTurn, ref skipTriage, ref callCount))
                        {
                            continue;
                        }
                        if (TryWithholdRetriageAtDeadEnd(chatControlViewModel,
                            ref skipTriage, ref callCount))
                        {
                            toolCallLog.Add(
                                $"[{probeIterations + 1}] Dead end; '{CurrentAgent?.Name}' continues with Retriage withheld.");
                            continue;
                        }
                        // The failure text depends on whether the same-agent hint is active.
                        return Fail(retriageSameAgentHintActive
                            ? "Retriage called again after same-agent hint; stopping further routing."
                            : $"Retriage limit ({maxRetriagesPerTurn}) reached for this turn; stopping further routing.");
                }
            }

            // Reached only when every pass continued, e.g. eight completions that each handed off
            // or sent tool results back.
            return Fail($"Probe reached its limit of {maxAgentCompletions} agent completions without a final answer.");

            // Returns true with the outcome when the turn is over; false when one
            // more agent completion should run (blank-turn recovery).
            bool TryContinueAfterStop(out TriageTestOutcome? outcome)
            {
                outcome = null;
                if (turnHasVisibleToolResult)
                {
                    outcome = Succeed();
                    return true;
                }
                if (!blankTurnRecoveryAttempted)
                {
                    blankTurnRecoveryAttempted = true;
                    // As in a live turn, the agent that stopped blank is told that its turn produced
                    // nothing and runs once more.
                    retriageSameAgentHint = TurnProducedNoOutputHintMessage;
                    skipTriage = true;
                    callCount = 0;
                    toolCallLog.Add($"Blank turn; recovery turn in '{CurrentAgent?.Name}'.");
                    return false;
                }
                outcome = Fail("Agent finished without a visible answer after recovery.");
                return true;
            }

            // Both outcome builders hand over the probe's own steps and log lists and read the
            // elapsed time at the moment they are called.
            TriageTestOutcome Succeed()
            {
                return new TriageTestOutcome
                {
                    Success = true,
                    Steps = steps,
                    FinalAgentName = CurrentAgent?.Name,
                    TotalElapsedMilliseconds = probeStopwatch?.ElapsedMilliseconds ?? 0,
                    ToolCallLog = toolCallLog,
                    FinalAssistantText = finalAssistantText,
                    TurnHasVisibleToolResult = turnHasVisibleToolResult,
                };
            }

            TriageTestOutcome Fail(string message)
            {
                return new TriageTestOutcome
                {
                    Success = false,
                    Steps = steps,
                    FinalAgentName = CurrentAgent?.Name,
                    TotalElapsedMilliseconds = probeStopwatch?.ElapsedMilliseconds ?? 0,
                    ToolCallLog = toolCallLog,
                    FinalAssistantText = finalAssistantText,
                    TurnHasVisibleToolResult = turnHasVisibleToolResult,
                    FailureMessage = message,
                };
            }
        }

        /// <summary>
        /// A failure of the service or the network rather than of the code: the probe reports it as a failed
        /// outcome.
        /// </summary>
        private static bool IsInfrastructureError(Exception exception) =>
            exception is System.Net.Http.HttpRequestException or System.Net.WebException or TimeoutException or IOException
                || exception is ElbeLia.AI.Chat.Errors.UnexpectedFinishException
                || (exception is OperationCanceledException && exception.InnerException is TimeoutException);

        /// <summary>
        /// The reason of the last handoff for the probe's log, as " (reason: ...)", or nothing.
        /// </summary>
        private string FormatHandoffReasonForLog() =>
            string.IsNullOrWhiteSpace(lastRetriageHandoff?.Reason) ? string.Empty : $" (reason: {lastRetriageHandoff.Reason})";

        /// <summary>
        /// The probe runs no tool: a call gets the canned result of its tool (or a plain success) as its answer.
        /// </summary>
        private void AddStubbedToolResultMessage(int sessionVersion, string toolCallId, string toolName, string arguments)
        {
            // A tool with a canned stub gets that stub as its result, and any other tool or a null
            // name gets {"success":true}.
            var response = toolName != null && ProbeToolResultStubsByToolName.Value.TryGetValue(toolName, out var stub)
                ? stub
                : Utils.JsonHelper.SerializeToJson(new { success = true });
            // Stubbed results are recorded as not changing the project.
            AddToolResultMessage(sessionVersion, toolCallId, response, changedProject: false);
        }
    }
}
