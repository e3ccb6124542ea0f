/*
 * Imports AI responses as summaries, questions or quizzes, each taking a storyline context string.
 * GetStorylineContext builds such a string from slide GUIDs, and CheckInputs validates response
 * data.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Zaldaren.Model.AI;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.Design.Ai;

public interface IAiContentImporter
{
    string GetStorylineContext(IEnumerable<Guid> slideGuids);

    /// <summary>
    /// Returns a bool and hands back a failure result through the out parameter for the caller to
    /// return.
    /// </summary>
    bool CheckInputs(AiConnectDataBase aiConnectData, out IAiImportOperationResult checkInputsFailureResult);

    Task<IAiImportOperationResult> ImportSummaryAsync(bool plainTextSummary, AiConnectSummaryResponse summaryResponse, string storylineContext);

    Task<IAiImportOperationResult> ImportQuestionsAsync(AiConnectBlockGenerationWorkflowResponse workflowResponse, string storylineContext, bool replace);

    Task<IAiImportOperationResult> ImportQuizAsync(bool newQuestionBank, AiConnectQuestionsResponse questionsResponse, string storylineContext);
}
