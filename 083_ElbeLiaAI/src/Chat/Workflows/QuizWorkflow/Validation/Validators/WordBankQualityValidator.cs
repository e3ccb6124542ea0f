/*
 * Builds the context for an agent, named by a YAML resource, that judges word-bank question
 * quality. Alongside the edited question and the request, source and analysis context, it passes
 * each correct answer's text filled into the question's blanks, so the agent can read the
 * completed sentences.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.Options;
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.Questions;
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Validation.Models;
using Serilog;


namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow.Validation.Validators;

internal sealed class WordBankQualityValidator : QuestionTypeQualityValidatorBase<WordBankQuestion>
{
    /// <summary>
    /// A blank is a run of three or more underscores; shorter runs stay as plain text.
    /// </summary>
    private static readonly Regex BlankPattern = new(@"_{3,}", RegexOptions.Compiled);

    public WordBankQualityValidator(IChatClient chatClient, ILogger logger)
        : base(chatClient, logger) { }

    protected override string AgentResourceName => "ElbeLia.AI.Chat.Workflows.QuizWorkflow.Validation.Agents.WordBankQualityValidatorAgent.yaml";

    public override string Name => "Word-bank quality";

    protected override object CreateAgentContext(QuizValidationContext context)
    {
        // CompletedBlanks is null whenever the edited question is absent or not a word-bank
        // question.
        return new
        {
            QuestionTitle = context.QuestionTitle,
            Question = context.QuestionDiff.After,
            UserRequest = context.UserRequest,
            QuestionSourceContent = context.QuestionSourceContent,
            SourceAnalysis = context.SourceAnalysis,
            QuestionAnalysis = context.QuestionAnalysis,
            CompletedBlanks = context.QuestionDiff.After is WordBankQuestion question
                ? CompleteBlanks(question)
                : null
        };
    }

    private static string[]? CompleteBlanks(WordBankQuestion question)
    {
        // Null means there is nothing to fill, which differs from an empty array of answers.
        if (string.IsNullOrWhiteSpace(question.QuestionText)
            || !BlankPattern.IsMatch(question.QuestionText))
        {
            return null;
        }

        // Each correct choice fills every blank with its own text, e.g. "___ and ___" with "salt"
        // gives "salt and salt". Choices that are null, incorrect or have blank text are skipped,
        // and a null options list yields an empty array.
        return (question.TypedOptions ?? new List<Choice>())
            .Where(choice => choice?.Correct == true && !string.IsNullOrWhiteSpace(choice.Text))
            .Select(choice => BlankPattern.Replace(question.QuestionText, _ => choice.Text))
            .ToArray();
    }
}
