/*
 * Models a recorded click and turns it into training slides. It keeps the clicked control's text
 * and a chosen background frame, and saves both to XML (CreateXElement and the XElement
 * constructor) and through ISerializable (GetObjectData and the SerializationInfo constructor).
 * CreateSlide reads the cursor at StartFrame and sets ControlLocation. It then builds an
 * ActionSlide when click boxes are requested, or a VideoSlide otherwise, with the screenshot at
 * BackgroundImageFrame as its background. CreateClickShapes fills that slide, and the slide is
 * kept only if it gets at least one shape. Until SetBackgroundImageFrame or a loaded value sets
 * the frame, the -1 sentinel makes BackgroundImageFrame fall back to StartFrame.
 */
using Zaldaren;
using Zaldaren.Design;
using ElbeLia.Capture.Actions.Helper;
using ElbeLia.Capture.Actions.Interfaces;
using ElbeLia.Capture.Interfaces;
using ElbeLia.Capture.Recording;
using ElbeLia.Shapes;
using ElbeLia.Slides;
using Zaldaren.Timeline.Model;
using Serilog;
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Zaldaren.Collections.Generic;
using Zaldaren.Drawing.Imaging;
using System.Linq;
using Zaldaren.Capture.Recording;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Design.Animations;
using Zaldaren.Drawing;
using Zaldaren.Capture.InputEvents.Helper;
using Zaldaren.Enums;
using System.Xml;
using System.Runtime.Serialization;
using System.Web;
using System.Runtime.InteropServices;

// ReSharper disable once CheckNamespace
namespace ElbeLia.Capture.Actions.Model.ActionTypes
{
    [Serializable]
    public abstract class ClickActionBase : ActionBase, IClickAction
    {
        private readonly string controlText;

        protected ClickActionBase(IRecording recording, string controlText, IActionCreateInfo info) : base(recording, info)
        {
            this.controlText = controlText;
        }

        protected ClickActionBase(ClickActionBase other, CopyOptions copyOptions) : base(other, copyOptions)
        {
            this.controlText = other.controlText;
            // The raw field is copied, -1 sentinel included, so the copy falls back to its own
            // StartFrame in the same way.
            this.backgroundImageFrame = other.backgroundImageFrame;
        }

        protected ClickActionBase(XElement xelement, IXContext context) : base(xelement, context)
        {
            // The explicit int conversion of XAttribute throws when "bgFrame" is missing, so XML
            // without it cannot be loaded, while a missing "ctrlText" element casts to a null
            // string.
            backgroundImageFrame = (int)xelement.Attribute("bgFrame");
            this.controlText = (string)xelement.Element("ctrlText");
        }

        public override XElement CreateXElement(IXWriter writer)
        {
            var element = base.CreateXElement(writer);
            // This writes the field rather than the property, so an unset -1 round-trips and the
            // reloaded action still falls back to StartFrame.
            element.Add(new XAttribute("bgFrame", backgroundImageFrame),
                new XElement("ctrlText", this.controlText));
            return element;
        }

        protected ClickActionBase(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // Field initializers run before this body, so backgroundImageFrame already holds -1
            // here and that value is what gets passed as the second argument.
            controlText = info.GetString("controlText", controlText);
            backgroundImageFrame = info.TryGetInt32("backgroundImageFrame", backgroundImageFrame);
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("controlText", controlText);
            info.AddValue("backgroundImageFrame", backgroundImageFrame);
        }

        /// <summary>
        /// -1 means no background frame has been chosen; BackgroundImageFrame then reports
        /// StartFrame instead.
        /// </summary>
        private int backgroundImageFrame = -1;

        public int BackgroundImageFrame
        {
            get
            {
                // Example: with the field at -1 and StartFrame 120, the getter returns 120; after
                // SetBackgroundImageFrame stores 61, it returns 61.
                if (backgroundImageFrame == -1)
                {
                    return StartFrame;
                }

                return backgroundImageFrame;
            }
            set
            {
                backgroundImageFrame = value;
            }
        }

        public string ControlText => controlText;

        public override string ActionDescriptionControlName
        {
            get
            {
                // Name is the default; list items prefer the control text, and an empty Name falls
                // back to control text only if it is under 32 characters. Example: an empty Name
                // with text "Save" gives "Save", but a 40-character text leaves the result empty.
                var name = Name;

                if (Role == AccessibilityHelper.Role.ROLE_SYSTEM_LISTITEM && !string.IsNullOrEmpty(ControlText))
                {
                    name = ControlText;
                }

                if (string.IsNullOrEmpty(name) && this.controlText != null && this.controlText.Length < 32)
                {
                    name = this.controlText;
                }

                return name;
            }
        }

        public override string ActionDescriptionControlValue => "";

        protected override void WriteAdditionalXmlProperties(XmlWriter w)
        {
            // The text is URL-encoded before it is written, so characters such as spaces or quotes
            // in captured control text go into the attribute in encoded form.
            var controlText = HttpUtility.UrlEncode(ControlText);
            w.WriteAttributeString("ControlText", controlText);
        }

        private string TriggerEvent
        {
            get
            {
                // Both right-click types map to "OnRightClick", so a right double click is handled
                // as a single right click; any other ActionType yields an empty string, which is
                // still passed to CreateClickAction.
                switch (ActionType)
                {
                    case ActionType.LeftClick:
                    case ActionType.MiddleClick:
                    case ActionType.OtherClick:
                        return "OnClick";
                    case ActionType.RightClick:
                    case ActionType.RightDoubleClick:
                        return "OnRightClick";
                    case ActionType.LeftDoubleClick:
                    case ActionType.MiddleDoubleClick:
                    case ActionType.OtherDoubleClick:
                        return "OnDoubleClick";
                    default:
                        return String.Empty;
                }
            }
        }

        #region Create Slide

        protected override bool InRecordingRegion(IFlashbackEditor editor)
        {
            // The cursor position is tested against the recording rectangle this action was
            // recorded in.
            return Recording.GetRecordingRectangle(this).Contains(CursorPosition);
        }

        public override ISlide[] CreateSlide(IRecording recording, IFlashbackEditor editor, IScene scene, Guid associationGuid,
            ITrainingSettings trainingSettings, ISlide previousSlide)
        {
            var list = new List<ISlide>();

            var cursorInfo = recording.ExtractCursorFromMovie(editor, this.StartFrame, this);

            // The cursor location is converted from recording-region to screen coordinates first,
            // and ControlLocation must be set here because CreateClickShapes places its highlight
            // and callouts from it.
            ControlLocation = CalculateClickControlLocation(recording.RecordingRegionToScreen(cursorInfo.Location, this.Recording.GetRecordingRectangle(this)));

            if (trainingSettings.AddClickBoxesAndKeyboardInputs)
            {
                // ReSharper disable once UseObjectOrCollectionInitializer
                ActionSlide slide;
                // The screenshot is disposed once the slide has been constructed; the slide gets
                // its bitmap and the frame it actually resolved.
                using (var screenBitmap = new ScreenshotInfo(editor, trainingSettings, BackgroundImageFrame, StartFrame))
                {
                    slide = new ActionSlide(recording, this, scene.Slides,
                        (System.Drawing.Bitmap)screenBitmap.BackgroundImage,
                        screenBitmap.BackgroundImageFrame);
                }

                SetSlideName(slide, ActionDescription(trainingSettings.Language.Code), trainingSettings.RecordingMode);

                slide.StateAssociationGuid = associationGuid;

                // A slide with no shapes is left out of both the returned array and scene.Slides,
                // so the result can be empty.
                if (CreateClickShapes(recording, cursorInfo, slide, trainingSettings))
                {
                    list.Add(slide);
                    scene.Slides.Add(slide);
                }
            }
            else
            {
                int startFrame = this.StartFrame;
                int endFrame = this.EndFrame;

                VideoSlide slide;
                using (var screenBitmap = new ScreenshotInfo(editor, trainingSettings, BackgroundImageFrame, StartFrame))
                {
                    slide = new VideoSlide(Recording,
                       scene.Slides,
                        (System.Drawing.Bitmap)screenBitmap.BackgroundImage,
                        screenBitmap.BackgroundImageFrame,
                        startFrame,
                        endFrame,
                        false,
                        this.RecordingRectangle);
                }

                SetSlideName(slide, ActionDescription(trainingSettings.Language.Code), trainingSettings.RecordingMode);

                slide.StateAssociationGuid = associationGuid;

                slide.AdvanceMode = AdvanceMode.ByUser;

                slide.StateAssociationGuid = associationGuid;

                slide.EndPosition = cursorInfo.Location;

                // The movie starts at 4000, the same value CreateClickShapes gives slide.Duration.
                slide.ActionMovie.StartTime = 4000;

                if (CreateClickShapes(recording, cursorInfo, slide, trainingSettings))
                {
                    list.Add(slide);
                    scene.Slides.Add(slide);
                }

                // This replaces the 4000 set in CreateClickShapes so the video slide runs until
                // its movie ends, and it runs even when the slide was not kept.
                slide.Duration = slide.ActionMovie.EndTime;
            }

            return list.ToArray();
        }

        private bool CreateClickShapes(IRecording recording, RecordingCursorInfo cursorInfo,  IStorylineRecordingSlide slide, ITrainingSettings trainingSettings)
        {
            IShape shape = null;

            bool addedOurHoTGuessShape = false;

            // The clickable area is built first, with TriggerEvent choosing the event it responds
            // to; the callout path below depends on whether it exists.
            var clickableareaShape = ActionShapeHelper.CreateClickAction(trainingSettings, slide, this, recording, TriggerEvent);

            addedOurHoTGuessShape = clickableareaShape != null;

            // The duration is fixed before the shapes are created, and the shapes below are timed
            // from 0 to 3000 inside it.
            slide.Duration = 4000;

            shape = ActionShapeHelper.CreateHighlightBox(trainingSettings, this, slide, recording, ControlLocation, 0, 3000);
            if (shape != null)
            {
                addedOurHoTGuessShape = true;
            }

            IShape callout = null;
            if (clickableareaShape != null)
            {
                // Bring this to the front so that it receives priority on the scubber
                clickableareaShape.BringToFront();

                // The hover callout is tied to the clickable area, so it is only tried when that
                // area exists.
                callout = ActionShapeHelper.CreateHoverCalloutFromControlLocation(trainingSettings, this, ControlLocation, slide, recording, clickableareaShape, 0, 3000);

                if (callout != null)
                {
                    addedOurHoTGuessShape = true;
                }
            }

            // If there is no hover callout, a text callout with the localized RTF description is
            // placed at the control instead.
            if (callout == null)
            {
                shape = ActionShapeHelper.CreateCalloutFromControlLocation(trainingSettings, this, slide, recording, ActionDescriptionRTF(trainingSettings.Language.Code), ControlLocation, 0, 3000);

                // For click only make this a persistent call out in video training 
                if (shape != null && trainingSettings.RecordingMode != RecordingMode.View)
                {
                    // Outside View mode the callout stays until the slide ends and has no exit
                    // animation.
                    shape.ShowUntilEnd = true;
                    shape.Animations.Exit = null;
                }

                if (shape != null)
                {
                    addedOurHoTGuessShape = true;
                }
            }

            // The cursor shape is tried last whether or not the earlier shapes were created.
            shape = ActionShapeHelper.CreateCursor(trainingSettings, slide, true, 1000 + 1500, 1500, cursorInfo, false);

            if (shape != null)
            {
                addedOurHoTGuessShape = true;
            }

            // The result is true if any single shape was created: clickable area, highlight,
            // either callout, or cursor.
            return addedOurHoTGuessShape;
        }
        #endregion

        /// <summary>
        /// Picks the background frame between the previous action and this one. With 20 fps and
        /// StartFrame 100, a previous EndFrame of 60 gives 61. A previous EndFrame of 99 gives 100,
        /// which is over the limit of 95 (100 minus 5). With no previous action the frame is 8,
        /// which is 0.4 seconds.
        /// </summary>
        public void SetBackgroundImageFrame(IFlashbackEditor editor, IAction previousAction)
        {
            var framerate = editor.FramesPerSecond;

            // The StartFrame value set here is always replaced by one of the branches below.
            var actionFrame = StartFrame; 

            if (previousAction == null)
            {
                actionFrame = (int)Math.Round(editor.FramesPerSecond * 0.4f);
            }
            else
            {
                actionFrame = previousAction.EndFrame + 1;
            }

            // Keep the background at least a quarter second before the action starts
            int maxFrame = StartFrame - (int)Math.Round(framerate * 0.25f);
            // For a StartFrame under a quarter second, maxFrame is negative and is raised to 0, so
            // the background becomes frame 0.
            maxFrame = Math.Max(0, maxFrame);

            // MathEx.Constrain is given the range 0 to maxFrame; in the examples above, 100
            // becomes 95.
            actionFrame = MathEx.Constrain(actionFrame, 0, maxFrame);

            BackgroundImageFrame = actionFrame;
        }       
    }
}
