/*
 * Slide preview: adds slide and slide type texts, the locked label, a flag for a template preview
 * URL and a command to open it.
 */
namespace Zaldaren.ContentLibrary.ViewModel;


public interface ISlidePreview : IPreview
{
    string SlideDescription { get; }
    string SlideTypeDescription { get; }
    bool ShowOneOrMoreLockedLabel { get; }
    string OneOrMoreLockedLabelText { get; }
    bool HasTemplatePreviewUrl { get; }
    void OpenTemplateUri();
}
