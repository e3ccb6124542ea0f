/*
 * Maps publish target display names to short lowercase type keys, and defines the exception that
 * wraps a failed publish tracking create request.
 */
#nullable enable
using System;

namespace Zaldaren.Design.Publish.Tracking
{
    internal static class PublishTargetMapper
    {
        /// <summary>
        /// Unlisted names fall through to their invariant lowercase form, and a null name yields
        /// null.
        /// </summary>
        public static string? ToPublishType(string invariantTargetName) =>
            invariantTargetName switch
            {
                "LMS / LRS" => "lms",
                "Web" => "web",
                "Zaldaren 360" => "review",
                "Reach 360" => "reach",
                "Video" => "video",
                "Word" => "word",
                _ => invariantTargetName?.ToLowerInvariant()
            };
    }

    internal sealed class PublishTrackingException : Exception
    {
        public PublishTrackingException(Exception innerException)
            : base("Publish tracking create request failed", innerException)
        {
        }
    }
}
