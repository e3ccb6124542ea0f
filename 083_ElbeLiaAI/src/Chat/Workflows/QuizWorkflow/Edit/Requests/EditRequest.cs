/*
 * Root of all quiz edit requests. It registers each concrete kind with System.Text.Json, so a
 * request handled as EditRequest round-trips with a "$type" discriminator equal to its class name.
 * Every request names its question through QuestionSlideId.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow.Edit.Requests;

/// <summary>
/// A new request class must be listed here, or System.Text.Json will not support serializing or
/// deserializing it through EditRequest. The string is the discriminator value written to and read
/// from JSON.
/// </summary>
[JsonDerivedType(typeof(AddTextArg), "AddTextArg")]
[JsonDerivedType(typeof(AddMatchingArg), "AddMatchingArg")]
[JsonDerivedType(typeof(AddNumericArg), "AddNumericArg")]
[JsonDerivedType(typeof(UpdateQuestionTextArg), "UpdateQuestionTextArg")]
[JsonDerivedType(typeof(UpdateTextArg), "UpdateTextArg")]
[JsonDerivedType(typeof(UpdateCorrectnessArg), "UpdateCorrectnessArg")]
[JsonDerivedType(typeof(UpdatePointsArg), "UpdatePointsArg")]
[JsonDerivedType(typeof(UpdateMatchingArg), "UpdateMatchingArg")]
[JsonDerivedType(typeof(UpdateNumericArg), "UpdateNumericArg")]
[JsonDerivedType(typeof(UpdateQuestionFeedbackArg), "UpdateQuestionFeedbackArg")]
[JsonDerivedType(typeof(UpdateQuestionScoringArg), "UpdateQuestionScoringArg")]
[JsonDerivedType(typeof(UpdateChoiceFeedbackArg), "UpdateChoiceFeedbackArg")]
[JsonDerivedType(typeof(ReorderChoiceArg), "ReorderChoiceArg")]
[JsonDerivedType(typeof(UpdateGenericArg), "UpdateGenericArg")]
[JsonDerivedType(typeof(DeleteChoiceArg), "DeleteChoiceArg")]
[JsonDerivedType(typeof(DeleteQuestionArg), "DeleteQuestionArg")]
[JsonDerivedType(typeof(ChangeQuestionTypeArg), "ChangeQuestionTypeArg")]
[JsonDerivedType(typeof(ReplaceQuestionArg), "ReplaceQuestionArg")]
public abstract class EditRequest
{
    /// <summary>
    /// The property is nullable in code, and only the description asks for a value, so a request
    /// whose JSON omits this field deserializes with null.
    /// </summary>
    [Description("Required")]
    public string? QuestionSlideId { get; set; }
}
