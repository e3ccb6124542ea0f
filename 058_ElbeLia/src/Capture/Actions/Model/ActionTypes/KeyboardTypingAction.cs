using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using Zaldaren;
using Zaldaren.Capture.InputEvents.Interfaces;
using Zaldaren.Capture.Recording;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Enums;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Capture.Actions.Helper;
using ElbeLia.Capture.Actions.Interfaces;
using ElbeLia.Capture.Interfaces;
using ElbeLia.Shapes;
using ElbeLia.Slides;
using Shortcuts = Zaldaren.Capture.InputEvents.Model.Shortcuts;

namespace ElbeLia.Capture.Actions.Model.ActionTypes;

/// <summary>
/// A typed-text step: the text before and after typing, the screen rectangle typed into and the
/// shortcuts pressed meanwhile, turned into an input box, a caption and an I-beam cursor.
/// </summary>
[Serializable]
public sealed class KeyboardTypingAction : ActionBase, IKeyboardTypingAction
{
    public const string LocalName = "typingAction";

    private bool multiline;
    private string startText;
    private string endText;
    private Rectangle typingRect;
    private Shortcuts shortcuts;

    protected override XName XName => LocalName;

    public KeyboardTypingAction(IRecording recording, string startString, string endString, Rectangle typingRect, bool multiline, IActionCreateInfo info)
        : base(recording, info)
    {
        startText = startString;
        endText = endString;
        this.multiline = multiline;
        this.typingRect = typingRect;
        shortcuts = new Shortcuts();
    }

    public KeyboardTypingAction(KeyboardTypingAction other, CopyOptions copyOptions) : base(other, copyOptions)
    {
        multiline = other.multiline;
        startText = other.startText;
        endText = other.endText;
        typingRect = other.typingRect;
        shortcuts = new Shortcuts(other.shortcuts, copyOptions);
    }

    public KeyboardTypingAction(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    private KeyboardTypingAction(SerializationInfo info, StreamingContext context) : base(info, context)
    {
        multiline = info.TryGetBoolean("multiline", false);
        startText = info.GetString("startText", string.Empty);
        endText = info.GetString("endText", string.Empty);
        typingRect = info.TryGetValue("typingRect", Rectangle.Empty);
        shortcuts = Zaldaren.Runtime.Serialization.Serialization.GetValue(info, "shortcut", typeof(object)) as Shortcuts ?? new Shortcuts();
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        info.AddValue("multiline", multiline);
        info.AddValue("startText", startText);
        info.AddValue("endText", endText);
        info.AddValue("typingRect", typingRect);
        info.AddValue("shortcut", shortcuts);
    }

    public override XElement CreateXElement(IXWriter writer)
    {
        var element = base.CreateXElement(writer);
        element.Add(new XAttribute("multi", multiline),
            new XElement("startTxt", startText ?? string.Empty),
            new XElement("endTxt", endText ?? string.Empty),
            typingRect.CreateXElement("typeRect"),
            shortcuts.CreateXElement(writer, "shortCutLst"));
        return element;
    }

    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);
        multiline = (bool?)xelement.Attribute("multi") ?? false;
        startText = (string)xelement.Element("startTxt") ?? string.Empty;
        endText = (string)xelement.Element("endTxt") ?? string.Empty;
        typingRect = xelement.HasElement("typeRect") ? xelement.Element("typeRect").ToRectangle() : Rectangle.Empty;
        shortcuts = xelement.HasElement("shortCutLst") ? new Shortcuts(xelement.Element("shortCutLst"), context) : new Shortcuts();
    }

    public override bool Interactive => true;

    /// <summary>
    /// The typed end text stands in as the control name in the descriptions.
    /// </summary>
    public override string ActionDescriptionControlName => EndText;

    protected override void WriteAdditionalXmlProperties(XmlWriter w)
    {
        base.WriteAdditionalXmlProperties(w);

        w.WriteAttributeString("StartText", StartText);
        w.WriteAttributeString("EndText", EndText);
        w.WriteAttributeString("TypingRect", TypingRect.ToString());

        if (Shortcuts != null)
        {
            w.WriteAttributeString("Shortcut", Shortcuts.ToString());
        }
    }

    /// <summary>
    /// Without a control location the step counts as inside the recorded region.
    /// </summary>
    protected override bool InRecordingRegion(IFlashbackEditor editor)
    {
        if (ControlLocation != Rectangle.Empty)
        {
            return Recording.GetRecordingRectangle(this).IntersectsWith(ControlLocation);
        }

        return true;
    }

    public override StockImages EventIcon => StockImages.RecordingActionKeyboard;

    /// <summary>
    /// Template 3 for text over several lines, else 1 when the field held text before and 0 when
    /// it was empty; the shortcut line is template 4 or 2 to match.
    /// </summary>
    public override string ActionDescriptionRTF(string languageCode)
    {
        // Decided by the end text itself: MultiLine only promises a single line when true.
        bool isMultiline = ActionDescriptionControlName.Contains("\n");

        int bodyIndex = isMultiline ? 3 : (string.IsNullOrEmpty(StartText) ? 0 : 1);
        int shortCutIndex = isMultiline ? 4 : 2;

        string ret = GetActionDescription(languageCode, true, true, bodyIndex, ActionDescriptionControlName, ActionDescriptionControlValue);

        if (Shortcuts != null && Shortcuts.Count > 0)
        {
            ret += GetActionDescription(languageCode, true, true, shortCutIndex, Shortcuts.ToString(), null);
        }

        // The escaped line breaks become real ones again, or they are lost.
        if (isMultiline)
        {
            ret = ret.Replace("\\r", "\r");
            ret = ret.Replace("\\n", "\n");
        }

        return ret;
    }

    /// <summary>
    /// An interactive slide with an input box when the settings ask for click boxes and keyboard
    /// input, otherwise a video slide that replays the typing.
    /// </summary>
    public override ISlide[] CreateSlide(IRecording recording, IFlashbackEditor editor, IScene scene, Guid associationGuid,
        ITrainingSettings trainingSettings, ISlide previousSlide)
    {
        var ret = new List<ISlide>();

        if (trainingSettings.AddClickBoxesAndKeyboardInputs)
        {
            ActionSlide actionSlide;
            using (var startScreenshot = editor.GetScreenshotFromFrame(StartFrame))
            {
                actionSlide = new ActionSlide(Recording, this, scene.Slides, (Bitmap)startScreenshot, StartFrame);
            }

            SetSlideName(actionSlide, ActionDescription(trainingSettings.Language.Code), trainingSettings.RecordingMode);
            actionSlide.StateAssociationGuid = associationGuid;

            // A slide without shapes is not added.
            if (CreateKeyboardShapes(actionSlide, trainingSettings, recording))
            {
                ret.Add(actionSlide);
                scene.Slides.Add(actionSlide);
            }
        }
        else
        {
            VideoSlide videoSlide;
            using (var startScreenshot = editor.GetScreenshotFromFrame(StartFrame))
            {
                videoSlide = new VideoSlide(Recording, scene.Slides, (Bitmap)startScreenshot, StartFrame, StartFrame, EndFrame, false, RecordingRectangle);
            }

            SetSlideName(videoSlide, ActionDescription(trainingSettings.Language.Code), trainingSettings.RecordingMode);
            videoSlide.StateAssociationGuid = associationGuid;
            videoSlide.AdvanceMode = AdvanceMode.Automatically;

            // The movie ends with the cursor at the control's I-beam position.
            videoSlide.EndPosition = ActionShapeHelper.GetIBeamPosition(this, videoSlide, recording, ControlLocation);

            // The movie starts after the 4000 ms of the still shapes.
            videoSlide.ActionMovie.StartTime = 4000;

            if (CreateKeyboardShapes(videoSlide, trainingSettings, recording))
            {
                ret.Add(videoSlide);
                scene.Slides.Add(videoSlide);
            }

            // After the shapes, which set the duration to 4000.
            videoSlide.Duration = videoSlide.ActionMovie.EndTime;
        }

        return ret.ToArray();
    }

    /// <summary>
    /// True when an input box, a caption or a cursor was made.
    /// </summary>
    private bool CreateKeyboardShapes(IStorylineRecordingSlide slide, ITrainingSettings trainingSettings, IRecording recording)
    {
        bool ret = false;

        ITextEntryBase inputBox = ActionShapeHelper.CreateKeyboardTypingInput(trainingSettings, slide, Recording, this);
        ret = inputBox != null;

        // Across as the control, down as the typed rectangle.
        var controlLocation = new Rectangle(ControlLocation.Left, TypingRect.Top, ControlLocation.Width, TypingRect.Height);

        IShape callout = null;
        if (inputBox != null)
        {
            callout = ActionShapeHelper.CreateHoverCalloutFromControlLocation(trainingSettings, this, controlLocation, slide, recording, inputBox, 0, 3000);
            ret = ret || callout != null;
        }

        // Else a plain caption with the description.
        if (callout == null)
        {
            IShape otherCallout = ActionShapeHelper.CreateCalloutFromControlLocation(trainingSettings, this, slide, recording,
                ActionDescriptionRTF(trainingSettings.Language.Code), controlLocation, 0, 3000);

            // Outside view mode the caption stays until the slide ends.
            if (otherCallout != null && trainingSettings.RecordingMode != RecordingMode.View)
            {
                otherCallout.ShowUntilEnd = true;
                otherCallout.Animations.Exit = null;
            }

            ret = ret || otherCallout != null;
        }

        slide.Duration = 4000;

        Rectangle controlRect = ControlLocation;
        // For text over several lines the cursor goes to one line's height.
        if (TypingRect != Rectangle.Empty && TypingRect.Height > 0)
        {
            controlRect = TypingRect;
            var ctrlName = ActionDescriptionControlName;
            if (!string.IsNullOrEmpty(ctrlName))
            {
                controlRect.Height = TypingRect.Height / ctrlName.Split('\n').Length;
            }
        }

        // The mouse cursor stands about 12 pixels right of the insertion point.
        controlRect.X -= 12;

        // The cursor takes the last 1500 ms of the 4000 ms.
        IRecordingMouseCursorShape cursor = ActionShapeHelper.CreateTypingCursor(recording, trainingSettings, this, slide, false,
            slide.Duration - 1500, 1500, controlRect);

        return ret || cursor != null;
    }

    /// <summary>
    /// True: the step is known to be one line. False: it may hold line breaks.
    /// </summary>
    public bool MultiLine => multiline;

    public string StartText => startText ?? string.Empty;

    public string EndText => endText ?? string.Empty;

    public Rectangle TypingRect => typingRect;

    public IShortcuts Shortcuts => shortcuts;

    public Keys FirstShortcut => Shortcuts != null && Shortcuts.Count > 0 ? Shortcuts[0].FirstShortcut : Keys.None;
}
