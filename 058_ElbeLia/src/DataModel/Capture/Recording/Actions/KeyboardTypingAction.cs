/*
 * Models one recorded typing event: the field's text before and after typing, the rectangle the
 * typing covered, a multiline flag and any keyboard shortcuts, all kept on a
 * KeyboardTypingActionModel. The action can be built from capture data, from an existing model, or
 * from a legacy serialized stream whose entries are copied into the model. CreateSlide makes an
 * action slide or a video slide, depending on whether the training settings ask for click boxes
 * and keyboard inputs. Both slide paths call CreateKeyboardShapes to add an input box, a callout
 * and a typing cursor. A slide is added to the scene and returned only when at least one shape was
 * created.
 */
using System;
using Zaldaren.Capture.DataModel.InputEvents;
using Zaldaren.Capture.InputEvents.Interfaces;
using Zaldaren.Capture.InputEvents.Model;
using Zaldaren.Capture.Recording;
using Zaldaren.Configuration;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleModels;
using Zaldaren.DataModel.Storyline.Recording.Actions;
using Zaldaren.Design;
using Zaldaren.Design.Animations;
using Zaldaren.Design.Shapes;
using Zaldaren.Drawing;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Runtime;
using ElbeLia.Capture.Actions.Helper;
using ElbeLia.Capture.Actions.Interfaces;
using ElbeLia.Capture.Interfaces;
using ElbeLia.DataModel.Slides;
using ElbeLia.Shapes;
using ElbeLia.Slides;
using Zaldaren.Timeline.Model;
using System.Collections.Generic;

namespace ElbeLia.DataModel.Capture.Recording.Actions
{
    [Serializable]
    public sealed class KeyboardTypingAction : ActionBase<KeyboardTypingActionModel>, IKeyboardTypingAction
    {
        /// <summary>
        /// Holds the wrapper that the Shortcuts property builds lazily from Model.Shortcuts.
        /// LegacySetObjectData clears it so the next read is rebuilt from the model value it has
        /// just assigned.
        /// </summary>
        private Zaldaren.Capture.DataModel.InputEvents.Shortcuts shortcuts;

        /// <summary>
        /// The text and rectangle wrappers on the model are dereferenced here, so the base
        /// constructor must leave them non-null.
        /// </summary>
        public KeyboardTypingAction(IRecording recording, string startString, string endString, System.Drawing.Rectangle typingRect, bool multiline, IActionCreateInfo info)
            : base(recording, info)
        {
            Model.StartText.Text = startString;
            Model.EndText.Text = endString;
            Model.Multiline = multiline;
            Model.TypingRectangle.Value = typingRect;
        }

        public KeyboardTypingAction(KeyboardTypingActionModel model)
            : base(model) { }

        private KeyboardTypingAction(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context) { }

        /// <summary>
        /// These are the entry names read from legacy serialized streams. Renaming any of them
        /// would stop older data from loading.
        /// </summary>
        private static class SerializationConstants
        {
            public const string Multiline = "multiline";
            public const string StartText = "startText";
            public const string EndText = "endText";
            public const string TypingRect = "typingRect";
            public const string Shortcut = "shortcut";
        }

        protected override void LegacySetObjectData(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
        {
            // Base fields are read first; the typing-specific entries below are then looked up by
            // the keys in SerializationConstants.
            base.LegacySetObjectData(info, context);

            info.GetSimpleValue<bool>(SerializationConstants.Multiline, Model.Multiline);
            info.GetSimpleValue(SerializationConstants.StartText, Model.StartText);
            info.GetSimpleValue(SerializationConstants.EndText, Model.EndText);
            info.GetSimpleValue(SerializationConstants.TypingRect, Model.TypingRectangle);

            // A shortcut stored in the older Shortcuts type is converted to an XML element and
            // wrapped in the list model. If the entry is missing or has another type, the pattern
            // test fails and Model.Shortcuts is left unchanged.
            if (Zaldaren.Runtime.Serialization.Serialization.GetValue(info, SerializationConstants.Shortcut, typeof(Zaldaren.Capture.InputEvents.Model.Shortcuts)) is Zaldaren.Capture.InputEvents.Model.Shortcuts legacyShortcut)
            {
                Model.Shortcuts = new KeyboardTypingActionShortCutListModel()
                {
                    InnerElement = legacyShortcut.CreateXElement(Design.Document.EmptyWriter.Empty, "Shortcuts")
                };
            }

            // Drops any cached wrapper so that the next read of Shortcuts wraps the model value
            // set above, not stale data.
            shortcuts = null;
        }

        /// <summary>
        /// Unlike the drag, wheel and screenshot actions in this document, which all return false,
        /// a typing action reports itself as interactive.
        /// </summary>
        public override bool Interactive => true;

        /// <summary>
        /// The end text stands in as the control name. This drives the newline test in
        /// ActionDescriptionRTF and the per-line cursor height in CreateKeyboardShapes.
        /// </summary>
        public override string ActionDescriptionControlName => EndText;

        protected override void WriteAdditionalXmlProperties(
            System.Xml.XmlWriter w)
        {
            base.WriteAdditionalXmlProperties(w);

            // Typing attributes are appended after the base attributes. The rectangle is written
            // in Rectangle.ToString form and the shortcuts in their ToString form.
            w.WriteAttributeString("StartText", StartText);
            w.WriteAttributeString("EndText", EndText);
            w.WriteAttributeString("TypingRect", TypingRect.ToString());

            if (Shortcuts != null)
            {
                w.WriteAttributeString("Shortcut", Shortcuts.ToString());
            }
        }

        /// <summary>
        /// An empty control location counts as inside the region. Otherwise the action is inside
        /// when the control overlaps the recording rectangle at all. For example, a recording at
        /// (0,0,800,600) and a control at (790,10,40,20) intersect, so the result is true.
        /// </summary>
        protected override bool InRecordingRegion(IFlashbackEditor editor)
        {
            if (this.ControlLocation != System.Drawing.Rectangle.Empty)
            {
                System.Drawing.Rectangle recordingRectangle = Recording.GetRecordingRectangle(this);

                return recordingRectangle.IntersectsWith(this.ControlLocation);
            }
            else
            {
                return true;
            }
        }

        public override StockImages EventIcon => StockImages.EventIconUserTyping;

        public override string ActionDescriptionRTF(string languageCode)
        {
            // Multiline is detected from a newline in the end text, not from the Multiline flag,
            // which only guarantees single-line content when it is true.
            bool isMultiline = ActionDescriptionControlName.Contains("\n");

            // The template index is 3 for multiline text, 0 when the field was empty before
            // typing, and 1 when it already held text. For example, start "ab" and end "abc" give
            // 1.
            int bodyIndex = isMultiline
                                ? 3
                                : (String.IsNullOrEmpty(StartText)
                                       ? 0
                                       : 1);

            // The shortcut sentence uses template 4 after a multiline body and template 2
            // otherwise.
            int shortCutIndex = isMultiline ? 4 : 2;

            string ret = GetActionDescription(
                languageCode, true, true, bodyIndex, ActionDescriptionControlName, ActionDescriptionControlValue);

            // The shortcut sentence is appended only when at least one shortcut exists, so the
            // body text is always returned on its own first.
            if (Shortcuts != null && Shortcuts.Count > 0)
            {
                ret += GetActionDescription(
                    languageCode, true, true, shortCutIndex, Shortcuts.ToString(), null);
            }

            // we have to replace the \\n\\r in code otherwise we lose the line breaks that are put in due to the \\.
            if (isMultiline)
            {
                ret = ret.Replace("\\r", "\r");
                ret = ret.Replace("\\n", "\n");
            }

            return ret;
        }

        public override ISlide[] CreateSlide(
            IRecording recording, IFlashbackEditor editor, IScene scene, Guid associationGuid, ITrainingSettings trainingSettings, ISlide previousSlide)
        {
            List<ISlide> ret = new List<ISlide>();

            // When keyboard inputs are requested, an action slide is built from the start frame.
            // The ModelChangeSlides feature decides which of the two ActionSlide implementations
            // is used.
            if (trainingSettings.AddClickBoxesAndKeyboardInputs)
            {
                BitmapWrapper startScreenshot = editor.GetScreenshotFromFrame(StartFrame);

                IActionSlide actionSlide;
                if (FeatureExtensions.IsAvailable(Features.ModelChangeSlides))
                {
                    actionSlide = new global::ElbeLia.DataModel.Slides.ActionSlide(Recording, this, scene.Slides, startScreenshot, StartFrame);
                }
                else
                {
                    actionSlide = new global::ElbeLia.Slides.ActionSlide(Recording, this, scene.Slides, startScreenshot, StartFrame);
                }

                // The screenshot is disposed as soon as the slide constructor returns, so a slide
                // must not rely on that bitmap afterwards.
                startScreenshot.Dispose();
                startScreenshot = null;

                SetSlideName(actionSlide, ActionDescription(trainingSettings.Language.Code), trainingSettings.RecordingMode);

                actionSlide.StateAssociationGuid = associationGuid;

                // The slide is added to the scene and returned here only when some keyboard shape
                // exists. Otherwise an empty array is returned.
                if (CreateKeyboardShapes(actionSlide, trainingSettings, associationGuid, recording))
                {
                    ret.Add(actionSlide);
                    scene.Slides.Add(actionSlide);
                }
            }
            else
            {
                int startFrame = StartFrame;
                int endFrame = EndFrame;

                BitmapWrapper startScreenshot = editor.GetScreenshotFromFrame(startFrame);

                // The video path plays frames StartFrame to EndFrame with the mouse hidden (false)
                // and clipped to the action's recording rectangle.
                VideoSlide videoSlide = new VideoSlide(
                    Recording, scene.Slides, startScreenshot, startFrame, startFrame, endFrame, false, this.RecordingRectangle);

                startScreenshot.Dispose();
                startScreenshot = null;
                SetSlideName(videoSlide, ActionDescription(trainingSettings.Language.Code), trainingSettings.RecordingMode);

                videoSlide.StateAssociationGuid = associationGuid;
                videoSlide.AdvanceMode = AdvanceMode.WhenMovieFinished;
                videoSlide.StateAssociationGuid = associationGuid;

                // The movie's end position is taken from the I-beam position inside the control
                // location.
                videoSlide.EndPosition = ActionShapeHelper.GetIBeamPosition(
                    this, videoSlide, recording, ControlLocation);

                // The movie starts at 4000, the same value CreateKeyboardShapes gives
                // slide.Duration. The shapes therefore play before the video.
                videoSlide.ActionMovie.StartTime = 4000;

                if (CreateKeyboardShapes(
                    videoSlide, trainingSettings, associationGuid, recording))
                {
                    ret.Add(videoSlide);
                    scene.Slides.Add(videoSlide);
                }

                // This replaces the 4000 duration with the movie's end time. It runs even when the
                // slide was not added to the scene.
                videoSlide.Duration = videoSlide.ActionMovie.EndTime;
            }

            return ret.ToArray();
        }

        /// <summary>
        /// Returns true when any of the input box, the callout or the typing cursor was created.
        /// </summary>
        private bool CreateKeyboardShapes(IStorylineRecordingSlide slide, ITrainingSettings trainingSettings, Guid associationGuid, IRecording recording)
        {
            bool ret = false;

            ITextEntryBase inputBox = ActionShapeHelper.CreateKeyboardTypingInput(trainingSettings, slide, Recording, this);

            ret = ret || inputBox != null;

            // Takes the horizontal extent from the control and the vertical extent from the typing
            // rectangle. For example, control (100,50,200,30) and typing rect (110,60,180,40) give
            // (100,60,200,40).
            var controlLocation = new System.Drawing.Rectangle(ControlLocation.Left, TypingRect.Top, ControlLocation.Width, TypingRect.Height);

            IShape callout = null;

            if (inputBox != null)
            {
                // The hover callout is tied to the input box and spans 0 to 3000.
                callout = ActionShapeHelper.CreateHoverCalloutFromControlLocation(trainingSettings, this, controlLocation, slide, recording, inputBox, 0, 3000);

                ret = ret || callout != null;
            }

            // If there is no input box, or no hover callout could be made, a plain callout
            // carrying the RTF description is tried instead.
            if (callout == null)
            {
                IShape otherCallout = ActionShapeHelper.CreateCalloutFromControlLocation(
                    trainingSettings,
                    this,
                    slide,
                    recording,
                    ActionDescriptionRTF(trainingSettings.Language.Code),
                    controlLocation,
                    0,
                    3000);

                // Outside FreeForm mode, the fallback callout stays until the slide ends and has
                // no exit animation.
                if (otherCallout != null
                    && trainingSettings.RecordingMode != RecordingMode.FreeForm)
                {
                    otherCallout.ShowUntilEnd = true;
                    otherCallout.Animations.Exit = null;
                }

                ret = ret || otherCallout != null;
            }

            // This fixed length sets the cursor timing below and is later overridden on video
            // slides.
            slide.Duration = 4000;

            // The cursor targets one line of the typing rectangle. For a height of 60 and end text
            // "a\nb\nc", the three lines give a height of 20. An empty or zero-height typing
            // rectangle falls back to the control location.
            System.Drawing.Rectangle controlRect = ControlLocation;
            if (TypingRect != System.Drawing.Rectangle.Empty)
            {
                if (TypingRect.Height > 0)
                {
                    controlRect = TypingRect;
                    var ctrlName = this.ActionDescriptionControlName;
                    if (!string.IsNullOrEmpty(ctrlName))
                    {
                        var numLines = ctrlName.Split('\n').Length;
                        if (numLines > 0)
                            controlRect.Height = TypingRect.Height / numLines;
                    }
                }
            }
            controlRect.X -= 12; // mouse cursor is about 12 pixels to the right of the insertion point in Windows

            // The cursor starts at Duration minus 1500, which is 2500, and runs for 1500, so it
            // ends exactly when the slide does.
            IRecordingMouseCursorShape cursor = ActionShapeHelper.CreateTypingCursor(
                recording,
                trainingSettings,
                this,
                slide,
                false,
                slide.Duration - 1500,
                1500,
                controlRect);

            ret = ret || cursor != null;
            return ret;
        }

        /// <summary>
        /// If true, then this action is known to be a single line action.
        /// If false, then this action <b>might</b> contain one or more new line characters.
        /// </summary>
        public bool MultiLine => Model.Multiline;

        /// <summary>
        /// Returns an empty string rather than null when the model has no text wrapper or text.
        /// </summary>
        public string StartText => Model.StartText?.Text ?? string.Empty;

        public string EndText => Model.EndText?.Text ?? string.Empty;

        public System.Drawing.Rectangle TypingRect => Model.TypingRectangle;

        /// <summary>
        /// Built on first access and cached until legacy deserialization clears it.
        /// </summary>
        public IShortcuts Shortcuts => shortcuts ?? (shortcuts = new Zaldaren.Capture.DataModel.InputEvents.Shortcuts(Model.Shortcuts));

        /// <summary>
        /// Returns the first key of the first shortcut, or Keys.None when there are no shortcuts.
        /// </summary>
        public System.Windows.Forms.Keys FirstShortcut
        {
            get
            {
                if (Shortcuts != null
                    && Shortcuts.Count > 0)
                {
                    return Shortcuts[0].FirstShortcut;
                }

                return System.Windows.Forms.Keys.None;
            }
        }
    }
}
