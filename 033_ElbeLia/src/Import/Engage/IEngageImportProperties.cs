/*
 * Slide and project settings for an Engage import. Only the finish button label and its visibility
 * are writable.
 */
namespace ElbeLia.Import.Engage;

public interface IEngageImportProperties
{
    string SlideTitle { get; }
    string TabName { get; }
    string ProjectPath { get; }
    string FinishButtonLabel { get; set; }
    FinishButtonVisibility FinishButtonVisibility { get; set; }
    int DesignId { get; }
    int LayoutId { get; }
}
