/*
 * Records one validation attempt: the question diff that was checked, the validator findings
 * raised and the edits that were applied.
 */
using System.Collections.Generic;
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Edit.Requests;
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared;

namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow.Validation.Models;

internal sealed record QuizValidationAttempt(
    QuestionDiff QuestionDiff,
    IReadOnlyCollection<ValidatorFinding> Findings,
    IReadOnlyCollection<EditRequest> AppliedEdits
);
