/*
 * Defines the model-generated replacement of a question on its slide, built from cited source IDs
 * and a standalone prompt. The description forbids pairing it with other edits for the same slide.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.Questions;

namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow.Edit.Requests;

[Description("Replaces an existing question with an entirely new AI-generated question on the same slide.\r\n" +
"Use when the user asks to replace, remake, create a different question, or change it to a materially different topic or objective rather than edit the existing question.\r\n" +
"Do not combine this whole-question operation with any other edit for the same QuestionSlideId.")]
public sealed class ReplaceQuestionArg : AiEditRequest
{
    /// <summary>
    /// The required keyword makes this property mandatory in initializers and in JSON
    /// deserialization, and MinLength asks for at least one ID when validation runs.
    /// </summary>
    [Description("Required source scene, slide, layer, or shape IDs that support the new question.")]
    [MinLength(1)]
    [RegularExpression("^[0-9A-Za-z]{1,11}$")]
    public required string[] SourceIds { get; set; }

    /// <summary>
    /// Any is accepted here and lets the generator pick the type, unlike in ChangeQuestionTypeArg.
    /// </summary>
    [Description("Target question type, Any means the generator chooses the type that best fits the new question.")]
    public QuestionRequestTypes TargetType { get; set; }

    /// <summary>
    /// The prompt is required and must stand on its own, because it alone describes the new
    /// question's content.
    /// </summary>
    [Description("A complete standalone prompt describing the new question's topic, learning focus, difficulty, wording, and other requested content requirements.")]
    public required string Instructions { get; set; }
}
