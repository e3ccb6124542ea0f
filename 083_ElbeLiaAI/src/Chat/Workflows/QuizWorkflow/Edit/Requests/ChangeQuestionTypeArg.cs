/*
 * Defines the request that turns an existing question into another question type. Its long
 * Description tells the model when to emit it and how to split the work. A new question of
 * TargetType is built from the old question's content and replaces it on the same slide. Specific
 * per-choice or text edits must come as separate requests, which the tool applies while it defers
 * the type change. Unlike ReplaceQuestionArg, it derives directly from EditRequest and takes no
 * source IDs.
 */
using System.ComponentModel;
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.Questions;

namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow.Edit.Requests;

[Description("Changes an existing quiz question identified by QuestionSlideId into a different question type\r\n" +
"(for example converting a multiple-choice question into a matching, sequence, or fill-in-the-blank question).\r\n" +
"A new question of TargetType is generated from the original question's topic, content, and source material,\r\n" +
"then replaces the existing question on the same slide.\r\n" +
"This is a whole-question operation. Generic, qualitative intent for the regenerated question goes in Instructions.\r\n" +
"Any deterministic, component-level edit (adding, removing, renaming, or reordering a specific choice; changing a specific choice's correctness; or replacing specific question or feedback text) must be emitted as a separate edit request instead of being combined here; the tool applies those edits and defers the type change.\r\n" +
"TargetType must be a specific question type; 'Any' is not allowed.\r\n" +
"The target type must be a specific supported question type explicitly requested by the user. If the user did not name a supported type, ask which type they want before emitting this request; do not ask for confirmation when a supported target type was already provided.")]
public sealed class ChangeQuestionTypeArg : EditRequest
{
    /// <summary>
    /// This must be a concrete type that the user named. The model is told to ask the user when no
    /// type was given, and not to ask again when a supported type was already given.
    /// </summary>
    [Description("Required: the specific quiz question type to convert the question into. 'Any' is not supported.")]
    public QuestionRequestTypes TargetType { get; set; }

    /// <summary>
    /// Null means no extra guidance. Only holistic direction belongs here, never a change to a
    /// specific choice or to feedback.
    /// </summary>
    [Description("Optional: generic, qualitative guidance for the regenerated question\r\n" +
"(for example a specific focus, difficulty, tone, or a holistic rewrite the user asked for).\r\n" +
"Do NOT encode a specific structural edit here (such as adding, removing, or editing a particular choice,\r\n" +
"changing a particular choice's correctness, or replacing specific feedback text); request those as separate edits.\r\n" +
"Preserve the user's intent as specifically as possible. Do not add constraints the user did not request.")]
    public string? Instructions { get; set; }
}
