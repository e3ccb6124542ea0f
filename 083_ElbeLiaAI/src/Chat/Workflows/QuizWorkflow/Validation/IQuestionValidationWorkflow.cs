/*
 * Declares the contract for running validation over a QuizValidationContext and returning its
 * ValidatorFinding results as a read-only collection.
 */
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Validation.Models;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow.Validation;

internal interface IQuestionValidationWorkflow
{
    Task<IReadOnlyCollection<ValidatorFinding>> RunAsync(
        QuizValidationContext context,
        CancellationToken cancellationToken = default);
}
