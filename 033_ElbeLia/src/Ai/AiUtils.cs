/*
 * Helpers for the AI views: one turns free text into a display name, the other picks a singular or
 * plural seconds label.
 */
using Zaldaren.Design;
using Zaldaren.Utility;

namespace ElbeLia.Ai;

internal static class AiUtils
{
    internal static string MakeDisplayName(string name) => AssetNameCalculator.CreateDisplayNameFromText(name);

    internal static string GetSecondsLabel(double value)
    {
        // Any value within 1e-05 of 1 counts as one, so 1.000001 gets the singular label and 1.5
        // the plural.
        bool isSingular = Zaldaren.Utility.FloatingPointHelper.Equal(value, 1, 1e-05);
        return isSingular
            ? Properties.Resources.AiSfxSettingsLengthSecond
            : Properties.Resources.AiSfxSettingsLengthSeconds;
    }
}
