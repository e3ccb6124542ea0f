#define CODE_ANALYSIS

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Diagnostics.CodeAnalysis;
using Zaldaren.Drawing;
using Zaldaren.Replay.Model.Collections;
using Zaldaren.Replay.Model.Project;
using Zaldaren.Replay.Model.Theme;

namespace Zaldaren.Replay.Platform
{
    static partial class OverlaySequence
    {
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields", Justification = "False positive")]
        private static int reservedValue = 2048;

        /// <summary>
        /// Pairs a component with the pose that places it in the blend. A default instance is
        /// returned when a component is skipped, so its renderable is null.
        /// </summary>
        private struct PosedComponent
        {
            public IRenderable renderable;
            public Model.Drawing.Pose pose;
        }

        public static IEnumerable<IRenderable> ToRenderables<TItem>(
            IEnumerable<TItem> items, IList<Media> media,
            IOverlayStyle overlayStyle, AspectRatio targetAspectRatio)
            where TItem : IOverlayItem
        {
            var renderables = new List<IRenderable>();

            foreach (var item in items)
            {
                // The template depends on both the item and the target aspect ratio, so the same
                // style can lay out items differently for different outputs.
                var template = overlayStyle.SelectTemplate(item, targetAspectRatio);

                var TitleComponent = ToRenderable(item, OverlayTextType.Title, template);
                var credits = ToRenderable(item, OverlayTextType.Copyright, template);
                var logo = ToRenderable(item, OverlayImageType.Logo, template);

                var backgroundComponent = ToRenderable(item, media, template);

                var components = new List<IRenderable>();
                components.Add(TitleComponent.renderable);
                components.Add(credits.renderable);
                components.Add(logo.renderable);
                components.Add(backgroundComponent.renderable);

                var poses = new List<Model.Drawing.Pose>();
                poses.Add(TitleComponent.pose);
                poses.Add(credits.pose);
                poses.Add(logo.pose);
                poses.Add(backgroundComponent.pose);

                var range = item.Range;
                // The blend uses the item's absolute range and the full aspect ratio span, so it
                // is valid for every output shape.
                var anchor = new RenderableBlend(components,
                    new Model.Drawing.FixedPoseBlender(poses),
                    range, AspectRatio.MinValue, AspectRatio.MaxValue);
                anchor.RenderOrder = RenderableBlend.RenderOrderPolicy.OriginalReversed;

                renderables.Add(anchor);
            }

            return renderables;
        }

        /// <summary>
        /// Returns an empty PosedComponent when the item has no image of this type or when the
        /// template defines no region for it.
        /// </summary>
        private static PosedComponent ToRenderable(IOverlayItem item, OverlayImageType imageType, IOverlayTemplate template)
        {
            var output = new PosedComponent();

            var image = item.GetImage(imageType);
            if (image == null)
                return output;

            IOverlayImageTemplate imageTemplate = null;
            if (!template.ImageTemplates.TryGetValue(imageType, out imageTemplate))
                return output;

            var region = imageTemplate.Region;

            // Source component must init at time 0
            var effectiveRange = TimeRange.FromBeginDuration(TimeSpan.Zero, item.Range.Duration);
            var source = new RenderableImage(image, effectiveRange);

            // Wrap in transition
            output.renderable = ToRenderable(source, imageTemplate);

            // Determine pose for composition
            var aspectRatio = AspectRatio.FromSizeF(region.Size);
            // The pose keeps the region's own aspect ratio and uses the Bordered fit, so the image
            // is letterboxed inside the region rather than cropped.
            var aspectRatioPolicy = new Model.Drawing.AspectRatioPolicy(
                aspectRatio, Model.Drawing.AspectRatioFitPolicy.Bordered); // No crop for logos
            output.pose = Model.Drawing.Pose.ForRegion(region, aspectRatioPolicy);

            return output;
        }

        /// <summary>
        /// Returns an empty PosedComponent when the template has no background. Otherwise the media
        /// is looked up by the GUID stored in the template.
        /// </summary>
        private static PosedComponent ToRenderable(
            IOverlayItem item, IList<Media> mediaList,
            IOverlayTemplate template)
        {
            var output = new PosedComponent();

            var mediaTemplate = template.BackgroundTemplate;
            if (mediaTemplate == null)
                return output;

            var media1 = mediaList.Get(mediaTemplate.Media.Guid);

            var videoStreamIndex = mediaTemplate.VideoStreamIndex;
            var audioStreamIndex = mediaTemplate.AudioStreamIndex;

            var gain = 1.0;

            var effectiveRange = TimeRange.FromBeginDuration(TimeSpan.Zero, item.Range.Duration);

            // Speed adjust
            TimeMap timeMap = null;

            // Speed up / slow down
            if (mediaTemplate.Range.Begin != RationalTime.Zero || mediaTemplate.Rate != Rational.One)
                timeMap = TimeMaps.Compound(timeMap, TimeMaps.Linear(mediaTemplate.Range.Begin, mediaTemplate.Rate));

            // Optional holdframe when duration exceeds media length
            if (mediaTemplate.HoldFrame != null && mediaTemplate.Rate != Rational.Zero)
            {
                // Example: 10 s of media at rate 2 gives 5 s of output. If the item lasts 8 s, the
                // hold-frame map is added. Rate zero is excluded above because the code divides by
                // the rate.
                var desiredDuration = item.Range.Duration;
                var mediaDuration = media1.Duration / mediaTemplate.Rate;
                if (mediaDuration < desiredDuration)
                {
                    // The hold frame is stored in media time, so it is made relative to the
                    // template's start offset to match the linear map that is applied before it.
                    var frameOffset = mediaTemplate.HoldFrame.Value - mediaTemplate.Range.Begin;
                    var desiredRange = item.Range.Duration;
                    var holdFrameMap = TimeMaps.HoldFrame(
                        media1.Duration / mediaTemplate.Rate, desiredRange, frameOffset);
                    timeMap = TimeMaps.Compound(timeMap, holdFrameMap);
                }
            }

            var background = new RenderableMedia(media1,
                videoStreamIndex, audioStreamIndex, gain,
                effectiveRange, timeMap);

            // Wrap in transition
            output.renderable = ToRenderable(background, mediaTemplate);

            output.pose = mediaTemplate.Pose;

            return output;
        }

        /// <summary>
        /// Example: component range 0 to 10 s, entrance time 1 s and an entrance transition padded
        /// 0.5 s on each side give an entrance from 0.5 to 1.5 s. An exit time of -2 s with 1 s of
        /// padding on each side gives an exit from 7 to 9 s. The component alone then plays from
        /// 1.5 to 7 s.
        /// </summary>
        private static IRenderable ToRenderable(RenderablePump anchor, IOverlayElementTemplate template)
        {
            var enter = template.EntranceTransition;
            var exit = template.ExitTransition;

            var composingRange = anchor.Range;
            var enterTime = composingRange.Begin + template.EntranceTime;
            var enterTimeBegin = enterTime;
            var enterTimeEnd = enterTime;

            if (enter != null)
            {
                enterTimeBegin = enterTime - enter.PrePadding;
                enterTimeEnd = enterTime + enter.PostPadding;
            }

            var exitTimeBegin = composingRange.End + template.ExitTime;
            var exitTimeEnd = exitTimeBegin;
            if (exit != null)
            {
                exitTimeBegin = exitTimeBegin - exit.PrePadding;
                exitTimeEnd = exitTimeEnd + exit.PostPadding;
            }

            // Every boundary is kept within the component's range and after the boundary before
            // it. This holds even when the paddings or times overshoot the range.
            var effectiveEnterTimeBegin = enterTimeBegin.Constrain(
                composingRange.Begin, composingRange.End);
            var effectiveEnterTimeEnd = enterTimeEnd.Constrain(
                effectiveEnterTimeBegin, composingRange.End);

            // Exit time cannot start before enter time ends
            var effectiveExitTimeBegin = exitTimeBegin.Constrain(
                effectiveEnterTimeEnd, composingRange.End);
            var effectiveExitTimeEnd = exitTimeEnd.Constrain(
                effectiveExitTimeBegin, composingRange.End);

            var effectiveAnchorRange = TimeRange.FromBeginEnd(
                effectiveEnterTimeEnd, effectiveExitTimeBegin);

            // This changes the range of the component passed in, so the caller's object only plays
            // between the end of the entrance and the start of the exit. The transitions cover the
            // rest.
            anchor.Range = effectiveAnchorRange;

            var list = new List<IRenderable>();

            // A transition is added only when the template defines one and its clamped span is not
            // empty. The entrance goes from nothing to the component; the exit below goes from the
            // component to nothing.
            if (enter != null && effectiveEnterTimeBegin != effectiveEnterTimeEnd)
            {
                var enterRenderable = new RenderablePumpTransition(
                    TimeRange.FromBeginEnd(effectiveEnterTimeBegin, effectiveEnterTimeEnd),
                    enter, null, anchor);

                list.Add(enterRenderable);
            }

            list.Add(anchor);

            if (exit != null && effectiveExitTimeBegin != effectiveExitTimeEnd)
            {
                var exitRenderable = new RenderablePumpTransition(
                    TimeRange.FromBeginEnd(effectiveExitTimeBegin, effectiveExitTimeEnd),
                    exit, anchor, null);

                list.Add(exitRenderable);
            }

            // The sequence holds entrance, component and exit, in that order.
            return new RenderableSequence(list);
        }
    }
}
