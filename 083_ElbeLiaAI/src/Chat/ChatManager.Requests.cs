/*
 * Builds the message list and completion options for one model call from an agent's settings and
 * the shared transcript, and holds helpers for the tool-call side of a turn. BuildChatRequestAsync
 * copies recent history through TrimMessages and makes it end on a user turn. It then inserts each
 * system section at index 0, so the section inserted last ends up first. ExecuteToolCallAsync
 * dispatches one call by tool kind, and AddMessagesForToolError writes error results for a failed
 * call and the calls after it. A highlight fast path runs one ribbon tool without a model call and
 * records the call and its result in the conversation.
 */
using System.Linq;
using Zaldaren.Collections.Generic;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.Agents;
using ElbeLia.AI.Chat.Context;
using ElbeLia.AI.Chat.Dev;
using ElbeLia.AI.Chat.Errors;
using ElbeLia.AI.Chat.Tools;
using ElbeLia.AI.Chat.Tools.DocumentationAndHelp;
using ElbeLia.AI.Chat.Tools.DocumentationAndHelp.Args;
using ElbeLia.AI.Chat.UI.ViewModel;
using ElbeLia.AI.Utils;
using Zaldaren.ThreeSixty.Model.AI;
using Microsoft.VisualStudio.Threading;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.AI.Chat;
using Agent = ElbeLia.AI.Chat.Agents.Agent;

internal sealed partial class ChatManager : IChatManager
{
	/// <summary>
	/// Final order from the front is: agency prompt, agent prompt, thumbnail image, context JSON,
	/// triage context, environment context, same-agent retriage hint, remaining-request note,
	/// session brief, handoff contract, hidden note, then the trimmed history. Optional sections
	/// are left out when their condition fails.
	/// </summary>
	private async Task<(List<ChatMessage> messages, ChatCompletionOptions options)> BuildChatRequestAsync(
		Agent agent,
		IChatControlViewModel chatControlViewModel,
		bool allowRetriage,
		int callCount,
		ChatTurnContext? turnContext = null)
	{
		chatControlViewModel.HandleDebugMessage(new DebugItem(DebugItemType.GeneralMessage,
			"BUILDING CHAT REQUEST"));
		// TrimMessages returns copies of the last MaxMessages turns, so the inserts below work on
		// a new list, not on allMessages.
		var messages = TrimMessages(agent.MaxMessages, chatControlViewModel, agent.IncludeImageAttachments);

		// Writer turns let the turn context annotate the latest user message.
		if (ElbeLia.AI.Chat.Tools.Writer.WriterCapability.IsWriterAgent(agent))
			turnContext?.DecorateLatestUserMessage(messages);

		// Runs on the history alone; every later section goes to index 0, so none of them changes
		// which message is last.
		EndOnUserTurn(messages, chatControlViewModel);
		// The resolved pair, not the agent's raw ReasoningEffort and Temperature, is what goes
		// into the options.
		var resolvedSampling =
			ChatCompletionOptions.ResolveSampling(agent.ReasoningEffort, agent.Temperature);
		// Provider is the gateway only when that feature is enabled, otherwise null; callCount 0
		// or 1 gives PromptType Mode, 2 or more gives Phase.
		var options = new ChatCompletionOptions
		{
			Model = agent.Model,
			FallbackModel = agent.FallbackModel,
			Provider = AgencyManager.IsFeatureEnabled(AgencyFeature.UseAiGateway)
				? AiGatewayProvider : null,
			ReasoningEffort = resolvedSampling.ReasoningEffort,
			Temperature = resolvedSampling.Temperature,
			RequireToolCall = agent.RequireToolCall,
			Stream = agent.ShouldStreamResponse,
			PromptType = callCount <= 1 ? ChatPromptType.Mode : ChatPromptType.Phase
		};

		// Inserted first, so after all later inserts it sits last among the system sections, just
		// before the history.
		var hiddenNote = hiddenNoteService.GetNote();
		if (!string.IsNullOrEmpty(hiddenNote))
		{
			var suppressedContextMessage =
				"[Internal note - not shown to user] " + hiddenNote;
			messages.Insert(0, ChatMessage.CreateSystemMessage(suppressedContextMessage));
			chatControlViewModel.HandleDebugMessage(new DebugItem(DebugItemType.SystemMessage,
				suppressedContextMessage));
		}

		// Only agents that may retriage get the handoff contract; the fallback-and-help and
		// mode-guide agents never do.
		if (allowRetriage && !Agency.IsFallbackAndHelpAgent(agent) && !Agency.IsModeGuideAgent(agent))
		{
			messages.Insert(0, ChatMessage.CreateSystemMessage(AgentHandoffContractMessage));
			chatControlViewModel.HandleDebugMessage(new DebugItem(DebugItemType.SystemMessage,
				AgentHandoffContractMessage));
		}

		var sessionBrief = BuildSessionBrief();
		if (sessionBrief is { IsEmpty: false })
		{
			messages.Insert(0, ChatMessage.CreateSystemMessage(sessionBrief.Text));
			chatControlViewModel.HandleDebugMessage(new DebugItem(DebugItemType.SystemMessage,
				sessionBrief.Text));
		}

		if (BuildRemainingRequestNote() is { } remainingRequestMessage)
		{
			messages.Insert(0, ChatMessage.CreateSystemMessage(remainingRequestMessage));
			chatControlViewModel.HandleDebugMessage(new DebugItem(DebugItemType.SystemMessage,
				remainingRequestMessage));
		}

		if (!string.IsNullOrEmpty(retriageSameAgentHint))
		{
			messages.Insert(0, ChatMessage.CreateSystemMessage(retriageSameAgentHint));
			chatControlViewModel.HandleDebugMessage(new DebugItem(DebugItemType.SystemMessage,
				retriageSameAgentHint));
			// Cleared once used, so the hint goes into this request only and not into later calls.
			retriageSameAgentHint = null;
		}

		// Only the fallback-and-help agent gets the environment context.
		if (Agency.IsFallbackAndHelpAgent(agent))
		{
			var environmentContextMessage = assistantEnvironmentContextProvider.BuildSystemMessage();
			messages.Insert(0, ChatMessage.CreateSystemMessage(environmentContextMessage));
			chatControlViewModel.HandleDebugMessage(new DebugItem(DebugItemType.SystemMessage,
				environmentContextMessage));
		}

		// Either flag adds the triage section; IncludeTriageModeAgents is also passed on to shape
		// its content.
		if (agent.IncludeTriageModeNames || agent.IncludeTriageModeAgents)
		{
			var triageMessage =
				AgencyManager.CurrentAgency!.CreateTriageModeContext(agent.IncludeTriageModeAgents);
			if (!string.IsNullOrEmpty(triageMessage))
			{
				messages.Insert(0, ChatMessage.CreateSystemMessage(triageMessage));
				chatControlViewModel.HandleDebugMessage(new DebugItem(DebugItemType.SystemMessage,
					triageMessage));
			}
		}

		// The probe JSON string takes priority over both the probe context object and the live
		// context, and adds no thumbnail.
		if (agent.IncludeContext && probeContextJsonOverride is not null)
		{
			// Probe path: comparison harness feeds a verbatim JSON snapshot instead of the live context.
			messages.Insert(0, ChatMessage.CreateSystemMessage(probeContextJsonOverride));
			chatControlViewModel.HandleDebugMessage(new DebugItem(DebugItemType.Context,
				probeContextJsonOverride));
		}
		else if (agent.IncludeContext)
		{
			// A probe context object, when set, replaces the live storyline context; a null
			// context adds no message.
			var storylineContext = probeContextOverride ?? contextProvider.GetStorylineContext(agent.ContextArgs);
			if (storylineContext != null)
			{
				var contextMessage = storylineContext.GetJson();
				messages.Insert(0, ChatMessage.CreateSystemMessage(contextMessage));
				chatControlViewModel.HandleDebugMessage(new DebugItem(DebugItemType.Context,
					contextMessage));

				// Inserted after the JSON, so the image message lands in front of the context
				// JSON.
				if (storylineContext.CurrentSlideBaseThumbnail is { } thumbnail)
				{
					var uri = aiConnectImagesHelper.GetImageDataUri(thumbnail);
					messages.Insert(0, ChatMessage.CreateImageMessage(uri));
					chatControlViewModel.HandleDebugMessage(new DebugItem(DebugItemType.Thumbnail,
						uri));
				}
			}
		}

		var promptMessage = tokenReplacer.ReplaceTokens(agent.Prompt);
		// Placed ahead of every section above; only the agency prompt, inserted later, ends up
		// before it.
		messages.Insert(0, ChatMessage.CreateSystemMessage(promptMessage));

		// Added before the agent's own tools, so the retriage tool comes first in options.Tools;
		// its schema requires neither property, so a call with an empty object is valid.
		if (allowRetriage && !string.IsNullOrWhiteSpace(AgencyManager.CurrentAgency?.RetriageToolDescription))
		{
				options.Tools.Add(new()
				{
					Name = RetriageToolName,
					Description = tokenReplacer
						.ReplaceTokens(AgencyManager.CurrentAgency.RetriageToolDescription),
					// The optional remainingRequest lets the destination see only the unfinished slice.
					Parameters = """
{
  "type": "object",
  "properties": {
    "reason": {
      "type": "string",
      "description": "Optional. In a few words, what this request needs that your tools cannot do, for example \"needs image editing\" or \"needs navigation to slide master view\"."
    },
    "remainingRequest": {
      "type": "string",
      "description": "Optional, and only when you already did part of the request yourself: the part left for another agent, in the user's terms."
    }
  }
}
"""
				});
		}

		// Inserted last, so the agency prompt is the very first message; the two debug lines log
		// agency prompt then agent prompt, matching their final order even though the agent prompt
		// was inserted earlier.
		var agencyPrompt = tokenReplacer.ReplaceTokens(AgencyManager.CurrentAgency?.Prompt);
		messages.Insert(0, ChatMessage.CreateSystemMessage(agencyPrompt));
		chatControlViewModel.HandleDebugMessage(new DebugItem(DebugItemType.SystemMessage, agencyPrompt));
		chatControlViewModel.HandleDebugMessage(new DebugItem(DebugItemType.SystemMessage, promptMessage));

		// Schemas are awaited one tool at a time, so options.Tools keeps the order of agent.Tools
		// after any retriage tool.
		foreach (var tool in agent.Tools)
		{
			options.Tools.Add(new ChatTool
			{
				Name = tool.Name,
				Description = tokenReplacer.ReplaceTokens(tool.Description),
				Parameters = await tool.GetSchemaAsync().ConfigureAwait(false),
				IsStrict = tool.IsSchemaStrict
			});
		}

		if (agent.Prompt.Contains("{previewUnsupported}"))
		{
			var haveRetriage = options.Tools?.Any(t => t.Name.Equals(RetriageToolName, StringComparison.OrdinalIgnoreCase)) ?? true;
			if (!haveRetriage)
				_ = options.Tools?.All(t => t.Name != "PreviewTool");
		}
		// Logged only after every tool has been added, so the debug view shows the complete
		// options.
		chatControlViewModel.HandleDebugMessage(
			new DebugItem(DebugItemType.ChatOptions, options.ToString()));

		return (messages, options);
	}

	// Providers reject a conversation whose last message is an assistant turn without tool
	// calls, so this appends one synthetic user turn asking the model to continue.
	private static void EndOnUserTurn(List<ChatMessage> messages, IChatControlViewModel chatControlViewModel)
	{
		// Example: a last assistant message with plain text gets a continuation turn; one whose
		// ToolCalls is null or empty counts the same; an assistant turn with calls, or a user,
		// tool or system last message, or an empty list, leaves messages unchanged.
		var needsContinuation = messages.Count > 0 &&
			messages[^1] is { Role: ChatMessageRole.Assistant } lastMessage &&
			lastMessage.ToolCalls is not { Count: > 0 };
		if (!needsContinuation)
			return;

		messages.Add(ChatMessage.CreateUserMessage(ContinueAfterReplyNote));
		chatControlViewModel.HandleDebugMessage(new DebugItem(DebugItemType.UserPrompt,
			ContinueAfterReplyNote));
	}

	private List<ChatMessage> TrimMessages(int count, IChatControlViewModel chatControlViewModel,
		bool includeImages)
	{
		// count is the number of back-and-forth turns (a user message plus its reply) to send.
		// Copy so the trim below never mutates the live transcript.
		var trimmed = new List<ChatMessage>();
		// Example with count 1 and history U1 A1 U2 A2: walking back copies A2, U2 (1), A1, U1 (2
		// equals count+1) and stops, so both turns are sent; with fewer user messages than count+1
		// the whole history is copied.
		var userMessageCount = 0;
		for (var i = allMessages.Count - 1; i >= 0; i--)
		{
			trimmed.Insert(0, new(allMessages[i]));
			// Context-wake user messages are copied but not counted, so they never use up a turn.
			if (allMessages[i].Role == ChatMessageRole.User &&
				!FastTriage.IsContextWakeMessage(allMessages[i]) &&
				++userMessageCount == count + 1)
				break; // one extra user message captures the last assistant reply
		}

		foreach (var chatMessage in trimmed)
		{
			// System messages in the history are kept but not written to the debug view.
			if (chatMessage.Role is ChatMessageRole.User or ChatMessageRole.Assistant or ChatMessageRole.Tool)
				chatControlViewModel.HandleDebugMessage(
					new DebugItem(DebugItemType.ChatHistory, chatMessage.ToString()));

			// When include-images is off, strip out all image parts and mark the remaining parts.
			if (!includeImages && chatMessage.ContentParts?.Any(part => part.Type == ChatMessageContentPartType.Image) == true)
			{
				// After the image parts go, the suffix is added to every remaining part, text
				// parts included.
				chatMessage.ContentParts.RemoveAll(part => part.Type == ChatMessageContentPartType.Image);
				foreach (var part in chatMessage.ContentParts)
					part.TextOrImageUri += " (Image will be attached to request)";
			}
		}

		return trimmed;
	}

	private ChatMessage BuildUserChatMessage(string? userPrompt, IReadOnlyList<byte[]>? imageAttachments)
	{
		// A null or empty attachment list gives a plain text user message.
		if (imageAttachments is null || imageAttachments.Count < 1)
			return ChatMessage.CreateUserMessage(userPrompt);

		var dataUris = new List<string>();
		// Empty byte arrays are skipped, so a list holding only empty arrays also ends in a plain
		// text message.
		foreach (var bytes in imageAttachments)
			if (bytes is { Length: > 0 })
				dataUris.Add(aiConnectImagesHelper.GetImageDataUri(bytes));

		if (dataUris.Count >= 1)
			return ChatMessage.CreateMultiImageMessage(dataUris, userPrompt);

		return ChatMessage.CreateUserMessage(userPrompt);
	}

	/// <summary>
	/// Any other finish reason returns normally; only None and ContentFilter throw.
	/// </summary>
	private static void CheckForUnexpectedFinishReason(ChatFinishReason finishReason)
	{
		// A reply without a finish reason or one the content filter stopped ends the turn; a
		// ToolCalls finish goes on to run the calls.
		if (finishReason is ChatFinishReason.None or ChatFinishReason.ContentFilter)
			throw new UnexpectedFinishException(finishReason);
	}

	/// <summary>
	/// CurrentAgent becomes null when no agency is loaded.
	/// </summary>
	private void SetToFallbackAgent() => CurrentAgent = AgencyManager.CurrentAgency?.FallbackAgent;

	/// <summary>
	/// Runs the fallback agent's highlight ribbon tool directly for a highlight confirmation,
	/// without a model call, and records the tool call and its result in the conversation.
	/// </summary>
	private async Task<HighlightConfirmationFastPathExecution?> TryExecuteHighlightConfirmationFastPathAsync(
		HighlightRibbonToolArgs highlightArgs,
		IChatControlViewModel chatControlViewModel,
		Zaldaren.Undo.IUndoGroup undoGroup,
		HashSet<string> toolUndoNames,
		List<(ResponseType responseType, string taskResourceType, bool success)> responseTypes,
		int sessionVersion,
		IProgress<ChatActivity>? activityReporter,
		CancellationToken cancellationToken)
	{
		// Every null return means the fast path was not taken, with no message added to the
		// conversation.
		var routingAgent = AgencyManager.CurrentAgency?.FallbackAgent;
		if (routingAgent is null)
			return null;

		// The tool is found by a case-insensitive match of its name against the class name; a tool
		// that is not IAsyncTool also ends the fast path.
		var highlightAgentTool = routingAgent.Tools.FirstOrDefault(tool =>
			tool.Name.Equals(nameof(HighlightRibbonTool), StringComparison.OrdinalIgnoreCase));
		if (highlightAgentTool?.Tool is not IAsyncTool highlightTool)
			return null;

		SetCurrentAgent(sessionVersion, routingAgent);
		chatControlViewModel.HandleDebugMessage(new DebugItem(DebugItemType.GeneralMessage,
			"Highlight confirmation fast path"));

		// Format "N" gives 32 hex digits without hyphens; the same id links the debug entry, the
		// assistant tool call and the tool result.
		var toolCallId = Guid.NewGuid().ToString("N");
		var toolArguments = highlightArgs.SerializeToJson()!;
		chatControlViewModel.HandleDebugMessage(new DebugItem(DebugItemType.ToolCall,
			$"{nameof(HighlightRibbonTool)} ({toolCallId})\nArgs: {toolArguments}"));

		// The undo name is recorded before the tool runs, so it is present even if execution
		// throws.
		if (highlightTool is ISupportUndo highlightUndoTool)
			toolUndoNames.Add(highlightUndoTool.UndoActionName);

		var toolResult = await highlightTool.ExecuteAsync(toolCallId, toolArguments, undoGroup,
			activityReporter, cancellationToken).ConfigureAwait(false);

		// Checked after the await, because CurrentAgent may have become null while the tool ran;
		// nothing is recorded in that case.
		if (CurrentAgent is null)
			return null;

		if (toolResult != null && chatControlViewModel.CanShowToolResult(toolResult))
			await chatControlViewModel.SetToolResultAsync(toolResult, undoGroup).ConfigureAwait(false);

		// A null result is recorded as a failure.
		responseTypes.Add((highlightTool.ResponseType, routingAgent.TaskResourceType, toolResult?.IsSuccessful ?? false));

		// Append the assistant tool-call turn before its tool result.
		AddMessage(sessionVersion, ChatMessage.CreateAssistantMessage(null, toolCalls: [
			new ChatToolCall
			{
				Id = toolCallId,
				Function = new ChatToolCallFunction
				{
					Name = nameof(HighlightRibbonTool),
					Arguments = toolArguments
				}
			}]));

		// Called between the assistant tool-call turn and its tool result, the same order used
		// around other tool results.
		ReadProjectStateBeforeToolCall();

		// Pointing out a control changes nothing in the project.
		AddToolResultMessage(sessionVersion, toolCallId,
			toolResult?.ToolResponse.SerializeToJson(), changedProject: false);
		chatControlViewModel.HandleDebugMessage(new DebugItem(DebugItemType.ToolCallResponse,
			$"Response to {toolCallId}\n{toolResult?.ToolResponse.SerializeToJson()}"));

		if (highlightTool is IToolCommitsAssistantBubbleToHistory)
		{
			// The session is checked on both sides of the await, so a session replaced meanwhile
			// throws instead of committing the bubble text.
			ThrowIfSessionStale(sessionVersion);
			var highlightResponse = (await chatControlViewModel.NotifyAssistantMessageAppendsCompleteAsync(cancellationToken).ConfigureAwait(false)).Trim();
			ThrowIfSessionStale(sessionVersion);
			TryCommitAssistantBubbleToHistory(allMessages, highlightResponse);
		}

		// Success is false when the tool returned no result.
		return new HighlightConfirmationFastPathExecution(
			toolResult?.IsSuccessful ?? false,
			1,
			highlightTool.TaskTypeOverride,
			highlightTool is IRestoresChatFocus);
	}
	/// <summary>
	/// Pattern order matters: a tool that is both ITurnContextTool and ISyncTool takes the
	/// turn-context branch; a tool matching none of the three returns null without running.
	/// </summary>
	private async Task<IToolResult?> ExecuteToolCallAsync(ITool tool, ChatToolCall toolCall,
		Zaldaren.Undo.IUndoGroup undoGroup, IProgress<ChatActivity>? activityReporter,
		ChatTurnContext? turnContext, CancellationToken cancellationToken)
	{
		// Tools that begin on the main thread are switched to it before they run.
		if (tool is IToolBeginsOnMainThread)
			await jtf.SwitchToMainThreadAsync(cancellationToken);

		// A tool that reads the turn context gets the per-turn snapshot alongside its args.
		return tool switch
		{
			ITurnContextTool turnContextTool => turnContextTool.Execute(toolCall.Id, toolCall.ToolArguments,
				undoGroup, turnContext, activityReporter),
			ISyncTool syncTool => syncTool.Execute(toolCall.Id, toolCall.ToolArguments, undoGroup, activityReporter),
			IAsyncTool asyncTool => await asyncTool
				.ExecuteAsync(toolCall.Id, toolCall.ToolArguments, undoGroup, activityReporter, cancellationToken)
				.ConfigureAwait(false),
			_ => null
		};
	}

	/// <summary>
	/// Adds an error tool result for the failing tool call if it has none yet, and error tool results
	/// for all following tool calls, which were not executed.
	/// </summary>
	/// <param name="currentToolCall">The tool call that caused the exception.</param>
	/// <param name="toolCalls">All the tool calls in this iteration.</param>
	private void AddMessagesForToolError(int sessionVersion, ChatToolCall currentToolCall,
		IReadOnlyList<ChatToolCall> toolCalls, bool currentCallChangedProject,
		Guid? stateAfterCurrentCall = null)
	{
		// Does nothing for a stale session, so no error results are written into a newer
		// conversation.
		if (!IsCurrentSession(sessionVersion))
			return;

		// The failing call gets an error result only if no tool message with its id exists, so a
		// result written before the exception is kept.
		if (!allMessages.Exists(m =>
				m.ToolCallId == currentToolCall.Id && m.Role == ChatMessageRole.Tool))
		{
			var currentErrorToolResult = Tools.ToolResults.ToolResult.Failure(
				"A problem occurred while attempting to make the tool call. " +
				"Retrying should initiate the operation again.");

			TryAddToolResultMessage(sessionVersion, currentToolCall.Id,
				currentErrorToolResult.ToolResponse.SerializeToJson()!,
				currentCallChangedProject, out _, stateAfterCurrentCall);
		}

		// Example with calls a, b, c and b failing: b gets the error above if it had no result,
		// then c gets the not-executed result with changedProject false.
		for (var i = toolCalls.IndexOf(currentToolCall) + 1; i < toolCalls.Count; i++)
		{
			var skippedErrorToolResult = Tools.ToolResults.ToolResult.Failure(
				"This tool was not executed due to an error in one of the previous tools. " +
				"Retrying should initiate the operation again.");

			TryAddToolResultMessage(sessionVersion, toolCalls[i].Id,
				skippedErrorToolResult.ToolResponse.SerializeToJson()!, false, out _,
				stateAfterCurrentCall);
		}
	}

	private List<ChatMessage> GetWelcomeMessagePrompts()
	{
		var agency = AgencyManager.CurrentAgency;
		// Four system messages in fixed order: agency prompt, agent descriptions as JSON, reply
		// language, initial-message prompt; the language is the current culture's English name,
		// such as "German (Germany)" for de-DE.
		return
		[
			ChatMessage.CreateSystemMessage(agency.Prompt),
			ChatMessage.CreateSystemMessage("You have the following agents available to you: " +
				JsonHelper.SerializeToJson(agency.GetAgentDescriptions())),
			ChatMessage.CreateSystemMessage("Respond in " + System.Globalization.CultureInfo.CurrentCulture.EnglishName),
			ChatMessage.CreateSystemMessage(agency.InitialMessagePrompt)
		];
	}

	/// <summary>
	/// The agents that only the experimental agency has: enabled agents of the current agency whose name
	/// no other agency holds. None unless the experimental agency is in use.
	/// </summary>
	private List<Agent> GetExperimentalOnlyAgents()
	{
		// Returns an empty list when the experimental agency is off or no agency is loaded.
		if (!UseExperimentalAgency || AgencyManager.CurrentAgency is not { } current)
		{
			return [];
		}

		// Names from every other agency, compared case-insensitively; agencies with null Agents
		// add nothing.
		var otherNames = new HashSet<string>(
			AgencyManager.Agencies.Where(agency => !ReferenceEquals(agency, current))
				.SelectMany(agency => agency.Agents ?? [])
				.Select(agent => agent.Name),
			StringComparer.OrdinalIgnoreCase);
		// Example: current agency has enabled Alpha and Beta and another agency has "alpha", so
		// only Beta is returned; disabled agents are never returned.
		return (current.Agents ?? []).Where(agent => agent.IsEnabled && !otherNames.Contains(agent.Name)).ToList();
	}

	private List<ChatMessage> GetExperimentalMessagePrompts()
	{
		var prompts = new List<ChatMessage>();
		var experimentalAgents = GetExperimentalOnlyAgents();

		// With no experimental-only agents the list stays empty and no prompt is built.
		if (experimentalAgents is { Count: > 0 })
		{
			// Each bullet is an overview summary for one agent, not a list of capabilities or tasks.
			prompts.Add(ChatMessage.CreateSystemMessage(
				$"The following {experimentalAgents.Count} agent(s) are experimental. " +
				$"Produce exactly {experimentalAgents.Count} bullet(s), one per agent: " +
				$"{JsonHelper.SerializeToJson(experimentalAgents.Select(agent => new { agent.Name, agent.Description }))}"));
			// Same language line as the welcome prompts, placed between the agent list and the
			// formatting rules that refer back to both.
			prompts.Add(ChatMessage.CreateSystemMessage("Respond in " +
				System.Globalization.CultureInfo.CurrentCulture.EnglishName));
			prompts.Add(ChatMessage.CreateSystemMessage(
				"Using the experimental agents list from the prior system message, output a markdown " +
				"bulleted list only.\r\n\r\n" +
				"Rules:\r\n" +
				"- Output exactly one bullet per agent in that list. The number of bullets must equal " +
				"the number of agents.\r\n" +
				"- Never output multiple bullets for the same agent. Do not split one agent's " +
				"description into separate capabilities or tasks.\r\n" +
				"- Each bullet: **Agent display name** (localized): one brief suggested prompt (at " +
				"most 10 words) summarizing what that agent helps with overall.\r\n" +
				"- Use the agent Name for the display name and the Description only to choose a single " +
				"overall summary—not to enumerate every capability.\r\n" +
				"- Always ensure that your output is in the specified language. Convert the agent name " +
				"to the specified language as well.\r\n" +
				"- Output only the bulleted list. No introduction, headings, or closing text.\r\n" +
				"- Write in the language specified earlier. No periods at the end of bullets.\r\n\r\n" +
				"Example format (3 agents → exactly 3 bullets):\r\n\r\n" +
				"- **Display Name A**: Brief overall prompt for agent A\r\n" +
				"- **Display Name B**: Brief overall prompt for agent B\r\n" +
				"- **Display Name C**: Brief overall prompt for agent C"));
		}

		return prompts;
	}
}
