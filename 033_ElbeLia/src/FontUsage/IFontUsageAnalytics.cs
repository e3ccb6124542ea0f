/*
 * Declares analytics hooks for opening the dialog and for starting either kind of replacement.
 */
namespace ElbeLia.FontUsage;

internal interface IFontUsageAnalytics
{
    void TrackDialogOpened();

    void TrackReplaceAllStarted(int usageCount);

    void TrackReplaceUsageStarted(FontUsage usage);
}
