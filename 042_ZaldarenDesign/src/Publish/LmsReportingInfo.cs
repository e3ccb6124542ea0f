/*
 * Converts LmsReporting values to and from their localized display strings in the resources.
 * GetDescription maps each of the four values to a resource string, and Parse compares input
 * against the same four strings, so the two round-trip as long as those strings differ from one
 * another.
 */
using System;
namespace Zaldaren.Design.Publish
{
    public static class LmsReportingInfo
    {
        public static string GetDescription(this LmsReporting lmsReporting)
        {
            switch (lmsReporting)
            {
                case LmsReporting.PassedIncomplete:
                    return Properties.Resources.PassedIncomplete;

                case LmsReporting.PassedFailed:
                    return Properties.Resources.PassedFailed;

                case LmsReporting.CompletedIncomplete:
                    return Properties.Resources.CompletedIncomplete;

                case LmsReporting.CompletedFailed:
                    return Properties.Resources.CompletedFailed;

                default:
                    // Any value outside the four named cases, such as an integer cast to the enum,
                    // throws rather than returning a string.
                    throw new ArgumentOutOfRangeException("lmsReporting");
            }
        }

        public static LmsReporting Parse(string value)
        {
            if (value == Properties.Resources.PassedIncomplete)
                return LmsReporting.PassedIncomplete;

            if (value == Properties.Resources.PassedFailed)
                return LmsReporting.PassedFailed;

            if (value == Properties.Resources.CompletedIncomplete)
                return LmsReporting.CompletedIncomplete;

            if (value == Properties.Resources.CompletedFailed)
                return LmsReporting.CompletedFailed;

            // Input that matches none of the strings, including null or text from another UI
            // language, falls back to PassedIncomplete instead of throwing.
            return LmsReporting.PassedIncomplete;
        }
    }
}
