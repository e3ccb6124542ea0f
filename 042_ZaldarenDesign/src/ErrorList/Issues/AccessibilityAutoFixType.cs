/*
 * Kinds of accessibility auto-fix; None is 0, the default.
 */
namespace Zaldaren.Design.ErrorList.Issues
{
    public enum AccessibilityAutoFixType
    {
        None,
        Button,
        AltText,
        Title,
        Captions,
        ColorContrast
    }
}
