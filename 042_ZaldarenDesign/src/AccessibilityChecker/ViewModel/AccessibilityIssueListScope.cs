/*
 * Scope of the accessibility issue list: project, scene, or slide.
 */
namespace Zaldaren.Design.AccessibilityChecker.ViewModel;

public enum AccessibilityIssueListScope
{
    Project,
    Scene,
    Slide
}
