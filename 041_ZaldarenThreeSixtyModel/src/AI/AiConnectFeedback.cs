/*
 * Generic feedback keyed by workflow type, with interaction-set context, plain-text generated
 * content, rating, reason, text and contact consent; no member has an initializer.
 */
using MessagePack;

namespace Zaldaren.ThreeSixty.Model.AI;

[MessagePackObject(true)]
public sealed class AiConnectFeedback
{
    public string WorkflowType { get; set; }
    public AiConnectFeedbackWorkflowContext WorkflowContext { get; set; }
    public string FeedbackReason { get; set; }
    public FeedbackRating Rating { get; set; }
    public string FeedbackText { get; set; }
    public AiConnectFeedbackGeneratedContent GeneratedContent { get; set; }
    public bool HasContactConsent { get; set; }
    public string ApplicationSource { get; set; }
}
