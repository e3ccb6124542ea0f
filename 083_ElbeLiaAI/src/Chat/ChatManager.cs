/*
 * Keeps the assistant's chat history and the per-chat state that goes with it. Messages are
 * appended through TryAddMessage, which drops messages from a session that ClearChats has since
 * ended and tags assistant and tool messages with the agent that produced them. Side data for each
 * message, such as its agent name and whether a tool call changed the project, lives in a weak
 * table keyed by the message. Project edits are tracked through the project's state Guid. Result
 * changes queued by RecordResultChange, and edits made outside the chat, become hidden user notes
 * just before the next real user message. Deferred tool calls replay a user message and a
 * synthetic assistant tool call, run the tool, then append its result.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Configuration;
using ElbeLia.AI.Chat.Agents;
using ElbeLia.AI.Chat.Context;
using ElbeLia.AI.Chat.Tools;
using ElbeLia.AI.Chat.Tools.DocumentationAndHelp;
using ElbeLia.AI.Chat.UI.Data;
using ElbeLia.AI.Chat.UI.ViewModel;
using ElbeLia.AI.Utils;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Model.AI;
using Zaldaren.Undo;
using Zaldaren.Design.UI;
using Autofac;
using ChatMessage = Zaldaren.ThreeSixty.Model.AI.ChatMessage;
using Serilog;
using Microsoft.VisualStudio.Threading;
using Newtonsoft.Json;

namespace ElbeLia.AI.Chat;
using Agent = ElbeLia.AI.Chat.Agents.Agent;

internal sealed partial class ChatManager : IChatManager
{
    /// <summary>
    /// Name of the tool agents call to ask for re-routing; several routing notes below tell the
    /// model when not to call it.
    /// </summary>
    internal const string RetriageToolName = "Retriage";
    /// <summary>
    /// Each WakePrefix constant is the opening text of a hidden user note, so a note can be
    /// recognized by how it starts. Each full note text and format string below begins with its
    /// matching prefix.
    /// </summary>
    internal const string SlideChangedWakePrefix =
        "IMPORTANT: The current slide has changed";
    internal const string SceneChangedWakePrefix =
        "IMPORTANT: The current scene has changed";
    internal const string UndoRedoWakePrefix =
        "IMPORTANT: Undo or Redo was performed";
    internal const string ResultChangeWakePrefix =
        "IMPORTANT: From a result in this chat, the user changed the project";
    /// <summary>
    /// Hidden note telling the model to carry on with the user's request without repeating the
    /// reply already shown.
    /// </summary>
    internal const string ContinueAfterReplyNote =
        "[Internal note - not shown to user] Continue with the user's request above. The assistant reply just before this note was already shown to the user; do not repeat it.";
    internal const string OutsideChangeWakePrefix =
        "IMPORTANT: The project changed outside this chat since the last request";

    /// <summary>
    /// Full note added by AddChangesSinceLastRequest when the project state moved outside the chat;
    /// it starts with OutsideChangeWakePrefix.
    /// </summary>
    private const string OutsideChangeWakeMessage =
        "IMPORTANT: The project changed outside this chat since the last request. Use the latest context as the source of truth for what the project contains now.";
    private const string AiGatewayProvider = "AiGateway";
    private const string OperationCanceledMessage = "The operation was canceled.";
    /// <summary>
    /// The bracketed routing notes below are model-facing instructions that mark themselves as not
    /// shown to the user. Each one covers the routing outcome named by its constant.
    /// </summary>
    private const string RetriageSameAgentHintMessage =
        "[Internal routing note - not shown to user] Fast triage confirmed this request is in your scope. Handle it directly with your tools; do not call Retriage again for this user message. Do not mention routing, agents, specialists, or handoffs to the user.";
    private const string ModeGuideDeadEndHintMessage =
        "[Internal routing note - not shown to user] No specialist in the current chat mode can handle this request. Offer in text to switch to the chat mode whose capability lines in the Modes list cover it, and also call OfferModeSwitchTool with that modeId alongside the offer so a later confirmation is recognized correctly - do not call ConfirmModeSwitchTool on this turn. Match on capabilities, never on how a mode is named, and never name a mode missing from that list or taken from the examples in your instructions. If they later affirm, call ConfirmModeSwitchTool with that modeId and the exact earlier user message from history. Do not call Retriage. Do not mention routing, agents, specialists, or handoffs to the user.";
    private const string ModeGuideRoutedHintMessage =
        "[Internal routing note - not shown to user] Name only chat modes listed in the Modes system message, and pick one by matching the request against the capability lines under it rather than how the mode is named. Never name a mode taken from the examples in your instructions. Call AgentDescriptionsTool before summarizing what a mode can do or listing sample prompts. If the user is affirming a switch offer already in this chat, call ConfirmModeSwitchTool instead. Otherwise, if a listed mode's capability lines cover this request, offer the switch in text and call OfferModeSwitchTool alongside it - you are the catch-all agent fast triage already resolved to, so never call Retriage; it only loops back to you or exhausts this turn's retry limit. Do not mention routing, agents, specialists, or handoffs to the user.";
    private const string ModeSwitchConfirmRejectedHintMessage =
        "[Internal routing note - not shown to user] ConfirmModeSwitchTool was just rejected and no switch happened - the user is still in the original chat mode and their request was not retried. Do not say the switch happened or repeat 'Switched to {mode} mode.' If the target mode still fits, call OfferModeSwitchTool again and, in the same reply, write the offer sentence in text - never call OfferModeSwitchTool without also writing that sentence. If it no longer fits, tell them plainly, in one short sentence, that the switch did not go through. Do not end this turn with tool calls only and no text. Do not call Retriage.";
    private const string RoutingDeadEndHintMessage =
        "[Internal routing note - not shown to user] This request was routed back to you and no other part of AI Assistant handles it. Handle it with your own tools now. If you need details you do not have (for example which objects, layer, or wording to use), ask the user one short question instead. Do not tell the user you cannot do it, and do not mention routing, agents, specialists, or handoffs.";
    private const string FallbackRoutingDeadEndHintMessage =
        "[Internal routing note - not shown to user] This request was routed back to you and no other part of AI Assistant handles it. If it is an action request, follow ACTION DECLINE; otherwise answer it as usual. Do not call Retriage, and do not mention routing, agents, specialists, or handoffs.";
    private const string AgentHandoffContractMessage =
        "[Internal note - not shown to user] Each turn, do one of these: do the request with your own tools; ask the user one short question about details you need for your own work; or, when the request needs tools you do not have, call Retriage. Never offer, attempt, promise, or describe doing work your tools cannot do, never ask the user to confirm work another part of AI Assistant would do, and do not tell the user you cannot do it.";
    private const string TurnProducedNoOutputHintMessage =
        "[Internal routing note - not shown to user] You have not sent the user any message this turn - every action so far has been a silent tool call. Reply now with a short, plain-language message about what happened or what you did; do not end this turn with tool calls only and no text.";

    /// <summary>
    /// Composite format with a single slot, {0}, which takes the slide id.
    /// </summary>
    private const string SlideChangedLegacyMessageFormatString =
        "IMPORTANT: The current slide has changed, so any Ids for shapes, triggers, or animations on the current slide may be invalid. The current slide Id is {0}, refer to the context to see the current slide's shapes, triggers, animations, etc.";

    /// <summary>
    /// {0} appears four times and holds the kind of slide, while {1} is its id, so string.Format
    /// needs two arguments.
    /// </summary>
    private const string SlideChangedKindMessageFormatString =
        "IMPORTANT: The current slide has changed. More specifically, it is a {0}, so any Ids for shapes, triggers, or animations on the current {0} may be invalid. The {0} id is {1}, refer to the context to see the current {0}'s shapes, triggers, animations, etc.";

    /// <summary>
    /// Takes the scene id as {0}; for an id of abc the note ends with "The current scene id is
    /// abc."
    /// </summary>
    private const string SceneChangedMessageFormatString =
        "IMPORTANT: The current scene has changed, so scene or slide references from earlier in this chat may be wrong. Re-read currentScene in the latest context; do not infer the current scene from prior chat messages. The current scene id is {0}.";

    private const string UndoRedoWakeMessage =
        "IMPORTANT: Undo or Redo was performed in the editor since your last reply. The document may no longer match earlier tool results or assistant summaries in this chat. Use the latest attached context as the source of truth and call tools again when the user repeats a request; do not rely on prior chat history alone for what still exists or was removed.";
    private const string NoneSelected = "[None]";
    private const string InitialMessageModel = "gpt-4o";
    private const string ChatSidebar = "chat_sidebar";
    /// <summary>
    /// Slide and scene ids last recorded for this chat; ClearChats resets both to empty.
    /// </summary>
    private string lastSlideId = string.Empty;
    private string lastSceneId = string.Empty;
    /// <summary>
    /// The chat history in order. Appends go through TryAddMessage, and removals go through
    /// ClearFirst, ClearLast and ClearChats.
    /// </summary>
    private readonly List<ChatMessage> allMessages = [];
    /// <summary>
    /// Side data keyed by message identity. An entry lives only while its message is reachable, so
    /// records disappear along with removed messages without explicit cleanup.
    /// </summary>
    private readonly ConditionalWeakTable<ChatMessage, MessageRecord> messageRecords = new();
    /// <summary>
    /// Result changes waiting to be written into history, drained by AddChangesSinceLastRequest.
    /// Version is the project state Guid read when the change was recorded.
    /// </summary>
    private readonly ConcurrentQueue<(string ToolName, string Description, Guid? Version)> pendingResultChanges = new();
    private PendingHighlightOffer pendingHighlightOffer;
    /// <summary>
    /// Agent that owned the last local exchange; TakePendingReplyTriageSkip reads and clears it.
    /// </summary>
    private string pendingReplyAgentName;
    /// <summary>
    /// Incremented by ClearChats. Callers capture it before async work and pass it to
    /// TryAddMessage, which refuses the message when IsCurrentSession rejects the captured value.
    /// </summary>
    private int chatSessionVersion;
    /// <summary>
    /// The six fields from here through rerouteWithoutRepeatedAgentUsed form the per-turn routing
    /// state that SaveTurnRoutingState and RestoreTurnRoutingState copy as a unit.
    /// </summary>
    private string retriageSameAgentHint;
    private bool retriageSameAgentHintActive;
    private bool modeGuideHandoffUsed;
    private bool retriageWithheldForTurn;
    private RetriageHandoff lastRetriageHandoff;
    private bool rerouteWithoutRepeatedAgentUsed;
    private StorylineContext probeContextOverride;
    private string probeContextJsonOverride;
    private readonly IAiConnect aiConnect;
    private readonly IContextProvider contextProvider;
    private readonly IUndoManagerProvider undoManagerProvider;
    private readonly IStorylineContext storylineContext;
    private readonly TokenReplacer tokenReplacer;
    /// <summary>
    /// Project state Guid the chat last accounted for. It is set after a tool result is stored and
    /// after pending changes are flushed, and ClearChats resets it to null.
    /// </summary>
    private Guid? projectStateKnownToChat;
    /// <summary>
    /// Set when the project state moved before a tool call without the chat seeing it. It is
    /// cleared once the changes are flushed, or by a stored tool result that changed the project.
    /// </summary>
    private bool outsideChangePending;
    private readonly IChatAnalyticsReporter analyticsReporter;
    private readonly AiConnectImagesHelper aiConnectImagesHelper;
    private readonly IHiddenNoteService hiddenNoteService;
    private readonly IChatUndoRedoWakeTracker chatUndoRedoWakeTracker;
    private readonly IPendingModeSwitchService pendingModeSwitchService;
    private readonly FastTriage fastTriage;
    private readonly HighlightIntentClassifier highlightIntentClassifier;
    private readonly IAiChatExperimentalFeaturesEnabledState experimentalFeaturesEnabledState;
    private readonly IAssistantEnvironmentContextProvider assistantEnvironmentContextProvider;
    /// <summary>
    /// Used to get back onto the main thread before history is touched after an await that may have
    /// left it.
    /// </summary>
    private readonly JoinableTaskFactory jtf;
    private readonly IDeferredToolCallRegistry deferredToolCallRegistry;
    private const string TriageTestJudgeModel = "gpt-5.4-2026-03-05";

    /// <summary>
    /// A read-only wrapper over the live list rather than a copy, so it reflects later appends and
    /// removals.
    /// </summary>
    public IReadOnlyList<ChatMessage> ChatHistory => allMessages.AsReadOnly();
    internal event EventHandler ChatHistoryChanged;
    public IAgencyManager AgencyManager { get; }
    internal int ChatSessionVersion => chatSessionVersion;
    internal string RetriageSameAgentHintForTests => retriageSameAgentHint;
    internal bool RetriageSameAgentHintActiveForTests => retriageSameAgentHintActive;

    internal string GetMessageAgentNameForTests(ChatMessage message) => GetMessageAgentName(message);

    internal bool GetChangedProjectForTests(ChatMessage message) => GetChangedProject(message);

    /// <summary>
    /// Test hook that flushes pending result changes exactly as happens before a user message is
    /// added.
    /// </summary>
    internal void AddPendingResultChangesForTests() => AddChangesSinceLastRequest(chatSessionVersion);

    internal int ChatSessionVersionForTests => chatSessionVersion;

    private Agent CurrentAgent
    {
        get => AgencyManager.CurrentAgent;
        set => AgencyManager.CurrentAgent = value;
    }

    /// <summary>
    /// True only when the experimental feature is available and the selected agency name is exactly
    /// "experimental".
    /// </summary>
    private bool UseExperimentalAgency => FeatureExtensions.IsAvailable(Features.AiChatExperimentalFeatures) && 
        experimentalFeaturesEnabledState.SelectedAgencyName == "experimental";

    public ChatManager(IAiConnect          aiConnect,
        IAgencyManager agencyManager,
        IContextProvider    contextProvider,
        IUndoManagerProvider undoManagerProvider,
        IStorylineContext   storylineContext,
        TokenReplacer       tokenReplacer,
        IChatAnalyticsReporter analyticsReporter,
        AiConnectImagesHelper aiConnectImagesHelper,
        IHiddenNoteService hiddenNoteService,
        IChatUndoRedoWakeTracker chatUndoRedoWakeTracker,
        IPendingModeSwitchService pendingModeSwitchService,
        FastTriage fastTriage,
        HighlightIntentClassifier highlightIntentClassifier,
        IAiChatExperimentalFeaturesEnabledState experimentalFeaturesEnabledState,
        IAssistantEnvironmentContextProvider assistantEnvironmentContextProvider,
        JoinableTaskFactory jtf,
        IDeferredToolCallRegistry deferredToolCallRegistry)
    {
        this.aiConnect = aiConnect;
        AgencyManager = agencyManager;
        this.contextProvider = contextProvider;
        this.undoManagerProvider = undoManagerProvider;
        this.storylineContext = storylineContext;
        this.tokenReplacer = tokenReplacer;
        this.analyticsReporter = analyticsReporter;
        this.aiConnectImagesHelper = aiConnectImagesHelper;
        this.hiddenNoteService = hiddenNoteService;
        this.chatUndoRedoWakeTracker = chatUndoRedoWakeTracker;
        this.pendingModeSwitchService = pendingModeSwitchService;
        this.fastTriage = fastTriage;
        this.highlightIntentClassifier = highlightIntentClassifier;
        this.experimentalFeaturesEnabledState = experimentalFeaturesEnabledState;
        this.assistantEnvironmentContextProvider = assistantEnvironmentContextProvider;
        this.jtf = jtf;
        this.deferredToolCallRegistry = deferredToolCallRegistry;
    }

    /// <summary>
    /// Runs a tool call deferred from an earlier turn as if it were a normal exchange. It writes
    /// the user message, an assistant message requesting the tool, and finally the tool's result.
    /// Any failure to write to history, or any tool error other than cancellation, returns the same
    /// generic failure result.
    /// </summary>
    public async Task<IToolResult> ExecuteDeferredToolCallAsync(
        DeferredToolCall call,
        IUndoGroup undoGroup,
        IProgress<ChatActivity> activityReporter,
        ElbeLia.AI.Chat.Context.ChatTurnContext turnContext = null,
        CancellationToken cancellationToken = default)
    {
        // A null call fails before anything is written to history.
        if (call is null)
        {
            return Tools.ToolResults.ToolResult.Failure(
                "A problem occurred while attempting to make the tool call. Retrying should initiate the operation again.");
        }

        // Captured once so every message from this call targets the same session; if ClearChats
        // runs in the meantime, later appends fail.
        int sessionVersion = chatSessionVersion;
        if (!TryAddMessage(sessionVersion, ChatMessage.CreateUserMessage(call.UserMessage)))
        {
            return Tools.ToolResults.ToolResult.Failure(
                "A problem occurred while attempting to make the tool call. Retrying should initiate the operation again.");
        }

        // Synthetic tool call with a fresh Guid id; the tool message added later refers back to it
        // by this id.
        var toolCall = new ChatToolCall
        {
            Id = Guid.NewGuid().ToString("D"),
            Function = new ChatToolCallFunction
            {
                Name = call.ToolName,
                Arguments = call.ToolArgumentsJson,
            },
        };

        // The assistant message has no text, only the tool call, so the history reads as if the
        // model had asked for the tool.
        if (!TryAddMessage(sessionVersion, ChatMessage.CreateAssistantMessage(
                content: null,
                toolCalls: [toolCall])))
        {
            return Tools.ToolResults.ToolResult.Failure(
                "A problem occurred while attempting to make the tool call. Retrying should initiate the operation again.");
        }

        if (call.InitialActivity is { } initialActivity)
        {
            activityReporter?.Report(initialActivity);
        }

        // The tool is resolved by name from the container. A missing registration gives a failure
        // result instead of an exception, and that result still gets a tool message below.
        var tool = Zaldaren.Configuration.ContainerFactoryBase.Container.ResolveOptionalNamed<ITool>(call.ToolName);
        // Snapshot of the state before running. Taking it also sets outsideChangePending if the
        // project moved since the chat last saw it.
        var stateBefore = ReadProjectStateBeforeToolCall();

        IToolResult result;
        try
        {
            result = tool is null
                ? Tools.ToolResults.ToolResult.Failure("A problem occurred while attempting to make the tool call. Retrying should initiate the operation again.")
                : await ExecuteToolCallAsync(tool, toolCall, undoGroup, activityReporter, turnContext, cancellationToken)
                    .ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            // ConfigureAwait(false) can resume off the main thread, so switch back before any
            // history is written.
            await jtf.SwitchToMainThreadAsync();
            // Error messages are added before a cancellation is rethrown, so this also happens for
            // canceled calls.
            AddMessagesForToolError(sessionVersion, toolCall, [toolCall], ChangedProject(stateBefore));
            // Looks up the tool message by the call id so it can be attributed to an agent. It is
            // absent when the session ended and the append was refused.
            var deferredErrorMessage = allMessages.LastOrDefault(message => message.Role == ChatMessageRole.Tool &&
                                                                            message.ToolCallId == toolCall.Id);
            if (deferredErrorMessage is not null)
            {
                AttributeDeferredToolResult(deferredErrorMessage, call.ToolName);
            }
            if (ex is OperationCanceledException)
            {
                throw;
            }
            return Tools.ToolResults.ToolResult.Failure(
                "A problem occurred while attempting to make the tool call. Retrying should initiate the operation again.");
        }

        await jtf.SwitchToMainThreadAsync();
        // The response is serialized and run through the token replacer before storage, so history
        // holds the replaced text.
        var responseJson = Utils.JsonHelper.SerializeToJson(result?.ToolResponse);
        responseJson = tokenReplacer.ReplaceTokens(responseJson);
        // Attribution runs only when the result message was actually added to the current session.
        if (TryAddToolResultMessage(sessionVersion, toolCall.Id, responseJson,
                ChangedProject(stateBefore), out var deferredResultMessage))
        {
            AttributeDeferredToolResult(deferredResultMessage, call.ToolName);
        }
        return result;
    }

    /// <summary>
    /// Case-insensitive lookup among the current agent's tools; returns null when there is no
    /// current agent or no tool matches.
    /// </summary>
    public AgentTool? GetAgentTool(string toolName)
    {
        var agent = CurrentAgent;
        return agent?.Tools.FirstOrDefault(t => t.Name.Equals(toolName, StringComparison.OrdinalIgnoreCase));
    }

    public void ClearChats()
    {
        // Incremented first, so in-flight calls still holding the old value no longer match the
        // current session.
        chatSessionVersion++;
        allMessages.Clear();
        lastSlideId = string.Empty;
        lastSceneId = string.Empty;
        pendingHighlightOffer = null;
        pendingReplyAgentName = null;
        chatUndoRedoWakeTracker.Clear();
        pendingResultChanges.Clear();
        projectStateKnownToChat = null;
        outsideChangePending = false;
        deferredToolCallRegistry.Clear();
        hiddenNoteService.ClearNote();
        pendingModeSwitchService.Clear();
        // After clearing, also takes any armed offer and discards the returned value.
        pendingModeSwitchService.TakeArmedOffer();

        // Leaves no agent selected and clears the previous agent name along with the analytics
        // state.
        CurrentAgent = null;
        AgencyManager.ClearPreviousAgentName();
        analyticsReporter.Reset();
    }

    /// <summary>
    /// Removes the first num user turns, together with any non-user messages in front of or between
    /// them. Example: for [U1, A1, T1, U2, A2] with num 1, U1, A1 and T1 go, and the list starts at
    /// U2. With num 0, only leading non-user messages are removed.
    /// </summary>
    public void ClearFirst(int num)
    {
        var i = num;
        while (i >= 0)
        {
            if (allMessages.Count == 0)
            {
                break;
            }
            // A user message decrements i and is removed only while i stays non-negative, so the
            // (num+1)th user message is kept and ends the loop.
            if (allMessages.First().Role == ChatMessageRole.User)
            {
                i--;
                if (i >= 0)
                    allMessages.RemoveAt(0);
            }
            else
            {
                // Non-user messages are removed without decrementing i, including any that come
                // before the first user message.
                allMessages.RemoveAt(0);
            }
        }

        // Recomputes the pending highlight offer from the history that remains.
        SyncPendingHighlightOfferFromHistory();
    }

    /// <summary>
    /// Each pass cuts the history from the last user message to the end. Example: [U1, A1, U2, A2]
    /// with num 1 leaves [U1, A1]. The loop stops early once no user message remains.
    /// </summary>
    public void ClearLast(int num)
    {
        for (int i = num; i > 0; i--)
        {
            if (allMessages.Count == 0)
            {
                break;
            }
            int lastIndex = allMessages.FindLastIndex(m => m.Role == ChatMessageRole.User);
            if (lastIndex == -1)
            {
                break;
            }
            allMessages.RemoveRange(lastIndex, allMessages.Count - lastIndex);
        }

        SyncPendingHighlightOfferFromHistory();
    }

    /// <summary>
    /// Adds a user and assistant pair produced locally, without a model call. The assistant message
    /// is added only if the user message was.
    /// </summary>
    public void AddLocalExchange(string userMessage, string assistantMessage)
    {
        int sessionVersion = chatSessionVersion;
        var added = TryAddMessage(sessionVersion, ChatMessage.CreateUserMessage(userMessage));
        added = added && TryAddMessage(sessionVersion, ChatMessage.CreateAssistantMessage(assistantMessage, null));
        if (added)
        {
            // Remembers the agent so that TakePendingReplyTriageSkip can report a skip while the
            // same agent is still current.
            pendingReplyAgentName = CurrentAgent?.Name;
        }
    }

    /// <summary>
    /// True only if a local exchange left a name that matches the current agent's name under
    /// ordinal comparison. The name is cleared either way, so a second call returns false.
    /// </summary>
    internal bool TakePendingReplyTriageSkip()
    {
        var skip = pendingReplyAgentName is not null &&
                   string.Equals(pendingReplyAgentName, CurrentAgent?.Name, StringComparison.Ordinal);
        pendingReplyAgentName = null;
        return skip;
    }

    /// <summary>
    /// Single entry point for appending to history. It returns false without changing anything when
    /// sessionVersion is no longer current.
    /// </summary>
    internal bool TryAddMessage(int sessionVersion, ChatMessage message)
    {
        if (!IsCurrentSession(sessionVersion))
        {
            return false;
        }

        // Before a real user message, pending result changes and outside edits are written as
        // hidden notes so they sit just ahead of it. Messages that FastTriage.IsContextWakeMessage
        // flags skip this step.
        if (message is not null && message.Role == ChatMessageRole.User &&
            !FastTriage.IsContextWakeMessage(message))
        {
            AddChangesSinceLastRequest(sessionVersion);
        }

        allMessages.Add(message);
        // Assistant and tool messages are tagged with the current agent's name. User messages, and
        // any message added while there is no current agent, get no tag here.
        if (message?.Role is ChatMessageRole.Assistant or ChatMessageRole.Tool &&
            CurrentAgent?.Name is { } agentName)
        {
            messageRecords.GetOrCreateValue(message).AgentName = agentName;
        }
        // Raised after each successful append, including the notes added by
        // AddChangesSinceLastRequest.
        ChatHistoryChanged?.Invoke(this, EventArgs.Empty);
        return true;
    }

    /// <summary>
    /// ChangedProject is recorded before the append, so the flag is already set when
    /// ChatHistoryChanged fires.
    /// </summary>
    private bool TryAddToolResultMessage(int sessionVersion, string toolCallId, string responseJson,
        bool changedProject, out ChatMessage message, Guid? stateAfterCall = null)
    {
        message = ChatMessage.CreateToolMessage(toolCallId, responseJson);
        messageRecords.GetOrCreateValue(message).ChangedProject = changedProject;
        if (!TryAddMessage(sessionVersion, message))
        {
            return false;
        }
        // On success, the known state becomes stateAfterCall or, when that is omitted, the state
        // read now.
        projectStateKnownToChat = stateAfterCall ?? ReadProjectState();
        // A result that changed the project clears the outside-change flag; one that did not
        // leaves it as it was. Example: pending true and changedProject true gives false.
        outsideChangePending &= !changedProject;
        return true;
    }

    private void AddToolResultMessage(int sessionVersion, string toolCallId, string responseJson,
        bool changedProject, Guid? stateAfterCall = null)
    {
        // Turns a refused append into OperationCanceledException, so the caller's turn stops.
        if (!TryAddToolResultMessage(sessionVersion, toolCallId, responseJson, changedProject, out _, stateAfterCall))
        {
            throw new OperationCanceledException();
        }
    }

    public void RecordResultChange(string toolName, string description)
    {
        // The state Guid read now is stored with the change, so the note written later can move
        // the known state up to this point.
        pendingResultChanges.Enqueue((toolName, description, ReadProjectState()));
    }

    /// <summary>
    /// Writes one note per queued result change, then adds the outside-change note if the state
    /// still differs. Example: known state A, a change recorded at B, current B: the change note is
    /// added, known becomes B, and no outside note follows. If the user then edits to C, current C
    /// differs from B and the outside note is added.
    /// </summary>
    private void AddChangesSinceLastRequest(int sessionVersion)
    {
        var outsideChange = outsideChangePending;
        var previouslyKnownState = projectStateKnownToChat;
        while (pendingResultChanges.TryDequeue(out var change))
        {
            var message = ChatMessage.CreateUserMessage(
                $"{ResultChangeWakePrefix}: {change.Description}.");
            if (TryAddMessage(sessionVersion, message))
            {
                AttributeDeferredToolResult(message, change.ToolName);
                messageRecords.GetOrCreateValue(message).ChangedProject = true;
                outsideChange = false;
                previouslyKnownState = change.Version;
            }
        }

        // When the known state is null, as after ClearChats, only the outsideChangePending flag
        // can trigger the outside note.
        var currentState = ReadProjectState();
        if (outsideChange ||
            (previouslyKnownState is { } knownState && currentState != knownState))
        {
            TryAddMessage(sessionVersion,
                ChatMessage.CreateUserMessage(OutsideChangeWakeMessage));
        }

        // Both are reset even when the session ended and no note could be added.
        projectStateKnownToChat = currentState;
        outsideChangePending = false;
    }

    private Guid? ReadProjectStateBeforeToolCall()
    {
        var current = ReadProjectState();
        // A mismatch means the project was edited since the chat last saw it. The flag waits for
        // AddChangesSinceLastRequest or for a tool result that changed the project.
        if (projectStateKnownToChat is { } known &&
            current != known)
        {
            outsideChangePending = true;
        }
        return current;
    }

    private void AttributeDeferredToolResult(ChatMessage resultMessage, string toolName)
    {
        // Credits the result to an agent only when exactly one distinct agent, compared ignoring
        // case, owns a tool with this name. Zero or several owners, or no current agency, set the
        // name to null, overwriting any name TryAddMessage gave it.
        var matchingAgents = AgencyManager.CurrentAgency?.Agents?
            .Where(agent => agent.Tools is not null &&
                            agent.Tools.Any(tool => string.Equals(
                                tool.Name, toolName, StringComparison.OrdinalIgnoreCase)))
            .Select(agent => agent.Name)
            .Distinct(StringComparer.OrdinalIgnoreCase)
            .ToList();

        messageRecords.GetOrCreateValue(resultMessage).AgentName =
            matchingAgents is { Count: 1 } ? matchingAgents[0] : null;
    }

    private bool GetChangedProject(ChatMessage message)
    {
        // False for a null message and for a message with no record.
        return message is not null &&
               messageRecords.TryGetValue(message, out var record) &&
               record.ChangedProject;
    }

    private bool ChangedProject(Guid? stateBefore)
    {
        var stateAfter = ReadProjectState();
        // A change counts when exactly one side is null or the two Guids differ; both null counts
        // as no change. Example: null before and G after gives true.
        return (stateAfter is null) != (stateBefore is null) ||
               (stateAfter is not null && stateAfter.Value != stateBefore!.Value);
    }

    /// <summary>
    /// Null when there is no current project.
    /// </summary>
    private Guid? ReadProjectState() => storylineContext.Project?.StateGuid;

    /// <summary>
    /// Restoring the default value sets every routing field to null or false.
    /// </summary>
    private void ResetTurnRoutingState() => RestoreTurnRoutingState(default);

    /// <summary>
    /// Argument order must match the TurnRoutingState constructor; RestoreTurnRoutingState reads
    /// the values back by property name.
    /// </summary>
    private TurnRoutingState SaveTurnRoutingState() => new(retriageSameAgentHint, retriageSameAgentHintActive,
        modeGuideHandoffUsed, retriageWithheldForTurn, lastRetriageHandoff, rerouteWithoutRepeatedAgentUsed);

    private void RestoreTurnRoutingState(TurnRoutingState state)
    {
        retriageSameAgentHint = state.PendingNote;
        retriageSameAgentHintActive = state.SameAgentHintActive;
        modeGuideHandoffUsed = state.ModeGuideHandoffUsed;
        retriageWithheldForTurn = state.RetriageWithheld;
        lastRetriageHandoff = state.LastHandoff;
        rerouteWithoutRepeatedAgentUsed = state.RerouteWithoutRepeatedAgentUsed;
    }
}
