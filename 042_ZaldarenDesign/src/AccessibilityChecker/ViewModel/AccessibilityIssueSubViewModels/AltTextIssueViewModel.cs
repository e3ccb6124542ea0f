namespace Zaldaren.Design.AccessibilityChecker.ViewModel.AccessibilityIssueSubViewModels;

/// <summary>
/// The checker's card for a shape that misses its alt text, as a kind of bulk operation item: the
/// bulk operation helper asks for consent before its AI upload only when the checker's command
/// started it on launch. Written from that one caller, which uses the type alone.
/// </summary>
public sealed class AltTextIssueViewModel
{
}
