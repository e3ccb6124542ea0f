namespace Zaldaren.ScreenRecorder.Model
{
    using System;
    using System.Globalization;

    /// <summary>
    /// The time part of a recording's default name.
    /// </summary>
    public static class RecordingDisplayName
    {
        public static string FormatTimestamp(DateTime recordedAt)
        {
            return recordedAt.ToString("yyyy-MM-dd HH.mm.ss", CultureInfo.InvariantCulture);
        }
    }
}
