using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.Questions;
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Validation.Models;
using ElbeLia.AI.Utils;
using Serilog;
using ChatMessage = Zaldaren.ThreeSixty.Model.AI.ChatMessage;

namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow.Validation.Validators;

/// <summary>
/// A validator for one question type: runs only on questions of that type, and asks its agent
/// (an embedded YAML resource) for the checks the question fails.
/// </summary>
internal abstract class QuestionTypeQualityValidatorBase<TQuestion> : IQuizQuestionValidator
    where TQuestion : BaseQuestion
{
    private readonly IChatClient chatClient;

    protected QuestionTypeQualityValidatorBase(IChatClient chatClient, ILogger logger)
    {
        this.chatClient = chatClient;
        Logger = logger;
    }

    protected ILogger Logger { get; }

    protected abstract string AgentResourceName { get; }

    public abstract string Name { get; }

    /// <summary>
    /// The object the agent reads (as JSON) for one question.
    /// </summary>
    protected abstract object CreateAgentContext(QuizValidationContext context);

    public virtual bool ShouldRun(QuizValidationContext context) => context?.QuestionDiff?.After is TQuestion;

    public async Task<IReadOnlyCollection<ValidatorFinding>> ValidateAsync(
        QuizValidationContext context,
        CancellationToken cancellationToken = default)
    {
        var agent = WorkflowAgent.LoadFromYaml(AgentResourceName)
                    ?? throw new KeyNotFoundException($"{Name} validator agent not found in resources");

        ChatMessage[] messages =
        [
            ChatMessage.CreateSystemMessage(agent.Instructions),
            ChatMessage.CreateUserMessage(JsonHelper.SerializeToJson(CreateAgentContext(context)) ?? string.Empty)
        ];
        var response = await chatClient.CompleteAsync<ValidationResult>(messages, agent.Options, cancellationToken)
            .ConfigureAwait(false);

        // A check graded NonIssue was considered and passed, so it is no finding.
        var findings = (response.Value?.Findings ?? [])
            .Where(finding => finding is not null && finding.Severity != QuizValidationSeverity.NonIssue)
            .ToArray();
        foreach (var finding in findings)
        {
            finding.ValidatorName = Name;
            finding.QuestionSlideId = context.QuestionDiff.After.QuestionSlideId;
        }

        Logger.Debug("Quiz validator {Validator} found {Count} issue(s)", Name, findings.Length);
        return findings;
    }

    private sealed class ValidationResult
    {
        [Description("One finding per failed check. Return an empty array when the question passes every check.")]
        public ValidatorFinding[] Findings { get; init; } = [];
    }
}
