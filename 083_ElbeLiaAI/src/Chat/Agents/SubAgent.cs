using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using ElbeLia.AI.Chat.Context;
using ElbeLia.AI.Chat.Tools;
using ElbeLia.AI.Utils;
using Zaldaren.Configuration;
using Zaldaren.ThreeSixty.Model.AI;

namespace ElbeLia.AI.Chat.Agents;

/// <summary>
/// An agent run inside a tool of the chat (the Show Me agent of the highlight tool): its own prompt and
/// tools, its own short exchange with the model, whose tool calls it runs until the model answers without
/// one or the tool it was started for has run successfully.
/// </summary>
internal sealed class SubAgent(
    Agent agent,
    IAgencyManager agencyManager,
    IChatClient chatClient,
    IContextProvider contextProvider,
    TokenReplacer tokenReplacer,
    AiConnectImagesHelper aiConnectImagesHelper)
{
    private const int MaxModelCalls = 5;

    /// <summary>
    /// Sends the prompt (with its images, and the project's context when asked) and runs the calls the
    /// model makes. The answer's messages are every call, result and text of the exchange.
    /// </summary>
    public async Task<ChatResponse<string>> CompleteAsync(
        string userPrompt,
        IReadOnlyList<byte[]> imageAttachments,
        bool includeContext,
        string finalToolName,
        IProgress<ChatActivity> activityReporter,
        CancellationToken cancellationToken)
    {
        var toolHelper = ContainerFactoryBase.Container.Resolve<ToolHelper>();
        var messages = new List<ChatMessage>();
        var prompt = string.Join(Environment.NewLine + Environment.NewLine,
            new[] { agencyManager.CurrentAgency?.Prompt, agent.Prompt }.Where(text => !string.IsNullOrWhiteSpace(text)));
        if (prompt.Length > 0)
        {
            messages.Add(ChatMessage.CreateSystemMessage(tokenReplacer.ReplaceTokens(prompt)));
        }

        if (includeContext && agent.ContextArgs != null)
        {
            messages.Add(ChatMessage.CreateSystemMessage(contextProvider.GetStorylineContext(agent.ContextArgs).GetJson()));
        }

        messages.Add(imageAttachments is { Count: > 0 }
            ? ChatMessage.CreateMultiImageMessage(imageAttachments.Select(aiConnectImagesHelper.GetImageDataUri).ToList(), userPrompt)
            : ChatMessage.CreateUserMessage(userPrompt));

        var options = new ChatOptions
        {
            Model = agent.Model,
            FallbackModel = agent.FallbackModel,
            Temperature = agent.Temperature,
            ReasoningEffort = agent.ReasoningEffort,
            Tools = agent.Tools.Select(tool => toolHelper.ResolveTool(tool.Name)).Where(tool => tool != null).ToList(),
        };

        var newMessages = new List<ChatMessage>();
        ChatResponse<string> response = null;
        for (var call = 0; call < MaxModelCalls; call++)
        {
            response = await chatClient.CompleteAsync([.. messages, .. newMessages], options, activityReporter, cancellationToken)
                .ConfigureAwait(false);
            newMessages.AddRange(response.NewMessages);
            var toolCalls = response.NewMessages.SelectMany(message => message.ToolCalls ?? []).ToList();
            if (toolCalls.Count == 0)
            {
                break;
            }

            var finished = false;
            foreach (var toolCall in toolCalls)
            {
                activityReporter?.Report(ChatActivity.Working);
                var result = await toolHelper.CallToolAsync(toolCall, cancellationToken).ConfigureAwait(false);
                newMessages.Add(ChatMessage.CreateToolMessage(toolCall.Id,
                    tokenReplacer.ReplaceTokens(JsonHelper.SerializeToJson(result?.ToolResponse))));
                finished |= result?.IsSuccessful == true &&
                            string.Equals(toolCall.ToolName, finalToolName, StringComparison.OrdinalIgnoreCase);
            }

            if (finished)
            {
                break;
            }
        }

        return new ChatResponse<string>(response?.Value, newMessages, response?.FinishReason);
    }
}
