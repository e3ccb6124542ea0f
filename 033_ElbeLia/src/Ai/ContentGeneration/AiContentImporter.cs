/*
 * Feeds AI connect responses into the storyline import pipeline. GetStorylineContext first
 * snapshots the editor state as JSON, and callers pass that string as storylineContext to the
 * Import methods. Each Import method serializes its payload and hands it to
 * AiDataImporter.ImportAiResultAsync, along with an operation name chosen by a flag. CheckInputs
 * is a separate guard that reports missing input text as a failed result instead of throwing.
 */
using Zaldaren.Design.Ai;
using Zaldaren.Model.AI;
using ElbeLia.Ai.Import;
using ElbeLia.Ai.Import.Operations;
using ElbeLia.AI.Utils;
using ElbeLia.Properties;
using Zaldaren.ThreeSixty.Model;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;

namespace ElbeLia.Ai.ContentGeneration;

internal class AiContentImporter(StorylineStateProvider storylineStateProvider) : IAiContentImporter
{
    private readonly StorylineStateProvider storylineStateProvider = storylineStateProvider;

    /// <summary>
    /// The state is captured at call time and the guids are copied to an array, so later selection
    /// changes do not alter the returned JSON.
    /// </summary>
    public string GetStorylineContext(IEnumerable<Guid> slideGuids)
    {
        var state = storylineStateProvider.GetStorylineState();
        var context = new AiImportContext("SpecificSlides", slideGuids.ToArray(), state);
        return JsonHelper.SerializeToJson(context);
    }

    /// <summary>
    /// On success the out result is null. When HasInputs is false, it holds a failure carrying the
    /// insufficient-text resource message.
    /// </summary>
    public bool CheckInputs(AiConnectDataBase aiConnectData, out IAiImportOperationResult? checkInputsFailureResult)
    {
        if (!aiConnectData.HasInputs())
        {
            checkInputsFailureResult = AiImportOperationResult.Fail(Resources.AiContentImporterInsufficientTextMessage);
            return false;
        }

        checkInputsFailureResult = null; // All Good!
        return true;
    }

    /// <summary>
    /// Only the Outputs part of the response is serialized, and the flag chooses between the
    /// "TextSummary" and "Summary" operations.
    /// </summary>
    public async Task<IAiImportOperationResult?> ImportSummaryAsync(bool plainTextSummary,
        AiConnectSummaryResponse summaryResponse,
        string storylineContext)
    {
        var aiCategoryResponseString = JsonHelper.SerializeToJson(summaryResponse.Outputs);
        return await AiDataImporter.ImportAiResultAsync(plainTextSummary ? "TextSummary" : "Summary",
                aiCategoryResponseString, storylineContext)
            .ConfigureAwait(false);
    }

    public async Task<IAiImportOperationResult?> ImportQuestionsAsync(AiConnectBlockGenerationWorkflowResponse workflowResponse,
        string storylineContext,
        bool replace)
    {
        // A null response or a missing PreviewContent gives a failed result with no message
        // instead of an exception.
        var aiResponse = workflowResponse?.PreviewContent;
        if (aiResponse is null)
        {
            return AiImportOperationResult.Fail(null);
        }

        const string multipleResponse = "multiple-response";
        const string multipleChoice = "multiple-choice";
            
        // Automatically change question type based on number of correct answers
        var numberOfCorrectAnswers = aiResponse.Answers.Count(choice => choice.Correct);
        aiResponse.Type = numberOfCorrectAnswers > 1 ? multipleResponse : multipleChoice;
            
        // Use the answer title as its value
        foreach (var answer in aiResponse.Answers)
        {
            // Value is overwritten with Title, so the import reads the title text as each answer's
            // value.
            answer.Value = answer.Title;
        }

        var aiResult = new AiConnectQuestionsResponseOutput
        {
            Data = new[]
            {
                aiResponse
            }
        };

        // The single question is wrapped in one output's Data array, and that output is serialized
        // as a one-element array.
        var aiResultString = JsonHelper.SerializeToJson(new[]
        {
            aiResult
        })!;

        // The replace flag chooses between "ModifyQuestion" and "AddQuestion".
        return await AiDataImporter
            .ImportAiResultAsync(replace ? "ModifyQuestion" : "AddQuestion", aiResultString, storylineContext)
            .ConfigureAwait(false);
    }

    /// <summary>
    /// Only Outputs is serialized, and newQuestionBank chooses between the "QuestionBankQuiz" and
    /// "Quiz" operations.
    /// </summary>
    public async Task<IAiImportOperationResult?> ImportQuizAsync(bool newQuestionBank, AiConnectQuestionsResponse questionsResponse, string storylineContext)
    {
        var aiResponseString = JsonHelper.SerializeToJson(questionsResponse.Outputs);
        return await AiDataImporter
            .ImportAiResultAsync(newQuestionBank ? "QuestionBankQuiz" : "Quiz", aiResponseString, storylineContext)
            .ConfigureAwait(false);
    }
}
