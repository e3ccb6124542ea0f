/*
 * Declares the contract for producing a QuestionAnalysis from one BaseQuestion and its quiz
 * question id, with optional cancellation.
 */
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.Questions;
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Validation.Models;
using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow.Validation;

internal interface IQuestionAnalyzer
{
    Task<QuestionAnalysis> AnalyzeAsync(BaseQuestion question, string quizQuestionId, CancellationToken cancellationToken = default);
}
