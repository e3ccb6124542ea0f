/*
 * Builds display labels for master slides from their role and name.
 */
using Zaldaren.Utility;

namespace Zaldaren.Design;

public static class MasterSlideDisplayNames
{
    public static string GetRoleName(IMasterSlide master)
    {
        // Only the exact, case-sensitive role "Feedback" gets the feedback label, and any other
        // role, null included, gets the slide master label.
        return master.Role == "Feedback"
            ? Zaldaren.Design.Properties.Resources.FeedbackMaster
            : Zaldaren.Design.Properties.Resources.SlideMaster;
    }

    public static string GetMasterPath(IMasterSlide master)
    {
        return GetRoleName(master) + "  >  " + StringDisplayHelper.RemoveWhitespace(master.Name);
    }
}
