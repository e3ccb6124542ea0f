/*
 * Bundles one mapping outcome: the AIConnect response built from imported blocks, with the number
 * of questions produced and the number of blocks left out.
 */
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.Ai.QuizMagicImport;

/// <summary>
/// Result of mapping local quiz blocks to AIConnect response format.
/// </summary>
internal readonly struct QuizMagicImportAiQuizMappingResult
{
    public AiConnectQuestionsResponse QuestionsResponse { get; }
    public int MappedQuestionCount { get; }
    /// <summary>
    /// As filled by Map, this counts null blocks and blocks whose data is not multiple choice.
    /// </summary>
    public int SkippedBlockCount { get; }

    public QuizMagicImportAiQuizMappingResult(
        AiConnectQuestionsResponse questionsResponse,
        int mappedQuestionCount,
        int skippedBlockCount)
    {
        QuestionsResponse = questionsResponse;
        MappedQuestionCount = mappedQuestionCount;
        SkippedBlockCount = skippedBlockCount;
    }
}
