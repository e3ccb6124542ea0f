using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared;

namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow.Validation.Models;

/// <summary>
/// What the validators judge one question by: the question (before and after the change), the
/// user's request, the source content it was written from and the analyses made of both.
/// </summary>
internal sealed class QuizValidationContext
{
    public string? QuestionTitle { get; init; }

    public QuestionDiff QuestionDiff { get; init; } = null!;

    public string? UserRequest { get; init; }

    public QuizContext? QuestionSourceContent { get; init; }

    public QuizSourceAnalysis? SourceAnalysis { get; init; }

    public QuestionAnalysis? QuestionAnalysis { get; init; }
}
