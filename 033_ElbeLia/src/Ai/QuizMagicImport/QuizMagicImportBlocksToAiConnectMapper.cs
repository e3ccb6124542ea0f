/*
 * Converts a list of imported quiz blocks into one AIConnect questions response, keeping only
 * blocks whose data is multiple choice and counting the rest as skipped. Map walks the blocks in
 * order and turns each multiple-choice block into an output data entry through MapMultipleChoice.
 * It packs every entry into a single output, and MapFeedbackType normalises the feedback mode.
 * Null text fields become empty strings, so no null text from the source reaches the response.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElbeLia.Ai.QuizMagicImport.Models;
using ElbeLia.Ai.QuizMagicImport.Models.BlockData;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.Ai.QuizMagicImport;

/// <summary>
/// Maps imported quiz question blocks into AIConnect generation response models.
/// </summary>
internal static class QuizMagicImportBlocksToAiConnectMapper
{
    public static QuizMagicImportAiQuizMappingResult Map(IReadOnlyList<QuizMagicImportBlockItem> blocks)
    {
        // Null or empty input yields a response with an empty Outputs array and zero counts, not a
        // null response.
        if (blocks is null || blocks.Count == 0)
        {
            return new QuizMagicImportAiQuizMappingResult(
                new AiConnectQuestionsResponse { Outputs = Array.Empty<AiConnectQuestionsResponseOutput>() },
                0,
                0);
        }

        var mapped = new List<AiConnectQuestionsResponseOutputData>();
        var skippedBlockCount = 0;

        foreach (var block in blocks)
        {
            // Null blocks and blocks with null or non-multiple-choice data both land here, so
            // skipped plus mapped always equals blocks.Count.
            if (block?.BlockData is not QuizMagicImportMultipleChoiceBlockData multipleChoiceBlockData)
            {
                skippedBlockCount++;
                continue;
            }

            mapped.Add(MapMultipleChoice(multipleChoiceBlockData));
        }

        // All questions share one output. For 3 blocks with 2 multiple-choice, Outputs has one
        // element whose Data holds 2 entries. With none mapped, Outputs is empty rather than
        // holding an empty output.
        var outputs = mapped.Count == 0
            ? Array.Empty<AiConnectQuestionsResponseOutput>()
            : new[]
            {
                new AiConnectQuestionsResponseOutput
                {
                    Data = mapped.ToArray()
                }
            };

        var response = new AiConnectQuestionsResponse
        {
            Outputs = outputs
        };

        return new QuizMagicImportAiQuizMappingResult(response, mapped.Count, skippedBlockCount);
    }

    private static AiConnectQuestionsResponseOutputData MapMultipleChoice(
        QuizMagicImportMultipleChoiceBlockData multipleChoiceBlockData)
    {
        // Both Value and Title take the option's title. A null option still produces an answer,
        // with empty text and Correct false, so the answer count matches the source list.
        var answers = (multipleChoiceBlockData.Answers ?? Enumerable.Empty<QuizMagicImportAnswerOption>()).Select(a => new AiConnectQuestionsResponseAnswer
        {
            Value = a?.Title ?? string.Empty,
            Title = a?.Title ?? string.Empty,
            Correct = a?.Correct ?? false,
            Explanation = a?.Explanation ?? string.Empty
        }).ToArray();

        // Type follows the number of correct answers: 2 of 4 correct gives multiple-response,
        // while 1 or even 0 correct gives multiple-choice.
        var isMultipleResponse = answers.Count(x => x.Correct) > 1;
        var outputType = isMultipleResponse ? "multiple-response" : "multiple-choice";

        return new AiConnectQuestionsResponseOutputData
        {
            Type = outputType,
            Question = multipleChoiceBlockData.Question ?? string.Empty,
            Answers = answers,
            FeedbackCorrect = multipleChoiceBlockData.FeedbackCorrect ?? string.Empty,
            FeedbackIncorrect = multipleChoiceBlockData.FeedbackIncorrect ?? string.Empty,
            FeedbackType = MapFeedbackType(multipleChoiceBlockData.FeedbackType)
        };
    }

    /// <summary>
    /// Any casing of CHOICE maps to CHOICE; null, empty and every other value fall back to
    /// CORRECT_INCORRECT.
    /// </summary>
    private static string MapFeedbackType(string feedbackType)
    {
        if (string.IsNullOrEmpty(feedbackType))
        {
            return "CORRECT_INCORRECT";
        }

        return string.Equals(feedbackType, "CHOICE", StringComparison.OrdinalIgnoreCase)
            ? "CHOICE"
            : "CORRECT_INCORRECT";
    }
}
