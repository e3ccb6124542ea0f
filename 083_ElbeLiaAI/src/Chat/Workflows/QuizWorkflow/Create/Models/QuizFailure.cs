/*
 * A record holding an optional question type and an optional message.
 */
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.Questions;

namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow.Create.Models;

internal record QuizFailure(QuestionRequestTypes? QuestionType, string? Message);
