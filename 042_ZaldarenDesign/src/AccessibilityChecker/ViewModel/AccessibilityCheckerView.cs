/*
 * Which accessibility checker view shows: summary or list.
 */
namespace Zaldaren.Design.AccessibilityChecker.ViewModel;

public enum AccessibilityCheckerView
{
    Summary,
    List
}
