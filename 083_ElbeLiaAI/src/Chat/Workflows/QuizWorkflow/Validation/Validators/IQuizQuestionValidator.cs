/*
 * Contract for one quiz question validator: a Name, a ShouldRun test over the validation context,
 * and ValidateAsync returning a read-only collection of findings.
 */
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Validation.Models;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow.Validation.Validators;

internal interface IQuizQuestionValidator
{
    string Name { get; }
    bool ShouldRun(QuizValidationContext context);
    Task<IReadOnlyCollection<ValidatorFinding>> ValidateAsync(
        QuizValidationContext context, 
        CancellationToken cancellationToken = default);
}
