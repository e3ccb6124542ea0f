/*
 * Sends an AI result to the import operation that handles it. The result-type string picks an
 * operation class, and that class receives the result JSON, the context JSON and the type string
 * itself. The operation's DoWorkAsync then produces the outcome. Summary and TextSummary share one
 * class, as do AddQuestion and ModifyQuestion, and a boolean constructor argument tells each pair
 * apart.
 */
#nullable enable

using System;
using System.Threading.Tasks;

using ElbeLia.Ai.Import.Operations;

namespace ElbeLia.Ai.Import;

internal sealed class AiDataImporter
{
    public const string KnowledgeCheckResultType = "KnowledgeCheck";
    public const string SummaryResultType = "Summary";
    public const string TextSummaryResultType = "TextSummary";
    public const string QuizResultType = "Quiz";
    public const string QuestionBankQuizResultType = "QuestionBankQuiz";
    public const string ModifyQuestionResultType = "ModifyQuestion";
    public const string AddQuestionResultType = "AddQuestion";

    /// <summary>
    /// The operation is chosen and awaited in one step. ConfigureAwait(false) lets the continuation
    /// run off the caller's synchronization context. An unknown type throws before any import work
    /// starts.
    /// </summary>
    public static async Task<AiImportOperationResult> ImportAiResultAsync(string resultType, string resultJson, string contextJson)
    {
        return await GetImportOperationFromResultType(resultType, resultJson, contextJson)
            .DoWorkAsync()
            .ConfigureAwait(false);
    }

    private static IAiImportOperation GetImportOperationFromResultType(string resultType, string resultJson, string contextJson)
    {
        // A switch on a string compares with exact, case-sensitive ordinal equality, so "quiz" or
        // "Quiz " reaches the default branch. A null resultType also ends up there.
        switch (resultType)
        {
            case KnowledgeCheckResultType:
                return new ImportAiKnowledgeCheckDataOperation(resultJson, contextJson, resultType, false);
            case SummaryResultType:
                return new ImportAiSummaryDataOperation(resultJson, contextJson, resultType, false);
            case TextSummaryResultType:
                return new ImportAiSummaryDataOperation(resultJson, contextJson, resultType, true);
            case QuizResultType:
                return new ImportAiQuizDataOperation(resultJson, contextJson, resultType);
            case QuestionBankQuizResultType:
                return new ImportAiQuestionBankQuizDataOperation(resultJson, contextJson, resultType);
            case ModifyQuestionResultType:
                // ModifyQuestion passes true and AddQuestion passes false to the same class, and
                // that flag is the only difference between them.
                return new ImportAiQuestionDataOperation(resultJson, contextJson, resultType, true);
            case AddQuestionResultType:
                return new ImportAiQuestionDataOperation(resultJson, contextJson, resultType, false);
            default:
                throw new ArgumentException("Unknown result type: " + resultType);
        }
    }
}
