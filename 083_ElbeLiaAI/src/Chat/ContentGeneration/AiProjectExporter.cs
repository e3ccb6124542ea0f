/*
 * Builds request payloads for an AI service from slide text. These cover summary and question
 * inputs, block-generation workflow data for a new knowledge check, and workflow data rebuilt from
 * an existing question. The slide-based paths first commit pending slide view edits, then read
 * slide text through the AiProjectData in the ElbeLia.Ai.Export namespace. Every payload is tagged
 * with the project GUID as its resource ID. Summary and question text is grouped by word count
 * into at most 1000-word chunks, and regrouped evenly when that yields more than seven.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Zaldaren;
using Zaldaren.Design.UI;
using Zaldaren.ThreeSixty.Model;

#nullable enable

namespace ElbeLia.AI.Chat.ContentGeneration;

internal sealed class AiProjectExporter(IStorylineContext storylineContext)
{
    public AiConnectSummaryData GetSummaryData(Guid[]? slideGuids, string? supplementalPrompt)
    {
        // The supplemental prompt is inserted into a resource format string, and a null prompt
        // formats as empty text.
        var data = new AiConnectSummaryData
        {
            BeforeSummaryText = Properties.Resources.BeforeSummaryText,
            AfterSummaryText = Properties.Resources.AfterSummaryText,
            Inputs = ChunkInputs(GetInputStrings(slideGuids!)),
            SupplementalPrompt = string.Format(Properties.Resources.SummarySupplementalPromptFormatString, supplementalPrompt),
            Metadata = GetMetadata()
        };

        return data;
    }

    /// <summary>
    /// The text of the given slides, chunked as for a summary, with the author's directions, for
    /// generating quiz questions.
    /// </summary>
    public AiConnectQuestionsData GetQuestionsData(Guid[]? slideGuids, string? directions)
    {
        // Unlike the summary, the directions are passed as given, with no format string and no
        // before or after text.
        return new AiConnectQuestionsData
        {
            Inputs = ChunkInputs(GetInputStrings(slideGuids!)),
            SupplementalPrompt = directions,
            Metadata = GetMetadata()
        };
    }

    public GetBlockGenerationWorkflowDataResult GetBlockGenerationWorkflowData(Guid[]? slideGuids, string? topicPrompt, string? topicUserInput)
    {
        var rawData = GetProjectData(slideGuids);

        var contentBuilder = new StringBuilder();

        // Slide contents are appended with no separator between slides.
        foreach (var input in rawData.AiInputChunks)
        {
            contentBuilder.Append(input.Content);
        }

        // This fails only when both the slide text and the user's topic input are blank. The
        // returned result then carries a message instead of workflow data.
        if (string.IsNullOrWhiteSpace(contentBuilder.ToString()) && string.IsNullOrWhiteSpace(topicUserInput))
            return new GetBlockGenerationWorkflowDataResult("The selected slides do not contain enough content. Let the user know they should try again and select slides with text. Never list slide IDs in your message to the user.");

        // Each call gets a new conversation key, and all slide text goes in as one content entry.
        var context = new AiConnectBlockGenerationWorkflowDataContext()
        {
            ConversationKey = Guid.NewGuid(),
            WorkflowKey = "knowledgeCheckTod",
            Content = new[] { contentBuilder.ToString() }
        };

        var formData = new AiConnectBlockGenerationWorkflowDataFormData()
        {
            Topic = new AiConnectBlockGenerationWorkflowDataFormDataTopic()
            {
                Prompt = topicPrompt,
                Responses =
                [
                    new AiConnectBlockGenerationWorkflowDataFormDataTopicResponse()
                    {
                        UserInput = topicUserInput
                    }
                ]
            }
        };

        var workflowData = new AiConnectBlockGenerationWorkflowData()
        {
            Context = context,
            CurrentStep = 0,
            CurrentStepMessageIndex = 0,
            FormData = formData,
            Metadata = GetMetadata()
        };

        return new GetBlockGenerationWorkflowDataResult(workflowData);
    }

    public AiConnectBlockGenerationWorkflowData GetBlockGenerationWorkflowDataForExistingQuestion(AiConnectQuestionsResponseOutputData questionData)
    {
        List<string> answers = [];
        List<string> correctAnswers = [];
        List<string> feedbackList = [];

        // FeedbackType "CHOICE", in any case, builds per-answer feedback. Any other value uses the
        // question-level correct and incorrect feedback.
        var isChoice = questionData.FeedbackType.Equals("CHOICE", StringComparison.OrdinalIgnoreCase);

        var index = 0;
        foreach (var answer in questionData.Answers!)
        {
            // Answers are lettered by position. With three answers where only the second is
            // correct, the lines read "A) …", "B) …", "C) …" and the correct list is "B".
            var answerLetter = GetIndexLetter(index);
            var answerText = answerLetter + ") " + answer.Value;

            answers.Add(answerText);
            if (answer.Correct)
            {
                correctAnswers.Add(answerLetter);
            }

            var correctString = "Correct";
            var incorrectString = "Incorrect";

            if (isChoice)
            {
                var choiceFeedback = $"{answerLetter}) {(answer.Correct ? correctString : incorrectString)}: {answer.Explanation}";
                feedbackList.Add(choiceFeedback);
            }

            index++;
        }

        var answersString = ((IEnumerable<string>)answers).JoinNonEmptyWithNewLine();

        string feedbackString;
        if (isChoice)
        {
            feedbackString = feedbackList.JoinNonEmptyWithNewLine();
        }
        else
        {
            feedbackString = $"Correct: {questionData.FeedbackCorrect}\nIncorrect: {questionData.FeedbackIncorrect}";
        }

        // The question becomes one text block with Question, Answers, Correct Answer(s) and
        // Feedback sections separated by blank lines.
        var questionBuiltString = $"Question:\n{questionData.Question?.Trim() ?? string.Empty}\n\nAnswers:\n{answersString}\n\nCorrect Answer(s): {string.Join(", ", correctAnswers)}\n\nFeedback:\n{feedbackString}";

        var context = new AiConnectBlockGenerationWorkflowDataContext()
        {
            ConversationKey = Guid.NewGuid(),
            WorkflowKey = "knowledgeCheck",
            Content = new[] { questionBuiltString }
        };

        // Unlike the slide-based workflow, this sets the knowledgeCheck block keys, leaves the
        // step fields at their defaults and sends an empty form object.
        return new AiConnectBlockGenerationWorkflowData()
        {
            Context = context,
            Block = "knowledgeCheck",
            SourceBlockKey = "knowledgeCheck",
            ToBlockKey = "knowledgeCheck",
            FormData = new object(),
            Metadata = GetMetadata()
        };
    }

    public static string GetIndexLetter(int index)
    {
        // Offsets from 'A' by the index: 0 gives "A" and 2 gives "C". Indexes past 25 continue
        // into the characters after 'Z'.
        return ((char)('A' + index)).ToString();
    }

    private IList<string> GetInputStrings(Guid[] slideGuids)
    {
        // Chunks with empty content are left out, and slide order is kept.
        return GetProjectData(slideGuids).AiInputChunks
            .Where(chunk => !string.IsNullOrEmpty(chunk.Content))
            .Select(chunk => chunk.Content)
            .ToList();
    }

    private AiConnectInput[] ChunkInputs(IList<string> rawInputs, int? inputCountProperty = null)
    {
        // These evaluate to 1 and 7, the accepted range of chunk counts.
        var minInputCount = Math.Ceiling(1.0);
        var maxInputCount = Math.Floor(7.5);

        //Use word count limit to determine chunks
        var result = ChunkByWordCount(rawInputs, 1000, inputCountProperty);

        //Input Guidance for Summary requires at least 1 chunk and no more than 7 to function properly
        if (result.Length >= minInputCount && result.Length <= maxInputCount) return result;

        // For example, 20 texts of 900 words each give 20 word-count chunks. That is over 7, so
        // ChunkEvenly groups them ceil(20/7) = 3 per chunk, yielding 7 chunks.
        var chunkLimit = result.Length > maxInputCount ? maxInputCount : minInputCount;

        return ChunkEvenly(rawInputs, chunkLimit, inputCountProperty);
    }

    private AiConnectInput[] ChunkByWordCount(IList<string> rawInputs, double maxWordCount, int? inputCountProperty)
    {
        List<string> currentChunk = [];
        List<AiConnectInput> outputInputs = [];

        var currentWordCount = 0;

        foreach (var raw in rawInputs)
        {
            // For example, texts of 600, 300 and 200 words give chunks of 900 and 200 words,
            // because 900 + 200 exceeds 1000.
            var newWordCount = GetWordCount(raw);

            // A single text over 1000 words is never split; it becomes its own oversized chunk.
            // When the first text overflows, no chunk is emitted before it.
            if (currentChunk.Count > 0 && currentWordCount + newWordCount > maxWordCount)
            {
                AddInput(currentChunk, outputInputs, inputCountProperty);

                currentWordCount = 0;
                currentChunk.Clear();
            }

            currentWordCount += newWordCount;
            currentChunk.Add(raw);
        }

        // This final call runs even when nothing was collected, so an empty input list still
        // yields one chunk.
        AddInput(currentChunk, outputInputs, inputCountProperty);

        return outputInputs.ToArray();
    }

    private AiConnectInput[] ChunkEvenly(IList<string> rawInputs, double chunkLimit, int? inputCountProperty)
    {
        if (rawInputs.Count == 0)
            return [];

        //Determine the ideal amount of inputs we should send per input ai request
        var inputsPerAiRequest = (int)Math.Ceiling(rawInputs.Count / chunkLimit);

        List<AiConnectInput> outputInputs = [];

        //Chunk the inputs so that we create the inputs as needed per the inputsPerAiRequest evenly.
        foreach (var chunkContent in rawInputs.Chunk(inputsPerAiRequest))
        {
            AddInput(chunkContent, outputInputs, inputCountProperty);
        }

        return outputInputs.ToArray();
    }

    private void AddInput(IList<string> chunkContent, List<AiConnectInput> inputs, int? inputCountProperty)
    {
        var input = new AiConnectInput
        {
            Content = chunkContent.JoinNonEmptyWithNewLine(),
            Count = inputCountProperty
        };

        inputs.Add(input);
    }

    private static int GetWordCount(string text)
    {
        // Runs of spaces and line breaks count as one separator, while tabs do not separate words.
        return text.Split([' ', '\r', '\n'], StringSplitOptions.RemoveEmptyEntries).Length;
    }

    private ElbeLia.Ai.Export.AiProjectData GetProjectData(Guid[]? slideGuids)
    {
        // Pending edits in the slide view, when one exists, are committed before slide text is
        // read.
        EnsureDataIsCommitted();

        return new ElbeLia.Ai.Export.AiProjectData(slideGuids);
    }

    private AiConnectMetadata GetMetadata()
    {
        var metadata = new AiConnectMetadata
        {
            ResourceId = storylineContext.Project?.Guid.ToString() ?? string.Empty
        };

        return metadata;
    }

    private void EnsureDataIsCommitted()
    {
        storylineContext.SlideView?.Commit(false, true);
    }
}

/// <summary>
/// Carries either workflow data with Success set to true, or a failure message with Success set to
/// false and no workflow data.
/// </summary>
internal sealed class GetBlockGenerationWorkflowDataResult
{
    public AiConnectBlockGenerationWorkflowData WorkflowData { get; }
    public bool Success { get; }
    public string? FailureMessage { get; }

    public GetBlockGenerationWorkflowDataResult(AiConnectBlockGenerationWorkflowData workflowData)
    {
        WorkflowData = workflowData;
        Success = true;
    }

    public GetBlockGenerationWorkflowDataResult(string failureMessage)
    {
        Success = false;
        FailureMessage = failureMessage;
    }
}
