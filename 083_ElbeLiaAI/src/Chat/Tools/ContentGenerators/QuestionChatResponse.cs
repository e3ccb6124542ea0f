using ElbeLia.AI.Chat.Tools.ToolResults;
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Create.Models;
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.Questions;
using System;
using System.Collections.Generic;

namespace ElbeLia.AI.Chat.Tools.ContentGenerators;

/// <summary>
/// Represents the response from a chat interaction.
/// </summary>
/// <param name="NavTargetShapeId">
/// For focus questions, the shape the question was authored to.
/// </param>
internal sealed record QuestionChatResponse(BaseQuestion Question, ChatReference[] Sources, Guid? NavTargetShapeId = null, string? TitleText = null)
{
    /// <summary>
    /// Forwards to the wrapped question, so the slide id always matches Question and cannot be set
    /// separately on the record.
    /// </summary>
    public string QuestionSlideId => Question.QuestionSlideId;
}

/// <summary>
/// Represents the response from a chat interaction containing a quiz.
/// </summary>
internal sealed record QuizChatResponse(IReadOnlyList<QuestionChatResponse> SuccessfulQuestions, IReadOnlyList<QuizFailure> Failures);
