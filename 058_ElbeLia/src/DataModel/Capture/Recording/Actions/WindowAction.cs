/*
 * Base for captured window actions that export as a non-interactive slide with no event icon.
 * CreateSlide passes an export check, grabs the screenshot at StartFrame, builds an action slide
 * and names it, then adds a cursor and an alert shape through ActionShapeHelper. The slide is
 * added to the scene and returned only when at least one of those shapes was created; otherwise
 * null is returned.
 */
using Zaldaren.Capture.InputEvents.Helper;
using Zaldaren.Design;
using ElbeLia.Capture.Actions.Interfaces;
using ElbeLia.Capture.Interfaces;
using System;
using System.Drawing;
using System.Runtime.Serialization;
using Zaldaren.Configuration;
using ElbeLia.Capture.Recording;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.Storyline.Recording.Actions;
using Zaldaren.Resources;
using ElbeLia.Capture.Actions.Helper;
using ElbeLia.Slides;

namespace ElbeLia.DataModel.Capture.Recording.Actions
{
    [Serializable]
    public abstract class WindowAction<TModel> : ActionBase<TModel>, IWindowAction
        where TModel : WindowActionModel, new()
    {
        protected WindowAction(IRecording recording, IActionCreateInfo info)
            : base(recording, info)
        { }

        protected WindowAction(TModel model)
            : base(model)
        { }

        protected WindowAction(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        public override StockImages EventIcon
        {
            get { return StockImages.NotIcon; }
        }

        public override bool Interactive
        {
            get { return false; }
        }

        public override ISlide[] CreateSlide(IRecording recording, Zaldaren.Capture.Recording.IFlashbackEditor editor, IScene scene, Guid associationGuid, ITrainingSettings trainingSettings, ISlide previousSlide)
        {
            // Both checks below return true, so as shown no action is filtered out here.
            if (!CanExport(trainingSettings)) return null;

            bool intentionalActionFound = false;

            IActionSlide actionSlide;
            // The screenshot is disposed when this block ends, so the slide is constructed inside
            // it while the bitmap is still valid.
            using (var screenshot = editor.GetScreenshotFromFrame(StartFrame, false))
            {
                // The feature switch chooses which ActionSlide implementation is built; both take
                // the same arguments.
                if (Features.ModelChangeSlides.IsAvailable())
                {
                    actionSlide = new ElbeLia.DataModel.Slides.ActionSlide(recording, this, scene.Slides, (Bitmap)screenshot, StartFrame);
                }
                else
                {
                    actionSlide = new ElbeLia.Slides.ActionSlide(recording, this, scene.Slides, (Bitmap)screenshot, StartFrame);
                }
            }

            SetSlideName(actionSlide, ActionDescription(trainingSettings.Language.Code), trainingSettings.RecordingMode);

            actionSlide.StateAssociationGuid = associationGuid;
            actionSlide.Duration = 4000;

            RecordingCursorInfo cursor = recording.ExtractCursorFromMovie(editor, StartFrame, this);

            // The cursor shape is told whether this action's role is a menu item.
            IShape cursorShape = ActionShapeHelper.CreateCursor(trainingSettings, actionSlide, Role == AccessibilityHelper.Role.MenuItem, 2500, 1500, cursor, false);
            intentionalActionFound = intentionalActionFound || cursorShape != null;

            IShape alert = ActionShapeHelper.CreateAlert(trainingSettings, actionSlide, ActionDescriptionRTF(trainingSettings.Language.Code), 0, 3000, false);
            intentionalActionFound = intentionalActionFound || alert != null;

            // A slide with neither a cursor nor an alert is dropped: it is never added to
            // scene.Slides, and the caller gets null.
            if (intentionalActionFound)
            {
                scene.Slides.Add(actionSlide);

                return new ISlide[] { actionSlide };
            }

            return null;
        }

        private bool CanExport(ITrainingSettings trainingSettings)
        {
            // Only accessible events with the WebPageLoad role use the web page check; every other
            // action uses the window check.
            if (ActionType == ActionType.AccessibleEvent && Role == AccessibilityHelper.Role.WebPageLoad) return CanExportWebPageLoad(trainingSettings);

            return CanExportWindow(trainingSettings);
        }

        private bool CanExportWindow(ITrainingSettings trainingSettings)
        {
            return true;
        }

        private bool CanExportWebPageLoad(ITrainingSettings trainingSettings)
        {
            return true;
        }
    }
}
