using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren;
using Zaldaren.Capture.InputEvents.Helper;
using Zaldaren.Capture.Recording;
using Zaldaren.Design;
using Zaldaren.Enums;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Capture.Actions.Helper;
using ElbeLia.Capture.Actions.Interfaces;
using ElbeLia.Capture.Interfaces;
using ElbeLia.Capture.Recording;
using ElbeLia.Slides;

namespace ElbeLia.Capture.Actions.Model.ActionTypes;

/// <summary>
/// Base of the window steps (not interactive): one slide from the step's screenshot, with the
/// cursor and a caption.
/// </summary>
[Serializable]
public abstract class WindowAction : ActionBase, IWindowAction
{
    protected WindowAction(IRecording recording, IActionCreateInfo info) : base(recording, info)
    {
    }

    protected WindowAction(WindowAction other, CopyOptions copyOptions) : base(other, copyOptions)
    {
    }

    protected WindowAction(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    protected WindowAction(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    public override StockImages EventIcon => StockImages.None;

    public override bool Interactive => false;

    /// <summary>
    /// Null when neither a cursor nor a caption was made; otherwise the slide is added to the
    /// scene and returned.
    /// </summary>
    public override ISlide[] CreateSlide(IRecording recording, IFlashbackEditor editor, IScene scene, Guid associationGuid,
        ITrainingSettings trainingSettings, ISlide previousSlide)
    {
        ActionSlide actionSlide;
        // The screenshot is disposed when this block ends, so the slide takes what it needs now.
        using (var screenshot = editor.GetScreenshotFromFrame(StartFrame, false))
        {
            actionSlide = new ActionSlide(recording, this, scene.Slides, (Bitmap)screenshot, StartFrame);
        }

        SetSlideName(actionSlide, ActionDescription(trainingSettings.Language.Code), trainingSettings.RecordingMode);
        actionSlide.StateAssociationGuid = associationGuid;
        // Four seconds cover the cursor (from 2500, 1500 long) and the caption (0 to 3000).
        actionSlide.Duration = 4000;

        RecordingCursorInfo cursor = recording.ExtractCursorFromMovie(editor, StartFrame, this);

        // Menu items get the menu-item cursor treatment.
        IShape cursorShape = ActionShapeHelper.CreateCursor(trainingSettings, actionSlide, Role == AccessibilityHelper.Role.ROLE_SYSTEM_MENUITEM, 2500, 1500, cursor, false);
        IShape alert = ActionShapeHelper.CreateAlert(trainingSettings, actionSlide, ActionDescriptionRTF(trainingSettings.Language.Code), 0, 3000, false);

        // A slide with no shape is dropped and never added to the scene.
        if (cursorShape != null || alert != null)
        {
            scene.Slides.Add(actionSlide);
            return new ISlide[] { actionSlide };
        }

        return null;
    }
}
