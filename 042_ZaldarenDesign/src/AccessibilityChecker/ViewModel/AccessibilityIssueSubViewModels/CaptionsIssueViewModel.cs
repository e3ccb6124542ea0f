namespace Zaldaren.Design.AccessibilityChecker.ViewModel.AccessibilityIssueSubViewModels;

/// <summary>
/// The checker's card for media that miss their captions, as a kind of bulk operation item: the
/// bulk operation helper lets its caption upload go ahead without asking. Written from that one
/// caller, which uses the type alone.
/// </summary>
public sealed class CaptionsIssueViewModel
{
}
