/*
 * Holds feedback on one piece of generated avatar content, tying a rating, reason and text to a
 * course, lesson and block, its workflow and its generated content.
 */
using MessagePack;

namespace Zaldaren.ThreeSixty.Model.AI;

/// <summary>
/// Serialized with property names as keys, so renaming a property changes the wire format.
/// </summary>
[MessagePackObject(true)]
public sealed class AiConnectAvatarFeedback
{
    public string CourseId { get; set; } = default!;
    public string LessonId { get; set; } = default!;
    public string BlockId { get; set; } = default!;
    public AiConnectAvatarFeedbackWorkflowContext WorkflowContext { get; set; } = default!;
    public AiConnectAvatarFeedbackGeneratedContent GeneratedContent { get; set; } = default!;
    public FeedbackRating Rating { get; set; }
    public string FeedbackReason { get; set; } = default!;
    public string FeedbackText { get; set; } = default!;
    public bool HasContactConsent { get; set; }
    public string ApplicationSource { get; set; } = default!;
}
