/*
 * Turns video-encoding callbacks into publish progress by mapping encoded time onto the
 * video-capture section's range and describing the current slide and encoded duration. The
 * constructor builds an id-keyed slide lookup from the published content once. Later
 * UpdateEncodingProgress calls only read that lookup to resolve friendly names.
 */
using Zaldaren.ContentLibrary.ViewModel.Internal.StockMedia;
namespace ElbeLia.Publish
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Zaldaren;
    using Zaldaren.Bridgewater.Player;
    using Zaldaren.Bridgewater.Player.Objects;
    using Zaldaren.Design;
    using Zaldaren.Progress;
    using Zaldaren.Player;
    using ElbeLia.Properties;

    internal sealed class VideoEncodingProgressReporter
    {
        private const int MaxProgressPercentValue = 100;

        private const char SlideIdSeparator = '.';

        private readonly IProgressProvider<PublishProgressSectionId> progressProvider;

        private readonly TimeSpan totalSlideDuration;
        private readonly int videoCaptureStepMaxProgressValue;

        private readonly IDictionary<string, bwSlide> slideNameLookup;

        private readonly float videoEncodingProgressAdjustmentFactor;

        internal VideoEncodingProgressReporter(
            IProgressProvider<PublishProgressSectionId> progressProvider,
            TimeSpan totalSlideDuration,
            int videoCaptureStepMaxProgressValue,
            bwContent publishedContent)
        {
            this.progressProvider = progressProvider;
            this.totalSlideDuration = totalSlideDuration;
            this.videoCaptureStepMaxProgressValue = videoCaptureStepMaxProgressValue;

            // Scenes whose Slides is null are skipped, and slides from all scenes go into one map
            // keyed by id, so two slides with the same id make ToDictionary throw.
            this.slideNameLookup = publishedContent.Scenes
                .Where(scene => scene.Slides != null)
                .SelectMany(scene => scene.Slides)
                .ToDictionary(slide => slide.Id, slide => slide);

            // The cast to float keeps this a fraction: a maximum of 80 gives 0.8 rather than the
            // integer 0.
            this.videoEncodingProgressAdjustmentFactor = videoCaptureStepMaxProgressValue/ (float) MaxProgressPercentValue;
        }

        internal void UpdateEncodingProgress(TimeSpan totalDurationEncoded, TimeSpan durationEncoded, string currentSlideId)
        {
            // Scales the encoded fraction to the section range: with 30 s of 120 s encoded and a
            // maximum of 80, 0.25 × 100 × 0.8 gives 20.
            var videoEncodeProgress = (int)(totalDurationEncoded.TotalSeconds / totalSlideDuration.TotalSeconds * MaxProgressPercentValue * this.videoEncodingProgressAdjustmentFactor);

            // Clamps overshoot when encoded time runs past the total.
            videoEncodeProgress = Math.Min(videoEncodeProgress, this.videoCaptureStepMaxProgressValue);

            // A zero total makes the ratio undefined, so progress is reported as 0 in that case.
            if (totalSlideDuration == TimeSpan.Zero)
            {
                videoEncodeProgress = 0;
            }

            progressProvider.SetDescription(
                GetDescription(
                    GetSlideFriendlyName(currentSlideId), 
                    durationEncoded.ToFormattedString()));

            progressProvider.UpdateProgress(PublishProgressSectionId.VideoCapture, videoEncodeProgress);
        }

        private string GetDescription(string slideFriendlyName, string formattedDurationString)
        {
            const int DesiredMaxLength = 50;

            // Names over 50 characters are cut to their first 50 and wrapped in the truncation
            // format.
            var slideName =
                slideFriendlyName.Length <= DesiredMaxLength
                    ? slideFriendlyName
                    : String.Format(Resources.TruncatedFormatString, slideFriendlyName.Substring(0, DesiredMaxLength));

            return string.Format(Resources.EncodingVideo, slideName, formattedDurationString);
        }
        
        private string GetSlideFriendlyName(string slideId)
        {
            // Ids may carry a scene prefix, and only the part after the last dot is looked up, so
            // 'a.b.c' becomes 'c' and an id without a dot is used whole.
            var lastSlideIdSeparator = slideId.LastIndexOf(SlideIdSeparator);
            var slideIdNoSceneId =
                lastSlideIdSeparator >= 0
                    ? slideId.Substring(lastSlideIdSeparator + 1)
                    : slideId;

            // Ids with no match fall back to a generic unknown label.
            if (!this.slideNameLookup.ContainsKey(slideIdNoSceneId))
            {
                return Zaldaren.Design.Properties.Resources.Unknown;
            }

            return this.slideNameLookup[slideIdNoSceneId].FriendlyName;
        }
    }
}
