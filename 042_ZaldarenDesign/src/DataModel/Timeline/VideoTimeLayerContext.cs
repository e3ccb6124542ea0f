/*
 * Timeline context for video shapes that keeps the slide's video preview in step with the
 * context's timing. Each change to start time, duration, ShowUntilEnd or AlwaysShow first runs the
 * base behaviour and then calls UpdatePreview, which redraws the video layer's background at the
 * timeline's current playhead time.
 */
namespace Zaldaren.Design.DataModel.Timeline {
    using Zaldaren.DataModel.Timeline;
    using Zaldaren.Design.Shapes.Controls;
    using Zaldaren.Timeline.DataModel.Model;
    using Zaldaren.Timeline.Model.Collections;

    using System;
    using System.Runtime.Serialization;

    [Serializable]
    public sealed class VideoTimeLayerContext : TimeLayerContext<VideoTimeLayerContextModel> {
        public VideoTimeLayerContext(VideoTimeLayerContextModel model, ITimeLayerContextCollection contexts)
            : base(model, contexts) {
        }

        public VideoTimeLayerContext(VideoTimeLayerContextModel model, ITimeLayerContextCollection contexts, int startTime, int duration)
            : base(model, contexts, startTime, duration) {
        }

        private VideoTimeLayerContext(SerializationInfo info, StreamingContext context) : base(info, context) {
        }

        public override Type LayerType => typeof(VideoTimeLayer);

        private bool IsWebObject {
            get {
                return this.Time is IVideoShape v && v.IsWebObject;
            }
        }

        private bool IsSwf {
            get {
                return this.Time is IVideoShape v && v.IsSwf;
            }
        }

        /// <summary>
        /// The base call runs first, so the preview is redrawn from the new start time; the notify
        /// flag is only passed on to the base class.
        /// </summary>
        public override void SetStartTime(int value, bool notify = true) {
            base.SetStartTime(value, notify);
            this.UpdatePreview();
        }

        public override void SetDuration(int value, bool notify = true) {
            base.SetDuration(value, notify);
            this.UpdatePreview();
        }

        public override bool ShowUntilEnd {
            get => base.ShowUntilEnd;
            // The base value is stored before the refresh, so the redraw already sees the new
            // visibility setting; AlwaysShow below follows the same order.
            set {
                base.ShowUntilEnd = value;
                this.UpdatePreview();
            }
        }

        public override bool AlwaysShow {
            get => base.AlwaysShow;
            set {
                base.AlwaysShow = value;
                this.UpdatePreview();
            }
        }

        /// <summary>
        /// Acts only when this context's shape is a video shape on the slide currently shown and
        /// its layer is a VideoLayer. For example, a duration change on a slide that is not current
        /// causes no redraw here.
        /// </summary>
        private void UpdatePreview() {
            if (
                this.Time is IVideoShape v &&
                ProjectProvider.CurrentSlideBase != null &&
                v.Slide == ProjectProvider.CurrentSlideBase &&
                v.Layer is VideoLayer layer) {
                layer.UpdateBackgroundFromPlayheadTime(ProjectFile.TimelineService.CurrentTime, true);
            }
        }
    }
}
