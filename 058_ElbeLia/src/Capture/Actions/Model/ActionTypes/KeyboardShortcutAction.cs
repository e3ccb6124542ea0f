using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;
using Zaldaren;
using Zaldaren.Capture.InputEvents.Interfaces;
using Zaldaren.Capture.Recording;
using Zaldaren.Design;
using Zaldaren.Enums;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Capture.Actions.Helper;
using ElbeLia.Capture.Actions.Interfaces;
using ElbeLia.Capture.Interfaces;
using ElbeLia.Slides;

namespace ElbeLia.Capture.Actions.Model.ActionTypes;

/// <summary>
/// A recorded key combination: an interactive slide that waits for the shortcut, or a video slide
/// of its result.
/// </summary>
[Serializable]
public sealed class KeyboardShortcutAction : ActionBase, IKeyboardShortcutAction
{
    public const string LocalName = "shortcutAction";

    private IShortcut shortcut;

    protected override XName XName => LocalName;

    public KeyboardShortcutAction(IRecording recording, IShortcut shortcut, IActionCreateInfo info) : base(recording, info)
    {
        this.shortcut = shortcut;
    }

    public KeyboardShortcutAction(KeyboardShortcutAction other, CopyOptions copyOptions) : base(other, copyOptions)
    {
        shortcut = ObjectCloner.CloneMember(other.shortcut, copyOptions);
    }

    public KeyboardShortcutAction(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    private KeyboardShortcutAction(SerializationInfo info, StreamingContext context) : base(info, context)
    {
        shortcut = (IShortcut)Zaldaren.Runtime.Serialization.Serialization.GetValue(info, "shortcut", typeof(object));
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        info.AddValue("shortcut", shortcut);
    }

    public override XElement CreateXElement(IXWriter writer)
    {
        var element = base.CreateXElement(writer);
        element.Add(((IXElementCreator)shortcut)?.CreateXElement(writer, "shortCut"));
        return element;
    }

    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);
        shortcut = xelement.HasElement("shortCut") ? new Zaldaren.Capture.InputEvents.Model.Shortcut(xelement.Element("shortCut"), context) : null;
    }

    public IShortcut Shortcut => shortcut;

    public override string ActionDescriptionControlValue => $"{Shortcut}";

    public override bool Interactive => true;

    public override StockImages EventIcon => StockImages.RecordingActionKeyboard;

    protected override void WriteAdditionalXmlProperties(XmlWriter w)
    {
        base.WriteAdditionalXmlProperties(w);
        w.WriteAttributeString("Shortcut", Shortcut.ToString());
    }

    /// <summary>
    /// Without a control location there is nothing to test, so the shortcut counts as inside.
    /// </summary>
    protected override bool InRecordingRegion(IFlashbackEditor editor)
    {
        if (ControlLocation != Rectangle.Empty)
        {
            return Recording.GetRecordingRectangle(this).IntersectsWith(ControlLocation);
        }

        return true;
    }

    public override ISlide[] CreateSlide(IRecording recording, IFlashbackEditor editor, IScene scene, Guid associationGuid,
        ITrainingSettings trainingSettings, ISlide previousSlide)
    {
        var createdSlides = new List<ISlide>();

        if (trainingSettings.AddClickBoxesAndKeyboardInputs)
        {
            ActionSlide slide;
            using (var image = editor.GetScreenshotFromFrame(StartFrame, false))
            {
                slide = new ActionSlide(Recording, this, scene.Slides, (Bitmap)image, StartFrame);
            }

            SetSlideName(slide, ActionDescription(trainingSettings.Language.Code), trainingSettings.RecordingMode);
            slide.StateAssociationGuid = associationGuid;
            // Two seconds; the cursor below starts 1.5 s before the end.
            slide.Duration = 2000;

            // An action slide without shapes is dropped.
            if (CreateShortcutShapes(editor, slide, trainingSettings, recording))
            {
                createdSlides.Add(slide);
                scene.Slides.Add(slide);
            }
        }
        else
        {
            VideoSlide slide;
            // The background is the start frame itself (clicks use their background image frame).
            using (var screenshot = editor.GetScreenshotFromFrame(StartFrame, false))
            {
                slide = new VideoSlide(Recording, scene.Slides, (Bitmap)screenshot, StartFrame, StartFrame, EndFrame, false, RecordingRectangle);
            }

            SetSlideName(slide, ActionDescription(trainingSettings.Language.Code), trainingSettings.RecordingMode);
            slide.StateAssociationGuid = associationGuid;
            slide.AdvanceMode = AdvanceMode.ByUser;

            slide.EndPosition = ActionShapeHelper.GetIBeamPosition(this, slide, recording, ControlLocation);

            // With shapes, the movie starts after the still part.
            if (CreateShortcutShapes(editor, slide, trainingSettings, recording))
            {
                slide.ActionMovie.StartTime = slide.Duration;
            }

            slide.Duration = slide.ActionMovie.EndTime;

            // The video slide is always added.
            createdSlides.Add(slide);
            scene.Slides.Add(slide);
        }

        return createdSlides.ToArray();
    }

    private bool CreateShortcutShapes(IFlashbackEditor editor, IStorylineRecordingSlide slide, ITrainingSettings trainingSettings, IRecording recording)
    {
        IShape shape = ActionShapeHelper.CreateAlert(trainingSettings, slide, ActionDescriptionRTF(trainingSettings.Language.Code), 0, 3000,
            trainingSettings.ShowHintCaptions == HintCaptionSetting.OnHover);

        if (shape != null)
        {
            // Outside view mode the alert stays until the slide ends.
            shape.ShowUntilEnd = trainingSettings.RecordingMode != RecordingMode.View;
        }

        var mouseInfo = recording.ExtractCursorFromMovie(editor, StartFrame, this);

        // The cursor takes the last 1.5 s of the slide.
        var cursor = ActionShapeHelper.CreateCursor(trainingSettings, slide, false, slide.Duration - 1500, 1500, mouseInfo, false);

        var triggerShortcut = ActionShapeHelper.CreateShortcutTrigger(trainingSettings, slide, shape, this);

        return shape != null || cursor != null || triggerShortcut;
    }
}
