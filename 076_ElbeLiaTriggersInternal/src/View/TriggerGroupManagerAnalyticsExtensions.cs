/*
 * Returns the view-mode label used for analytics. It is "Grouped" only when a manager is given and
 * IsClassicView is false; a null manager yields "Classic".
 */
using ElbeLia.Triggers.Internal.ViewModel;

namespace ElbeLia.Triggers.Internal.View
{
    internal static class TriggerGroupManagerAnalyticsExtensions
    {
        public static string GetViewModeAnalyticsString(this ITriggerGroupManager triggerGroupManager) => triggerGroupManager?.IsClassicView != false ? "Classic" : "Grouped";
    }
}
