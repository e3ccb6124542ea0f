/*
 * Defines the input and output of quiz generation: the source slides, how questions are split
 * across types, where they are saved, and a result that holds successes and failure messages side
 * by side.
 */
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.Questions;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Collections.Generic;

namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow;

/// <summary>
/// TotalQuestions defaults to 5 and is the base for percentage and '*' amounts. A QuizSaveLocation
/// of null makes every generated question fail at the save step.
/// </summary>
public record CreateQuizWorkflowArgs(
    string[] SourceSlideIDs,
    [Description("Special instructions the user has given for this quiz as a whole. examples: 'Make the questions easy to solve', 'Avoid trick questions', 'Keep questions under 20 words', etc")]
    string SpecialInstructions,
    Distribution[] Distribution,
    QuizSaveLocations? QuizSaveLocation,
    int TotalQuestions = 5,
    [Description("True will return any errors with the parameters, false runs the quiz generation.")]
    bool PlanMode = true);

/// <summary>
/// Amount must match the regular expression: a whole number, 0 to 100 followed by '%', or '*'. The
/// workflow's parsing expects exactly these three forms.
/// </summary>
[Description("Base type with no special parameters, used for Numeric, Word_bank, fill_in_the_blank, and Auto. Use the specific Matching and Sequence drag-drop or drop-down types to control the interaction variant.")]
public record Distribution(
    QuestionRequestTypes Type,
    [RegularExpression(@"^(\d+|((100|[0-9]{1,2})%)|\*)$")]
    [Description("Amount in percent(0-100%), numeric (5), or * which will assign all questions left")]
    string Amount,
    [Description("Special instructions for this question type.\r\nExamples:\r\n    Modifiers for questions, make this question Easy/Difficult, have 3 options, make the feedback long and descriptive")]
    string? Notes = null)
{
    /// <summary>
    /// Tells this entry apart from the others of one request, so generated questions can be
    /// grouped by the entry they were asked for. Set here, not by the model.
    /// </summary>
    [System.Text.Json.Serialization.JsonIgnore]
    [YamlDotNet.Serialization.YamlIgnore]
    [ElbeLia.AI.Chat.ProjectModel.SchemaIgnore]
    public System.Guid Id { get; init; } = System.Guid.NewGuid();
}

/// <summary>
/// The two lists are filled independently, so one run can return both successes and failures.
/// </summary>
internal record QuizResult(List<BaseQuestion> SuccessfulQuestions, List<string> Failures);
