/*
 * Turns a recorded mouse click, drag start or drag end into training slides. A subclass picks the
 * model type, and this base keeps the control text and a background frame in that model. It reads
 * both values back from legacy serialized data and writes the control text to XML. CreateSlide
 * first finds the cursor in the movie at StartFrame and derives ControlLocation from it. It then
 * builds either an interactive action slide or a video slide, which CreateClickShapes fills with
 * click area, highlight, callout and cursor shapes. A call to SetBackgroundImageFrame made before
 * CreateSlide decides which frame the screenshot comes from, because CreateSlide reads
 * BackgroundImageFrame.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Web;
using System.Xml;
using Zaldaren.Capture.InputEvents.Messages;
using Zaldaren.Capture.Recording;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.Storyline.Recording.Actions;
using Zaldaren.Design;
using Zaldaren.Drawing;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Capture.Actions.Helper;
using ElbeLia.Capture.Actions.Interfaces;
using ElbeLia.Capture.Interfaces;
using Zaldaren.Timeline.Model;
using ElbeLia.Capture.Recording;
using ElbeLia.Slides;
using Zaldaren.Configuration;

namespace ElbeLia.DataModel.Capture.Recording.Actions
{
    [Serializable]
    public abstract class ClickActionBase<TModel> : ActionBase<TModel>, IClickAction where TModel : ClickActionBaseModel, new()
    {
        /// <summary>
        /// Puts the captured control text into the model's text element; the cast requires
        /// Model.ControlText to be a ModelLeafTextElement and throws InvalidCastException
        /// otherwise.
        /// </summary>
        protected ClickActionBase(Storyline.Capture.Interfaces.IRecording recording, string controlText, IActionCreateInfo info) : base(recording, info)
        {
            ((ModelLeafTextElement)Model.ControlText).Text = controlText;
        }

        protected ClickActionBase(TModel model) : base(model)
        {
        }

        /// <summary>
        ///     Deserialization constructor.
        /// </summary>
        protected ClickActionBase(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Restores the legacy serialized format: base fields first, then control text and
        /// background frame under the keys in SerializationConstants, written straight into the
        /// model elements.
        /// </summary>
        protected override void LegacySetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.LegacySetObjectData(info, context);
            Serialization.GetSimpleValue(info, SerializationConstants.ControlText, (ModelLeafTextElement)Model.ControlText);
            Serialization.GetSimpleValue(info, SerializationConstants.BackgroundImageFrame, Model.BackgroundFrame);
        }

        /// <summary>
        ///     The thumbnail image frame
        /// </summary>
        public int BackgroundImageFrame
        {
            // A model value of -1 marks the frame as unset, and the getter falls back to
            // StartFrame; e.g. BackgroundFrame -1 with StartFrame 120 yields 120.
            get
            {
                // Not set!
                if (Model.BackgroundFrame == -1)
                {
                    return StartFrame;
                }
                return Model.BackgroundFrame;
            }
            // Any value is stored as given; assigning -1 makes the getter fall back to StartFrame
            // again.
            set
            {
                Model.BackgroundFrame = value;
            }
        }

        /// <summary>
        /// Reads the model element through its conversion to string.
        /// </summary>
        public string ControlText => (string)(ModelLeafTextElement)Model.ControlText;

        /// <summary>
        ///     Description of the control name.
        /// </summary>
        public override string ActionDescriptionControlName
        {
            // Name is kept unless the control is a list item with non-empty control text; failing
            // that, an empty Name is replaced by control text shorter than 32 characters. E.g.
            // Name "" and ControlText "Save" gives "Save", while a 40-character ControlText on a
            // non-list-item returns the empty name.
            get
            {
                var name = Name;
                if (Role == Zaldaren.Capture.InputEvents.Helper.AccessibilityHelper.Role.ListItem && !String.IsNullOrEmpty(ControlText))
                {
                    name = ControlText;
                }
                if (String.IsNullOrEmpty(name) && ControlText != null && ControlText.Length < 32)
                {
                    name = ControlText;
                }
                return name;
            }
        }

        /// <summary>
        ///     Description of the control value.
        /// </summary>
        public override string ActionDescriptionControlValue => "";

        /// <summary>
        /// The control text is URL-encoded so spaces, quotes or angle brackets travel as a plain
        /// attribute value; e.g. "Save as" is written as "Save+as".
        /// </summary>
        protected override void WriteAdditionalXmlProperties(XmlWriter w)
        {
            var encoded = HttpUtility.UrlEncode(ControlText);
            w.WriteAttributeString("ControlText", encoded);
        }

        /// <summary>
        /// Event name handed to the click-area shape in CreateClickShapes. Left click and left-drag
        /// start and end give OnClick, right click and right-drag start give OnRightClick, and the
        /// three double-click kinds give OnDoubleClick. Any other action type gives an empty
        /// string.
        /// </summary>
        private string TriggerEvent
        {
            get
            {
                switch (ActionType)
                {
                    case ActionType.LeftMouseClick:
                    case ActionType.StartLeftDrag:
                    case ActionType.EndLeftDrag:
                        return "OnClick";
                    case ActionType.RightMouseClick:
                    case ActionType.StartRightDrag:
                        return "OnRightClick";
                    case ActionType.LeftMouseDoubleClick:
                    case ActionType.RightMouseDoubleClick:
                    case ActionType.MiddleMouseDoubleClick:
                        return "OnDoubleClick";
                    default:
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// The action counts as inside the recording only when the cursor position lies within this
        /// action's recording rectangle.
        /// </summary>
        protected override bool InRecordingRegion(IFlashbackEditor editor)
        {
            return Recording.GetRecordingRectangle(this).Contains(CursorPosition);
        }

        public override ISlide[] CreateSlide(ElbeLia.Capture.Interfaces.IRecording recording, IFlashbackEditor editor, IScene scene, Guid associationGuid, ITrainingSettings trainingSettings, ISlide previousSlide)
        {

            var createdSlides = new List<ISlide>();

            // The cursor location comes in recording-region coordinates and is mapped to screen
            // coordinates before CalculateClickControlLocation derives ControlLocation. The
            // highlight and callout shapes later use that value.
            var cursorInfo = recording.ExtractCursorFromMovie(editor, StartFrame, this);

            ControlLocation = CalculateClickControlLocation(recording.RecordingRegionToScreen(cursorInfo.Location, Recording.GetRecordingRectangle(this)));

            // Interactive mode builds a still action slide with click boxes; otherwise a video
            // slide replays StartFrame to EndFrame.
            if (trainingSettings.AddClickBoxesAndKeyboardInputs)
            {
                // The screenshot is taken at BackgroundImageFrame, which is StartFrame when unset.
                var screenshotInfo = new ScreenshotInfo(editor, trainingSettings, BackgroundImageFrame, StartFrame);

                IActionSlide slide;

                // The feature flag chooses between the data-model ActionSlide and the
                // ElbeLia.Slides one, which both receive the same arguments.
                if (Features.ModelChangeSlides.IsAvailable())
                {
                    slide = new DataModel.Slides.ActionSlide(recording, this, scene.Slides, screenshotInfo.BackgroundImage, screenshotInfo.BackgroundImageFrame);
                }
                else
                {
                    slide = new ActionSlide(recording, this, scene.Slides, screenshotInfo.BackgroundImage, screenshotInfo.BackgroundImageFrame);
                }

                // The screenshot info is disposed once the slide has been constructed from it.
                screenshotInfo.Dispose();
                screenshotInfo = null;
                SetSlideName(slide, ActionDescription(trainingSettings.Language.Code), trainingSettings.RecordingMode);
                slide.StateAssociationGuid = associationGuid;

                // The slide joins the scene and the result only if at least one shape was created;
                // otherwise an empty array is returned.
                if (CreateClickShapes(recording, cursorInfo, slide, trainingSettings))
                {
                    createdSlides.Add(slide);
                    scene.Slides.Add(slide);
                }

            }
            else
            {
                var startFrame = StartFrame;
                var endFrame = EndFrame;

                var screenshotInfo = new ScreenshotInfo(editor, trainingSettings, BackgroundImageFrame, StartFrame);

                var slide = new VideoSlide(Recording, scene.Slides, screenshotInfo.BackgroundImage, screenshotInfo.BackgroundImageFrame, startFrame, endFrame, false, RecordingRectangle);

                screenshotInfo.Dispose();
                screenshotInfo = null;

                SetSlideName(slide, ActionDescription(trainingSettings.Language.Code), trainingSettings.RecordingMode);
                slide.StateAssociationGuid = associationGuid;
                // The video slide does not advance on its own.
                slide.AdvanceMode = AdvanceMode.NoAdvance;
                slide.StateAssociationGuid = associationGuid;

                // The video ends with the cursor resting at the click point found earlier.
                slide.EndPosition = cursorInfo.Location;

                // The movie starts at 4000 ms, the duration CreateClickShapes gives the slide,
                // after the shapes shown between 0 and 3000 ms.
                slide.ActionMovie.StartTime = 4000;

                if (CreateClickShapes(recording, cursorInfo, slide, trainingSettings))
                {
                    createdSlides.Add(slide);

                    scene.Slides.Add(slide);
                }

                // The duration is then stretched to the movie's end time; this runs even when the
                // slide was not added.
                slide.Duration = slide.ActionMovie.EndTime;
            }

            return createdSlides.ToArray();
        }

        /// <summary>
        /// Returns true when the click area, highlight box, either callout or the cursor was
        /// created. Each helper may return null, which counts as that shape being skipped.
        /// </summary>
        private bool CreateClickShapes(ElbeLia.Capture.Interfaces.IRecording recording, Storyline.Capture.Recording.RecordingCursorInfo cursorInfo, IStorylineRecordingSlide slide, ITrainingSettings trainingSettings)
        {
            IShape shape = null;
            var anyShapes = false;
            var clickArea = ActionShapeHelper.CreateClickAction(trainingSettings, slide, this, recording, TriggerEvent);

            anyShapes = clickArea != null;

            // The duration is fixed at 4000 ms before any shape is created; highlight and callouts
            // are timed from 0 to 3000 ms within it.
            slide.Duration = 4000;

            shape = ActionShapeHelper.CreateHighlightBox(trainingSettings, this, slide, recording, ControlLocation, 0, 3000);

            anyShapes = anyShapes || shape != null;

            // hover text
            IShape hoverText = null;
            if (clickArea != null)
            {
                // The click area is moved to the front before the hover callout is attached to it.
                clickArea.BringToFront();
                hoverText =
                    ActionShapeHelper.CreateHoverCalloutFromControlLocation(trainingSettings, this, ControlLocation,
                        slide, recording,
                        clickArea, 0, 3000);
                anyShapes = anyShapes || hoverText != null;
            }

            // A plain callout is made only when there is no hover callout, either because no click
            // area exists or because the helper returned null.
            if (hoverText == null)
            {
                shape = ActionShapeHelper.CreateCalloutFromControlLocation(trainingSettings, this, slide, recording, ActionDescriptionRTF(trainingSettings.Language.Code),
                    ControlLocation, 0, 3000);
                // Outside SlidesOnly mode the callout stays until the slide ends and loses its
                // exit animation.
                if (shape != null && trainingSettings.RecordingMode != RecordingMode.SlidesOnly)
                {
                    shape.ShowUntilEnd = true;
                    shape.Animations.Exit = null;
                }
                anyShapes = anyShapes || shape != null;
            }

            // The cursor shape is timed by the named constants TwoHalfSeconds and
            // OneAndHalfSeconds.
            shape = ActionShapeHelper.CreateCursor(trainingSettings, slide, true, Constants.TimeSpanMilliSeconds.TwoHalfSeconds,
                Constants.TimeSpanMilliSeconds.OneAndHalfSeconds, cursorInfo, false);

            anyShapes = anyShapes || shape != null;

            return anyShapes;
        }

        public void SetBackgroundImageFrame(IFlashbackEditor editor, IAction previousAction)
        {
            var frameRate = editor.FramesPerSecond;
            var newStartFrame = StartFrame;

            //before the action is started move the screenshot to right after the previous action
            if (previousAction == null)
            {
                // Without a previous action the candidate is 0.4 s into the movie; e.g. 20 fps
                // gives frame 8.
                newStartFrame = (int)Math.Round(editor.FramesPerSecond * .4f);
            }
            else
            {
                // Otherwise the candidate is the frame right after the previous action ends.
                newStartFrame = previousAction.EndFrame + 1;
            }

            // screenshot should be as far away from action as possible
            var furthestPoss = StartFrame - (int)Math.Round(frameRate * .25f);
            furthestPoss = Math.Max(0, furthestPoss);

            // The candidate is passed to MathEx.Constrain with the bounds 0 and furthestPoss.
            newStartFrame = MathEx.Constrain(newStartFrame, 0, furthestPoss);

            BackgroundImageFrame = newStartFrame;
        }

        /// <summary>
        /// Keys read by LegacySetObjectData; renaming them stops data stored under these keys from
        /// loading.
        /// </summary>
        private static class SerializationConstants
        {
            public const string ControlText = "controlText";
            public const string BackgroundImageFrame = "backgroundImageFrame";
        }
    }
}
