using System;
using System.Globalization;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.StockMedia
{
    internal static class TimeSpanExtensions
    {
        /// <summary>
        /// A video's length as players show it: "m:ss", or "h:mm:ss" from one hour on.
        /// </summary>
        public static string ToFormattedString(this TimeSpan duration) =>
            duration.ToString(duration.TotalHours >= 1 ? @"h\:mm\:ss" : @"m\:ss", CultureInfo.CurrentCulture);
    }
}
