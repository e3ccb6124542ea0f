using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Validation.Models;
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Validation.Validators;
using Serilog;

namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow.Validation;

/// <summary>
/// Runs every validator that applies to the question and returns their findings together.
/// </summary>
internal sealed class QuestionValidationWorkflow : IQuestionValidationWorkflow
{
    private readonly IReadOnlyList<IQuizQuestionValidator> validators;

    public QuestionValidationWorkflow(IChatClient chatClient, ILogger logger)
    {
        validators = [new WordBankQualityValidator(chatClient, logger)];
    }

    public async Task<IReadOnlyCollection<ValidatorFinding>> RunAsync(
        QuizValidationContext context,
        CancellationToken cancellationToken = default)
    {
        var findings = new List<ValidatorFinding>();
        foreach (var validator in validators.Where(validator => validator.ShouldRun(context)))
        {
            findings.AddRange(await validator.ValidateAsync(context, cancellationToken).ConfigureAwait(false));
        }

        return findings;
    }
}
