/*
 * Caption issue states: none, missing, generating, error, or needing approval.
 */
namespace Zaldaren.Design.AccessibilityChecker.ViewModel;

public enum CaptionIssueState
{
    None,
    Missing,
    Generating,
    Error,
    NeedsApproval
}
