using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren;
using Zaldaren.Capture.Recording;
using Zaldaren.Design;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Capture.Actions.Helper;
using ElbeLia.Capture.Actions.Interfaces;
using ElbeLia.Capture.Interfaces;
using ElbeLia.Capture.Recording;
using ElbeLia.Shapes;
using ElbeLia.Slides;

namespace ElbeLia.Capture.Actions.Model.ActionTypes;

/// <summary>
/// A recorded drag: a video slide of the drag, with the cursor at its start and a caption first.
/// A drag of the recorder's own window becomes the movie alone.
/// </summary>
[Serializable]
public class MouseDragAction : ActionBase, IMouseDragAction
{
    public const string LocalName = "dragAction";

    private bool performedAgainstStorylineWindow;

    protected override XName XName => LocalName;

    public MouseDragAction(IRecording recording, IActionCreateInfo info) : base(recording, info)
    {
    }

    public MouseDragAction(MouseDragAction other, CopyOptions copyOptions) : base(other, copyOptions)
    {
        performedAgainstStorylineWindow = other.performedAgainstStorylineWindow;
    }

    public MouseDragAction(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    protected MouseDragAction(SerializationInfo info, StreamingContext context) : base(info, context)
    {
        performedAgainstStorylineWindow = info.TryGetBoolean("performedAgainstStorylineWindow", performedAgainstStorylineWindow);
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        info.AddValue("performedAgainstStorylineWindow", performedAgainstStorylineWindow);
    }

    public override XElement CreateXElement(IXWriter writer)
    {
        var element = base.CreateXElement(writer);
        element.Add(new XAttribute("recWnd", performedAgainstStorylineWindow));
        return element;
    }

    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);
        performedAgainstStorylineWindow = (bool?)xelement.Attribute("recWnd") ?? false;
    }

    public bool PerformedAgainstStorylineWindow
    {
        get => performedAgainstStorylineWindow;
        set => performedAgainstStorylineWindow = value;
    }

    /// <summary>A drag on the recorder's frame or controls is the recorder's own.</summary>
    public void CheckIfPerformedAgainstStorylineRecordingRegion(IntPtr recordingFrameHandle, IntPtr recordingControlsHandle)
    {
        if (WindowHandle == recordingFrameHandle || WindowHandle == recordingControlsHandle)
        {
            PerformedAgainstStorylineWindow = true;
        }
    }

    public override bool CanPublish(IFlashbackEditor editor) => base.CanPublish(editor) || PerformedAgainstStorylineWindow;

    public override StockImages EventIcon => StockImages.RecordingActionMouseDrag;

    public override bool Interactive => false;

    protected virtual bool HasClick => true;

    protected virtual bool ShowMouseDuringMovie => true;

    protected virtual bool ShowCalloutAnchor => true;

    /// <summary>
    /// Inside when the cursor is inside the recorded region at the drag's start or end (the
    /// cursor positions are relative to the region).
    /// </summary>
    protected override bool InRecordingRegion(IFlashbackEditor editor)
    {
        if (editor == null)
        {
            return true;
        }

        var start = Recording.ExtractCursorFromMovie(editor, StartFrame, this).Location;
        var end = Recording.ExtractCursorFromMovie(editor, EndFrame, this).Location;
        var recordingRectangle = Recording.GetRecordingRectangle(this);
        start.Offset(recordingRectangle.Location);
        end.Offset(recordingRectangle.Location);

        return recordingRectangle.Contains(start) || recordingRectangle.Contains(end);
    }

    public override ISlide[] CreateSlide(IRecording recording, IFlashbackEditor editor, IScene scene, Guid associationGuid,
        ITrainingSettings trainingSettings, ISlide previousSlide)
    {
        VideoSlide videoSlide;
        using (var startScreenshot = editor.GetScreenshotFromFrame(StartFrame))
        {
            videoSlide = new VideoSlide(Recording, scene.Slides, (Bitmap)startScreenshot, StartFrame, StartFrame, EndFrame, ShowMouseDuringMovie, RecordingRectangle);
        }

        videoSlide.AdvanceMode = AdvanceMode.Automatically;
        SetSlideName(videoSlide, ActionDescription(trainingSettings.Language.Code), trainingSettings.RecordingMode);
        videoSlide.StateAssociationGuid = associationGuid;

        if (PerformedAgainstStorylineWindow)
        {
            videoSlide.HasMouseCursorClick = false;
        }
        else
        {
            videoSlide.HasMouseCursorClick = HasClick;
            // With shapes, the movie starts after them, so the hint plays first.
            if (CreateDragShapes(editor, videoSlide, trainingSettings, recording))
            {
                videoSlide.ActionMovie.StartTime = videoSlide.Duration;
            }
        }

        // The slide covers the whole movie.
        videoSlide.Duration = videoSlide.ActionMovie.EndTime;

        scene.Slides.Add(videoSlide);
        return new ISlide[] { videoSlide };
    }

    /// <summary>
    /// The cursor waits at the drag's start (no move, no click effect) and hides when done.
    /// Without hint captions the slide is 2000 ms, the cursor at 500 to 2000; with them 3000 ms,
    /// the cursor the last 1500 after the caption.
    /// </summary>
    private bool CreateDragShapes(IFlashbackEditor editor, IStorylineRecordingSlide slide, ITrainingSettings trainingSettings, IRecording recording)
    {
        var startCursorInfo = recording.ExtractCursorFromMovie(editor, StartFrame, this);
        var endCursorInfo = recording.ExtractCursorFromMovie(editor, EndFrame, this);

        IRecordingMouseCursorShape cursor = ActionShapeHelper.CreateCursor(trainingSettings, slide, HasClick, 500, 1500, startCursorInfo, ShowMouseDuringMovie);
        if (cursor != null)
        {
            cursor.CanMoveMouse = false;
            cursor.HideMouseOnMoveComplete = true;
            cursor.MouseEffect = MouseEffect.None;
        }

        IShape callout = null;
        if (trainingSettings.ShowHintCaptions == HintCaptionSetting.None)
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
            slide.Duration = 3000;
            if (cursor != null)
            {
                cursor.StartTime = 1500;
                cursor.Duration = 1500;
            }

            var start = startCursorInfo.Location;
            var end = endCursorInfo.Location;
            if (ShowCalloutAnchor)
            {
                callout = ActionShapeHelper.ForceCreateCalloutFromDelta(trainingSettings, this, slide, recording,
                    ActionDescriptionRTF(trainingSettings.Language.Code), start, end, 0, 3000);
            }
            else
            {
                callout = ActionShapeHelper.ForceCreateAnchorlessCalloutFromDelta(trainingSettings, this, slide, recording,
                    ActionDescriptionRTF(trainingSettings.Language.Code), start, end, 0, 3000);

                // Centred across the slide at 30% of its height (top 216 on a 720-high slide).
                callout.Location = new Rectangle(Point.Empty, slide.Size).RelativeCenter(Rectangle.Round(callout.Location));
                callout.Top = slide.Size.Height * 0.30f;
            }
        }

        return callout != null || cursor != null;
    }
}
