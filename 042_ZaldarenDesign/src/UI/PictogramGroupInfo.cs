/*
 * Maps each pictogram group value to its heading text, read from the project's resource strings,
 * so UI code can label a group with `group.GetDescription()`.
 */
namespace Zaldaren.Design.UI;

public static class PictogramGroupInfo
{
    /// <summary>
    /// Extension method on the enum: each listed value returns its own resource heading, and every
    /// other value throws instead of falling back to a default label.
    /// </summary>
    public static string GetDescription(this Zaldaren.Enums.PictogramGroup group)
    {
        // Case order does not matter, because each case returns at once and no two cases share a
        // heading.
        switch(group)
        {
            case Zaldaren.Enums.PictogramGroup.Navigation:
                return Zaldaren.Design.Properties.Resources.PictogramGroupHeadingNavigation;
            case Zaldaren.Enums.PictogramGroup.Help:
                return Zaldaren.Design.Properties.Resources.PictogramGroupHeadingHelp;
            case Zaldaren.Enums.PictogramGroup.Office:
                return Zaldaren.Design.Properties.Resources.PictogramGroupHeadingOffice;
            case Zaldaren.Enums.PictogramGroup.Numbers:
                return Zaldaren.Design.Properties.Resources.PictogramGroupHeadingNumbers;
            case Zaldaren.Enums.PictogramGroup.Media:
                return Zaldaren.Design.Properties.Resources.PictogramGroupHeadingMedia;
            case Zaldaren.Enums.PictogramGroup.Tools:
                return Zaldaren.Design.Properties.Resources.PictogramGroupHeadingTools;
            case Zaldaren.Enums.PictogramGroup.Feedback:
                return Zaldaren.Design.Properties.Resources.PictogramGroupHeadingFeedback;
            case Zaldaren.Enums.PictogramGroup.Social:
                return Zaldaren.Design.Properties.Resources.PictogramGroupHeadingSocial;
            case Zaldaren.Enums.PictogramGroup.Industry:
                return Zaldaren.Design.Properties.Resources.PictogramGroupHeadingIndustry;
            case Zaldaren.Enums.PictogramGroup.Charts:
                return Zaldaren.Design.Properties.Resources.PictogramGroupHeadingCharts;
            // A value outside the ten listed cases, such as `(PictogramGroup)99` made by an
            // integer cast, throws here with parameter name "group".
            default:
                throw new System.ArgumentOutOfRangeException(nameof(group));
        }
    }
}
