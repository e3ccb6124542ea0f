using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared;
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.Questions;
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Validation.Models;
using ChatMessage = Zaldaren.ThreeSixty.Model.AI.ChatMessage;

namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow.Validation;

/// <summary>
/// Asks the question analysis agent (an embedded YAML resource) what one question assesses and
/// how a learner reads it.
/// </summary>
internal sealed class QuestionAnalyzer(IChatClient chatClient) : IQuestionAnalyzer
{
    private const string AgentResourceName =
        "ElbeLia.AI.Chat.Workflows.QuizWorkflow.Validation.Agents.QuestionAnalyzerAgent.yaml";

    public async Task<QuestionAnalysis> AnalyzeAsync(BaseQuestion question, string quizQuestionId, CancellationToken cancellationToken = default)
    {
        var agent = WorkflowAgent.LoadFromYaml(AgentResourceName)
                    ?? throw new KeyNotFoundException("Question analysis agent not found in resources");

        ChatMessage[] messages =
        [
            ChatMessage.CreateSystemMessage(agent.Instructions),
            ChatMessage.CreateUserMessage($"Question {quizQuestionId}:{Environment.NewLine}{QuizContextService.SerializeToYaml(question)}")
        ];
        var response = await chatClient.CompleteAsync<QuestionAnalysis>(messages, agent.Options, cancellationToken)
            .ConfigureAwait(false);
        return response.Value ?? throw new InvalidOperationException("Question analysis returned no response.");
    }
}
