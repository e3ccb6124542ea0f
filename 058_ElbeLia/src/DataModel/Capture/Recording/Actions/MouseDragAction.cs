/*
 * Turns a recorded mouse drag into a single video slide. A sealed class binds the logic to
 * MouseDragActionModel, and a generic base holds the logic so that MouseWheelAction can reuse it.
 * CheckIfPerformedAgainstStorylineRecordingRegion flags drags made on the recorder's own frame or
 * controls window. Flagged drags get a plain video slide with no shapes and can publish even when
 * the base would refuse. Other drags get a cursor and, unless hint captions are off, a callout
 * placed from the cursor positions extracted at the start and end frames. Subclasses change the
 * result through the HasClick, ShowMouseDuringMovie and ShowCalloutAnchor hooks.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Design;
using Zaldaren.Design.Animations;
using Zaldaren.Drawing;
using Zaldaren.Resources;
using ElbeLia.Capture.Actions.Controller;
using ElbeLia.Capture.Recording;
using ElbeLia.Slides;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.Storyline.Recording.Actions;
using Zaldaren.Caching;
using Zaldaren.Runtime;
using ElbeLia.Capture.Interfaces;
using ElbeLia.Slides.Static;
using Zaldaren.Timeline.Model;
using Zaldaren.Capture.Recording;
using Zaldaren.Runtime.Serialization;
using Zaldaren.DataModel.SimpleTypes;
using ElbeLia.Capture.Actions.Helper;
using ElbeLia.Capture.Actions.Interfaces;
using ElbeLia.DataModel.Slides;
using ElbeLia.Shapes;

namespace ElbeLia.DataModel.Capture.Recording.Actions
{
    /// <summary>
    /// The concrete drag action, which binds the generic logic to MouseDragActionModel.
    /// </summary>
    [Serializable]
    internal sealed class MouseDragAction : MouseDragAction<MouseDragActionModel>
    {
        public MouseDragAction(IRecording recording, IActionCreateInfo info)
            : base(recording, info) { }

        public MouseDragAction(MouseDragActionModel model)
            : base(model) { }

        private MouseDragAction(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context) { }
    }

    /// <summary>
    /// The new() constraint lets the base create a TModel when no model is passed in.
    /// </summary>
    [Serializable]
    internal abstract class MouseDragAction<TModel> : ActionBase<TModel>, IMouseDragAction
        where TModel : MouseDragActionModel, new()
    {
        protected MouseDragAction(IRecording recording, IActionCreateInfo info)
            : base(recording, info) { }

        /// <summary>
        /// These keys must match the names in legacy serialized streams.
        /// </summary>
        private static class SerializationConstants
        {
            public const string MouseUpFrame = "mouseUpFrame";
            public const string MouseDownFrame = "mouseDownFrame";
            public const string PerformedAgainstStorylineWindow = "performedAgainstStorylineWindow";
        }

        /// <summary>
        /// The flag is stored on the model, so it persists with the model's other data.
        /// </summary>
        public bool PerformedAgainstStorylineWindow
        {
            get => Model.PerformedAgainstStorylineWindow;
            set => Model.PerformedAgainstStorylineWindow = value;
        }

        /// <summary>
        /// Matches the action's window handle against the recorder's frame and controls handles. A
        /// match sets the flag to true; nothing here ever sets it back to false.
        /// </summary>
        public void CheckIfPerformedAgainstStorylineRecordingRegion(System.IntPtr recordingFrameHandle, System.IntPtr recordingControlsHandle)
        {
            if (WindowHandle == recordingFrameHandle
                || WindowHandle == recordingControlsHandle)
            {
                PerformedAgainstStorylineWindow = true;
            }
        }

        /// <summary>
        /// A drag on the recorder's own window is publishable even when the base check says no.
        /// </summary>
        public override bool CanPublish(IFlashbackEditor editor)
        {
            return base.CanPublish(editor) || PerformedAgainstStorylineWindow;
        }

        protected MouseDragAction(TModel model) : base(model) { }

        protected MouseDragAction(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context) { }

        protected override void LegacySetObjectData(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
        {
            base.LegacySetObjectData(info, context);

            info.GetSimpleValue<int>(SerializationConstants.MouseUpFrame, Model.UpFrame);
            info.GetSimpleValue<int>(SerializationConstants.MouseDownFrame, Model.DownFrame);
            info.GetSimpleValue<bool>(
                SerializationConstants.PerformedAgainstStorylineWindow, Model.PerformedAgainstStorylineWindow);
        }

        public override StockImages EventIcon => StockImages.EventIconMouseDrag;

        public override bool Interactive => false;

        /// <summary>
        /// MouseWheelAction overrides this hook and the two below to false.
        /// </summary>
        protected virtual bool HasClick => true;

        protected virtual bool ShowMouseDuringMovie => true;

        protected virtual bool ShowCalloutAnchor => true;

        protected override bool InRecordingRegion(IFlashbackEditor editor)
        {
            // Without an editor the frames cannot be read, so the action is treated as inside the
            // region.
            if (editor == null)
            {
                return true;
            }

            RecordingCursorInfo startCursorInfo = Recording.ExtractCursorFromMovie(editor, StartFrame, this);
            RecordingCursorInfo endCursorInfo = Recording.ExtractCursorFromMovie(editor, EndFrame, this);

            System.Drawing.Point start = startCursorInfo.Location;
            System.Drawing.Point end = endCursorInfo.Location;
            System.Drawing.Rectangle recordingRectangle = Recording.GetRecordingRectangle(this);

            // Extracted cursor points are treated as relative to the recording rectangle and
            // shifted by its location. For example, a rectangle at (100,100,800,600) moves a start
            // point of (20,30) to (120,130), which lies inside.
            start.Offset(recordingRectangle.Location);
            end.Offset(recordingRectangle.Location);

            // The action counts as inside when either endpoint of the drag falls within the
            // recording rectangle.
            return recordingRectangle.Contains(start) || recordingRectangle.Contains(end);
        }

        public override ISlide[] CreateSlide(IRecording recording, IFlashbackEditor editor, IScene scene, Guid associationGuid, ITrainingSettings trainingSettings, ISlide previousSlide)
        {
            // Flagged drags skip all shapes and get only the movie.
            if (PerformedAgainstStorylineWindow)
            {
                return CreateDragSlideForFrameDrag(editor, scene, trainingSettings, associationGuid, recording);
            }
            else
            {
                return CreateDragSlide(editor, scene, trainingSettings, associationGuid, recording);
            }
        }

        private ISlide[] CreateDragSlide(IFlashbackEditor editor, IScene scene, ITrainingSettings trainingSettings, Guid associationGuid, IRecording recording)
        {
            List<ISlide> ret = new List<ISlide>();

            BitmapWrapper startScreenshot = editor.GetScreenshotFromFrame(StartFrame);

            VideoSlide videoSlide
                = new VideoSlide(
                    Recording, scene.Slides, startScreenshot, StartFrame, StartFrame, EndFrame, ShowMouseDuringMovie, RecordingRectangle);

            // The screenshot is released once the slide has been constructed.
            startScreenshot.Dispose();
            startScreenshot = null;

            videoSlide.AdvanceMode = AdvanceMode.WhenMovieFinished;

            this.SetSlideName(videoSlide, ActionDescription(trainingSettings.Language.Code), trainingSettings.RecordingMode);
            videoSlide.HasMouseCursorClick = HasClick;
            videoSlide.StateAssociationGuid = associationGuid;

            // When any shape exists, the movie starts after the shape time set in CreateDragShapes
            // (2000 or 3000), so the cursor and callout play first.
            if (CreateDragShapes(editor, videoSlide, trainingSettings, recording))
            {
                videoSlide.ActionMovie.StartTime = videoSlide.Duration;
            }

            // The slide is then stretched to end with the movie.
            videoSlide.Duration = videoSlide.ActionMovie.EndTime;

            scene.Slides.Add(videoSlide);
            ret.Add(videoSlide);

            return ret.ToArray();
        }

        private bool CreateDragShapes(IFlashbackEditor editor, IStorylineRecordingSlide slide, ITrainingSettings trainingSettings, IRecording recording)
        {
            bool ret = false;

            RecordingCursorInfo startCursorInfo = recording.ExtractCursorFromMovie(editor, StartFrame, this);
            RecordingCursorInfo endCursorInfo = recording.ExtractCursorFromMovie(editor, EndFrame, this);

            // The 500 and 1500 are initial timings; both are overwritten in the branches below.
            IRecordingMouseCursorShape cursor = ActionShapeHelper.CreateCursor(trainingSettings, slide, HasClick, 500, 1500, startCursorInfo, ShowMouseDuringMovie);

            if (cursor != null)
            {
                // The cursor stays at the start position, hides once it finishes, and shows no
                // effect.
                cursor.CanMoveMouse = false;
                cursor.HideMouseOnMoveComplete = true;
                cursor.MouseEffect = MouseEffect.None;
            }

            // With hint captions off, the slide runs 2000 and the cursor plays from 500 to 2000,
            // with no callout.
            if (trainingSettings.ShowHintCaptions == HintCaptionSetting.Never)
            {
                slide.Duration = 2000;
                if (cursor != null)
                {
                    cursor.StartTime = 500;
                    cursor.Duration = 1500;
                }
            }
            else
            {
                // With captions on, the slide runs 3000, the callout covers 0 to 3000, and the
                // cursor plays from 1500 to 3000.
                slide.Duration = 3000;
                if (cursor != null)
                {
                    cursor.StartTime = 1500;
                    cursor.Duration = 1500;
                }

                System.Drawing.Point start = startCursorInfo.Location;
                System.Drawing.Point end = endCursorInfo.Location;

                IShape callout = null;
                if (ShowCalloutAnchor)
                {
                    // The anchored callout is placed from the delta between the start and end
                    // cursor points.
                    callout = ActionShapeHelper.ForceCreateCalloutFromDelta(
                    trainingSettings,
                    this,
                    slide,
                    recording,
                    ActionDescriptionRTF(trainingSettings.Language.Code),
                    start,
                    end,
                    0,
                    3000);
                }
                else
                {
                    callout = ActionShapeHelper.ForceCreateAnchorlessCalloutFromDelta(
                    trainingSettings,
                    this,
                    slide,
                    recording,
                    ActionDescriptionRTF(trainingSettings.Language.Code),
                    start,
                    end,
                    0,
                    3000);

                    // The anchorless callout is re-placed using RelativeCenter against the full
                    // slide rectangle, and its top is then set to 30% of the slide height. For
                    // example, a slide 720 high gives a top of 216.
                    callout.Location = RectangleExtensions.RelativeCenter(new System.Drawing.Rectangle(System.Drawing.Point.Empty, slide.Size), System.Drawing.Rectangle.Round(callout.Location));
                    callout.Top = slide.Size.Height * 0.30f;
                }

                ret = ret || callout != null;
            }

            ret = ret || cursor != null;

            return ret;
        }

        /// <summary>
        /// Builds a bare video slide with no click, cursor or callout. Its duration equals the
        /// movie's end time.
        /// </summary>
        private ISlide[] CreateDragSlideForFrameDrag(IFlashbackEditor editor, IScene scene, ITrainingSettings trainingSettings, Guid associationGuid, IRecording recording)
        {
            List<ISlide> ret = new List<ISlide>();

            BitmapWrapper startScreenshot = editor.GetScreenshotFromFrame(StartFrame);

            VideoSlide videoSlide
                = new VideoSlide(
                    Recording, scene.Slides, startScreenshot, StartFrame, StartFrame, EndFrame, ShowMouseDuringMovie, RecordingRectangle);
            startScreenshot.Dispose();
            startScreenshot = null;

            videoSlide.AdvanceMode = AdvanceMode.WhenMovieFinished;

            this.SetSlideName(videoSlide, ActionDescription(trainingSettings.Language.Code), trainingSettings.RecordingMode);
            videoSlide.HasMouseCursorClick = false;
            videoSlide.StateAssociationGuid = associationGuid;

            videoSlide.Duration = videoSlide.ActionMovie.EndTime;

            scene.Slides.Add(videoSlide);
            ret.Add(videoSlide);

            return ret.ToArray();
        }
    }
}
