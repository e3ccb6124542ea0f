/*
 * Kinds of automatic repair an accessibility issue may offer; None is first and so is the zero
 * default.
 */
namespace Zaldaren.Design.ErrorList.ViewModel;

public enum AccessibilityAutoFixType
{
    None,
    Button,
    AltText,
    Title
}
