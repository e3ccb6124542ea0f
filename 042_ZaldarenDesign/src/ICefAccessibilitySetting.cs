/*
 * A single flag for whether accessibility is enabled in the CEF preview.
 */
namespace Zaldaren.Design;

public interface ICefAccessibilitySetting
{
    bool IsCefPreviewAccessibilityEnabled { get; set; }
}
