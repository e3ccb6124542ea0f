/*
 * Maps each include-question mode to its localized description text through an extension method.
 */
using System;

namespace ElbeLia.UI.Quiz;

internal static class IncludeQuestionModeInfo
{
    /// <summary>
    /// The yes mode maps to the randomly text and no maps to the never text. Any value outside the
    /// three cases, such as a cast integer, throws ArgumentOutOfRangeException.
    /// </summary>
    public static string GetDescription(this IncludeQuestionMode includeQuestionMode)
    {
        switch (includeQuestionMode)
        {
            case IncludeQuestionMode.yes:
                return ElbeLia.Properties.CaptureResources.Resources.IncludeQuestionModeRandomly;
            case IncludeQuestionMode.no:
                return ElbeLia.Properties.CaptureResources.Resources.IncludeQuestionModeNever;
            case IncludeQuestionMode.always:
                return ElbeLia.Properties.CaptureResources.Resources.IncludeQuestionModeAlways;
            default:
                throw new ArgumentOutOfRangeException(nameof(includeQuestionMode));
        }
    }
}
