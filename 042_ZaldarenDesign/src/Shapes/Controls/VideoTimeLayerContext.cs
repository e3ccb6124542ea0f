/*
 * Timeline context for video shapes. It names VideoTimeLayer as its layer type and serializes
 * under its own element name. Default durations come from the video asset for each language.
 * Changing the start time, the duration, ShowUntilEnd or AlwaysShow forces the shape's layer to
 * refresh its frame, but only when that shape is on the current slide.
 */
using System;
using System.Xml.Linq;
using System.Runtime.Serialization;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model;
using Zaldaren.Model;
using Zaldaren.Translation;
using Zaldaren.Timeline.Model.Collections;

namespace Zaldaren.Design.Shapes.Controls
{
    [Serializable]
    public sealed class VideoTimeLayerContext : ShapeTimeLayerContext
    {
        public VideoTimeLayerContext(ITimeLayerContextCollection contexts) : base(contexts)
        {
            // Only this constructor clears the two flags explicitly; the other constructors leave
            // them to the base.
            this.ShowUntilEnd = false;
            this.AlwaysShow = false;
        }

        public VideoTimeLayerContext(ITimeLayerContextCollection contexts, int startTime, int duration) : base(contexts, startTime, duration)
        {
        }

        public VideoTimeLayerContext(VideoTimeLayerContext other, CopyOptions copyOptions) : base(other, copyOptions)
        {
        }

        public VideoTimeLayerContext(XElement xelement, IXContext context) : base(xelement, context) { }

        protected override XName XName => (XName)"vidTmCtx";

        VideoTimeLayerContext(SerializationInfo info, StreamingContext context) : base(info, context) { }

        public override Type LayerType => typeof(VideoTimeLayer);

        public override void Restore(IHistoryState state)
        {
            base.Restore(state);
            (this.Time as ISyncDurationToVideo)?.SyncDurationToVideo();
        }

        protected override bool IsDurationFromMedia => true;

        protected override int GetDefaultDurationForLanguage(ILanguage language)
        {
            // Falls back to the base default when the object is not a video, when it has no video
            // asset for the language, or when the asset's duration cannot be read. Otherwise it
            // returns the asset duration in milliseconds.
            var video = this.Time as IVideoShape;
            if (video == null)
                return base.GetDefaultDurationForLanguage(language);
            var videoAsset = video.GetAssetForLanguage(language) as IVideoAsset;
            if(videoAsset == null)
                return base.GetDefaultDurationForLanguage(language);
            if (!video.HasAssetForLanguage(language) || !VideoAsset.TryGetDurationMilliseconds(videoAsset, out int assetDuration))
                return base.GetDefaultDurationForLanguage(language);
            return assetDuration;
        }

        public override void SetStartTime(int value, bool notify = true)
        {
            base.SetStartTime(value, notify);
            UpdatePreview();
        }

        protected override void SetDuration(int newDuration, Func<int> getDuration, Action<int> setDuration, bool notify = true)
        {
            base.SetDuration(newDuration, getDuration, setDuration, notify);
            UpdatePreview();
        }

        public override bool ShowUntilEnd
        {
            get => base.ShowUntilEnd;
            set
            {
                base.ShowUntilEnd = value;
                UpdatePreview();
            }
        }

        public override bool AlwaysShow
        {
            get => base.AlwaysShow;
            set
            {
                base.AlwaysShow = value;
                UpdatePreview();
            }
        }

        private void UpdatePreview()
        {
            // The refresh is forced, because each of these changes can alter which frame the
            // playhead maps to even if the playhead has not moved.
            var videoShape = this.Time as IVideoShape;
            if (videoShape == null)
                return;
            if (ProjectProvider.CurrentSlideBase == null)
                return; // Don't have anything to paint
            if (videoShape.Slide != ProjectProvider.CurrentSlideBase)
                return; // This is not the active slide

            var videoLayer = videoShape.Layer as VideoLayer;
            videoLayer?.UpdateBackgroundFromPlayheadTime(ProjectFile.TimelineService.CurrentTime, true);
        }
    }
}
