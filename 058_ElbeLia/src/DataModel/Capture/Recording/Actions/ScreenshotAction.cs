/*
 * A screenshot action yields one action slide built from the start frame, holding a cursor that
 * moves from its recorded position to the slide centre. The slide is added to the scene only when
 * that cursor shape was created; otherwise CreateSlide returns null.
 */
using System;
using Zaldaren.Caching;
using Zaldaren.Capture.Recording;
using Zaldaren.Configuration;
using Zaldaren.DataModel.Storyline.Recording.Actions;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Drawing;
using Zaldaren.Resources;
using Zaldaren.Runtime;
using Zaldaren.Runtime.Diagnostics;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Capture.Actions.Helper;
using ElbeLia.Capture.Actions.Interfaces;
using ElbeLia.Capture.Interfaces;
using ElbeLia.DataModel.Slides;
using ElbeLia.Slides;
using Zaldaren.Timeline.Model;

namespace ElbeLia.DataModel.Capture.Recording.Actions
{
    [Serializable]
    public sealed class ScreenshotAction : ActionBase<ScreenShotActionModel>
    {
        public ScreenshotAction(IRecording recording, IActionCreateInfo info) : base(recording, info)
        {
        }

        public ScreenshotAction(ScreenShotActionModel model) : base(model)
        {
        }

        private ScreenshotAction(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        public override StockImages EventIcon => StockImages.EventIconApp;

        public override bool Interactive => false;

        public override ISlide[] CreateSlide(IRecording recording, IFlashbackEditor editor, IScene scene, Guid associationGuid, ITrainingSettings trainingSettings, ISlide previousSlide)
        {
            bool hasShapes = false;

            IActionSlide slide;
            // The using block disposes the screenshot as soon as the slide is constructed. The
            // ModelChangeSlides feature picks the ActionSlide implementation.
            using (BitmapWrapper startScreenshot = editor.GetScreenshotFromFrame(StartFrame))
            {
                if (FeatureExtensions.IsAvailable(Features.ModelChangeSlides))
                {
                    slide = new global::ElbeLia.DataModel.Slides.ActionSlide(recording, this, scene.Slides, startScreenshot, StartFrame);
                }
                else
                {
                    slide = new global::ElbeLia.Slides.ActionSlide(recording, this, scene.Slides, startScreenshot, StartFrame);

                }
            }

            // The name is a fixed English string, not a localized description.
            slide.Name = "User Screenshot";
            slide.StateAssociationGuid = associationGuid;

            // The cursor below starts at 2500 and lasts 1500, so it ends exactly at this 4000.
            slide.Duration = 4000;

            var actualCursorPos = recording.ExtractCursorFromMovie(editor, StartFrame, this);
            // Runs from the cursor position recorded at StartFrame to the slide centre. For
            // example, a 1280x720 slide gives (640,360).
            IShape recordingMouseCursorShape = ActionShapeHelper.CreateCursorFixedPosition(
                recording,
                trainingSettings,
                this,
                slide,
                false,
                2500,
                1500,
                actualCursorPos,
                System.Drawing.Point.Round(new System.Drawing.PointF(slide.Size.Width / 2f, slide.Size.Height / 2f)),
                true);
            hasShapes = hasShapes || recordingMouseCursorShape != null;

            if (hasShapes)
            {
                scene.Slides.Add(slide);
                return new ISlide[] { slide };
            }

            // Returns null rather than an empty array, and the slide is not added to the scene.
            return null;
        }
    }
}
