/*
 * Sends one analytics event each time an out-of-credits dialog closes, recording the audience that
 * saw it, the option picked and which project and publish run it belonged to. The dialog choice
 * becomes a fixed snake_case string before it is attached to the event.
 */
using System.Collections.Generic;
using Zaldaren.Analytics;
using Zaldaren.Design.Localization.Internal.UI;
using Zaldaren.Model;
using static Zaldaren.Utility.DictionaryExtensions;

namespace Zaldaren.Design.Localization.Internal;

internal sealed class OutOfCreditsAnalyticsReporter : IOutOfCreditsAnalyticsReporter
{
    private const string AdminAudience = "admin";
    private const string CreatorAudience = "creator";

    private readonly IStandardAnalytics analytics;

    public OutOfCreditsAnalyticsReporter(IStandardAnalytics analytics)
    {
        this.analytics = analytics;
    }

    public void TrackDialogResolved(bool isTeamAdmin, OutOfCreditsChoice choice, PublishOperationContext context)
    {
        var properties = ((IDictionary<string, object>)AnalyticsHelper.EmptyProperties)
            .SetItem("audience", isTeamAdmin ? AdminAudience : CreatorAudience)
            .SetItem("result", ToResultValue(choice))
            .SetItem("project_id", context.ProjectId)
            .SetItem("localization_project_id", context.LocalizationProjectId)
            .SetItem("publish_instance_id", context.PublishInstanceId);

        analytics.Track("Publish Credit Dialog Resolved", properties);
    }

    /// <summary>
    /// Any choice not listed here, including the default value, is reported as dismissed, so a
    /// newly added enum member counts as a dismissal until it gets its own entry.
    /// </summary>
    private static string ToResultValue(OutOfCreditsChoice choice) => choice switch
    {
        OutOfCreditsChoice.GoToCreditAllocation => "go_to_credit_allocation",
        OutOfCreditsChoice.EmailAdmin => "email_admin",
        OutOfCreditsChoice.PublishSourceLanguageOnly => "publish_source_language_only",
        _ => "dismissed"
    };
}
