/*
 * Sends font find-and-replace events to the standard analytics service. One event marks the dialog
 * opening. A shared "Font Replacement Started" event uses replacement_scope to tell a replace-all
 * run, which carries the usage count, from a single-usage replacement, which carries that usage's
 * location type and source.
 */
using System.Collections.Generic;
using Zaldaren.Model;

namespace ElbeLia.FontUsage;

internal sealed class FontUsageAnalytics(IStandardAnalytics analytics) : IFontUsageAnalytics
{
    private const string AllReplacementScope = "all";
    private const string IndividualReplacementScope = "individual";

    public void TrackDialogOpened()
    {
        analytics.Track("Find And Replace Fonts Dialog Opened");
    }

    public void TrackReplaceAllStarted(int usageCount)
    {
        analytics.Track("Font Replacement Started", new Dictionary<string, object>
        {
            ["replacement_scope"] = AllReplacementScope,
            ["usage_count"] = usageCount
        });
    }

    public void TrackReplaceUsageStarted(FontUsage usage)
    {
        analytics.Track("Font Replacement Started", new Dictionary<string, object>
        {
            ["replacement_scope"] = IndividualReplacementScope,
            ["usage_location_type"] = usage.LocationType,
            ["usage_source"] = usage.Source
        });
    }
}
