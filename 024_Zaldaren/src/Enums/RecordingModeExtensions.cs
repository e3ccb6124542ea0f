/*
 * Maps each RecordingMode to a fixed, non-localized token, and unlisted values give an empty
 * string. Video gives "single-slide" rather than a "-mode" token like the others.
 */
namespace Zaldaren.Enums;

public static class RecordingModeExtensions
{
    public static string AnalyticsString(this RecordingMode mode)
    {
        return mode switch
        {
            RecordingMode.None => "none-mode",
            RecordingMode.View => "view-mode",
            RecordingMode.Try => "try-mode",
            RecordingMode.Test => "test-mode",
            RecordingMode.Video => "single-slide",
            _ => string.Empty,
        };
    }
}
