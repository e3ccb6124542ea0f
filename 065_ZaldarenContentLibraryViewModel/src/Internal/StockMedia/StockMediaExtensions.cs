/*
 * Builds the property bag sent with stock media analytics events. The keys are fixed names, and a
 * new dictionary is created on each call.
 */
#nullable enable
using System.Collections.Generic;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.StockMedia
{
    internal static class StockMediaExtensions
    {
        public static IDictionary<string, object> GetAnalyticsProperties(this IStockMedia stockMedia, StockMediaType stockMediaType, string searchQuery)
        {
            // Seconds are truncated to a whole number, so 12.9 seconds is reported as 12; a
            // missing duration stays null.
            var duration = stockMedia.Duration?.TotalSeconds is { } totalSeconds ? (int?)totalSeconds : null;

            // The provider entry comes from the host of the download URL rather than from
            // ProviderName, and the type entry is the enum member's name.
            var analyticsProperties = new Dictionary<string, object>
            {
                { "stock-media-id", stockMedia.Id },
                { "stock-media-type", stockMediaType.ToString() },
                { "stock-media-provider", stockMedia.DownloadUrl.Host },
                { "stock-media-height", stockMedia.Height },
                { "stock-media-width", stockMedia.Width },
                { "stock-media-duration", duration },
                { "search-text", searchQuery },
            };

            return analyticsProperties;
        }
    }
}
