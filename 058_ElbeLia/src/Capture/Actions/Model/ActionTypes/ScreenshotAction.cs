using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren;
using Zaldaren.Capture.Recording;
using Zaldaren.Design;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Capture.Actions.Helper;
using ElbeLia.Capture.Actions.Interfaces;
using ElbeLia.Capture.Interfaces;
using ElbeLia.Slides;

namespace ElbeLia.Capture.Actions.Model.ActionTypes;

/// <summary>
/// A screenshot taken while recording: a still slide with only the cursor on it.
/// </summary>
[Serializable]
public sealed class ScreenshotAction : ActionBase
{
    public const string LocalName = "screenShotAction";

    protected override XName XName => LocalName;

    public ScreenshotAction(IRecording recording, IActionCreateInfo info) : base(recording, info)
    {
    }

    public ScreenshotAction(ScreenshotAction other, CopyOptions copyOptions) : base(other, copyOptions)
    {
    }

    public ScreenshotAction(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    private ScreenshotAction(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    public override StockImages EventIcon => StockImages.None;

    public override bool Interactive => false;

    /// <summary>
    /// Null (no slide added) when no cursor was made; the cursor moves from where it was recorded
    /// to the slide's centre between 2500 and 4000 ms.
    /// </summary>
    public override ISlide[] CreateSlide(IRecording recording, IFlashbackEditor editor, IScene scene, Guid associationGuid,
        ITrainingSettings trainingSettings, ISlide previousSlide)
    {
        ActionSlide slide;
        using (var startScreenshot = editor.GetScreenshotFromFrame(StartFrame))
        {
            slide = new ActionSlide(recording, this, scene.Slides, (Bitmap)startScreenshot, StartFrame);
        }

        slide.Name = "User Screenshot";
        slide.StateAssociationGuid = associationGuid;
        slide.Duration = 4000;

        var actualCursorPos = recording.ExtractCursorFromMovie(editor, StartFrame, this);
        IShape cursor = ActionShapeHelper.CreateCursorFixedPosition(recording, trainingSettings, this, slide, false, 2500, 1500,
            actualCursorPos, Point.Round(new PointF(slide.Size.Width / 2f, slide.Size.Height / 2f)), true);

        if (cursor != null)
        {
            scene.Slides.Add(slide);
            return new ISlide[] { slide };
        }

        return null;
    }
}
