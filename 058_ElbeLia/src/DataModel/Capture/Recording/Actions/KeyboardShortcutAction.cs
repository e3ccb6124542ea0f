/*
 * Turns a recorded keyboard shortcut into training slides. The shortcut is kept in the model as an
 * XML element and read back through a Shortcut wrapper that is built on first use and cached in a
 * field. Setting it rewrites the model and clears the cache. CreateSlide builds either an
 * interactive action slide or a video slide from the screenshot at StartFrame, and
 * CreateShortcutShapes adds the alert callout, cursor and shortcut trigger to it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml;
using Zaldaren.Capture.DataModel.InputEvents;
using Zaldaren.Capture.Recording;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.Storyline.Recording.Actions;
using Zaldaren.Design;
using Zaldaren.Design.RuntimeAssets;
using Zaldaren.Drawing;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Capture.Actions.Helper;
using ElbeLia.Capture.Actions.Interfaces;
using ElbeLia.Capture.Interfaces;
using ElbeLia.Slides;
using Zaldaren.Timeline.Model;
using Zaldaren.Configuration;

namespace ElbeLia.DataModel.Capture.Recording.Actions
{
    [Serializable]
    public sealed class KeyboardShortcutAction : ActionBase<KeyboardShortcutActionModel>, IKeyboardShortcutAction
    {
        /// <summary>
        /// Cache of the wrapper built from Model.ShortCut; null means the next read of Shortcut
        /// rebuilds it from the model.
        /// </summary>
        private Zaldaren.Capture.InputEvents.Interfaces.IShortcut shortcut;

        /// <summary>
        /// Goes through the property setter so the shortcut lands in the model and not only in the
        /// field.
        /// </summary>
        public KeyboardShortcutAction(IRecording recording, Zaldaren.Capture.InputEvents.Interfaces.IShortcut shortcut, IActionCreateInfo info) : base(recording, info)
        {
            Shortcut = shortcut;
        }

        public KeyboardShortcutAction(KeyboardShortcutActionModel model) : base(model)
        {
        }

        /// <summary>
        ///     Deserialization constructor.
        /// </summary>
        private KeyboardShortcutAction(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        protected override void LegacySetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.LegacySetObjectData(info, context);

            // Legacy data holds the shortcut as a plain object; the cast throws
            // InvalidCastException if it is not an IShortcut, and the setter also needs it to be
            // an IXElementCreator.
            Shortcut = (Zaldaren.Capture.InputEvents.Interfaces.IShortcut)Serialization.GetValue(info, SerializationConstants.Shortcut, typeof(object));
        }

        /// <summary>
        /// Uses the shortcut's ToString, the same text the XML export writes.
        /// </summary>
        public override string ActionDescriptionControlValue => $"{Shortcut}";

        public override bool Interactive => true;

        protected override void WriteAdditionalXmlProperties(XmlWriter w)
        {
            // Base attributes are written first, so Shortcut follows them.
            base.WriteAdditionalXmlProperties(w);

            w.WriteAttributeString("Shortcut", Shortcut.ToString());
        }

        public Zaldaren.Capture.InputEvents.Interfaces.IShortcut Shortcut
        {
            get { return shortcut ?? (shortcut = new Shortcut(Model.ShortCut)); }
            // Serializes the value into a new ShortcutModel element named "Shortcut"; the value
            // must implement IXElementCreator or the cast throws. Clearing the cache makes the
            // getter wrap the new model data.
            private set
            {
                Model.ShortCut = new Zaldaren.DataModel.Storyline.Recording.ShortcutModel()
                {
                    InnerElement = ((IXElementCreator)value).CreateXElement(Document.EmptyWriter.Empty, "Shortcut")
                };
                shortcut = null;
            }
        }

        /// <summary>
        /// With no known control location the action counts as inside the recording; otherwise the
        /// location must overlap the recording rectangle.
        /// </summary>
        protected override bool InRecordingRegion(IFlashbackEditor editor)
        {
            if (ControlLocation != Rectangle.Empty)
            {
                return Recording.GetRecordingRectangle(this).IntersectsWith(ControlLocation);

            }
            return true;
        }

        public override StockImages EventIcon => StockImages._16x16ActionShortcutKeybord;

        public override ISlide[] CreateSlide(ElbeLia.Capture.Interfaces.IRecording recording, IFlashbackEditor editor, IScene scene, Guid associationGuid, ITrainingSettings trainingSettings, ISlide previousSlide)
        {
            var createdSlides = new List<ISlide>();

            if (trainingSettings.AddClickBoxesAndKeyboardInputs)
            {
                // The screenshot at StartFrame is disposed once the slide has been constructed
                // from it.
                var image = editor.GetScreenshotFromFrame(StartFrame, false);

                IActionSlide slide;

                if (Features.ModelChangeSlides.IsAvailable())
                {
                    slide = new DataModel.Slides.ActionSlide(Recording, this, scene.Slides, image, StartFrame);
                }
                else
                {
                    slide = new ActionSlide(Recording, this, scene.Slides, image, StartFrame);
                }

                image.Dispose();
                image = null;
                SetSlideName(slide, ActionDescription(trainingSettings.Language.Code), trainingSettings.RecordingMode);
                slide.StateAssociationGuid = associationGuid;
                // Two seconds; CreateShortcutShapes times the cursor from this duration, so it has
                // to be set before that call.
                slide.Duration = 2 * Zaldaren.DataModel.Constants.TimeSpanMilliSeconds.OneSecond;

                // The action slide is added only if the alert, cursor or trigger was created.
                if (CreateShortcutShapes(editor, slide, trainingSettings, recording))
                {
                    createdSlides.Add(slide);
                    scene.Slides.Add(slide);
                }

            }
            else
            {
                var startFrame = StartFrame;
                var endFrame = EndFrame;

                var screenshot = editor.GetScreenshotFromFrame(startFrame, false);
                var slide = new VideoSlide(Recording, scene.Slides, screenshot, startFrame, startFrame, endFrame, false, RecordingRectangle);
                screenshot.Dispose();
                screenshot = null;

                SetSlideName(slide, ActionDescription(trainingSettings.Language.Code), trainingSettings.RecordingMode);
                slide.StateAssociationGuid = associationGuid;
                slide.AdvanceMode = AdvanceMode.NoAdvance;
                slide.StateAssociationGuid = associationGuid;

                // The video ends with the cursor at the I-beam position derived from
                // ControlLocation.
                slide.EndPosition = ActionShapeHelper.GetIBeamPosition(this, slide, recording, ControlLocation);

                // When shapes were made, the movie starts at the slide's current duration, after
                // the shape portion, and the duration then extends to the movie's end. Unlike the
                // action branch, the video slide is added whether or not shapes exist.
                if (CreateShortcutShapes(editor, slide, trainingSettings, recording))
                {
                    slide.ActionMovie.StartTime = slide.Duration;
                }

                slide.Duration = slide.ActionMovie.EndTime;

                createdSlides.Add(slide);

                scene.Slides.Add(slide);
            }

            return createdSlides.ToArray();
        }

        /// <summary>
        /// Returns true if the alert, the cursor or the trigger was created; each helper may
        /// decline and return null or false.
        /// </summary>
        private bool CreateShortcutShapes(IFlashbackEditor editor, IStorylineRecordingSlide slide, ITrainingSettings trainingSettings, IRecording recording)
        {
            var anyShapes = 0;

            IShape shape;

            // shortcut alert callout
            shape = ActionShapeHelper.CreateAlert(trainingSettings, slide, ActionDescriptionRTF(trainingSettings.Language.Code), Zaldaren.DataModel.Constants.TimeSpanMilliSeconds.NoTime, 3000, trainingSettings.ShowHintCaptions == HintCaptionSetting.Hints);


            // The alert runs from NoTime to 3000 ms and is flagged as a hint when ShowHintCaptions
            // is Hints; it stays to the slide's end except in SlidesOnly mode.
            if (shape != null)
            {
                shape.ShowUntilEnd = trainingSettings.RecordingMode != RecordingMode.SlidesOnly;
            }

            bool anyShortcutStyleShapes = anyShapes != 0 || shape != null;

            // cursor
            var mouseInfo = recording.ExtractCursorFromMovie(editor, StartFrame, this);

            // The cursor starts OneAndHalfSeconds before the slide's current end and lasts that
            // long, so it fills the final stretch; on the two-second action slide it begins after
            // half a second.
            var cursor = ActionShapeHelper.CreateCursor(trainingSettings, slide, false, slide.Duration - (Zaldaren.DataModel.Constants.TimeSpanMilliSeconds.OneAndHalfSeconds), Zaldaren.DataModel.Constants.TimeSpanMilliSeconds.OneAndHalfSeconds,
                mouseInfo, false);

            anyShortcutStyleShapes = anyShortcutStyleShapes || cursor != null;

            // shortcut trigger
            var triggerShortcut = ActionShapeHelper.CreateShortcutTrigger(trainingSettings, slide, shape, this);

            // The trigger helper receives the alert shape, which may be null, and reports through
            // a bool whether a trigger was made.
            return anyShortcutStyleShapes || triggerShortcut;
        }

        /// <summary>
        /// Key read by LegacySetObjectData; renaming it stops shortcuts stored under it from
        /// loading.
        /// </summary>
        private static class SerializationConstants
        {
            public const string Shortcut = "shortcut";
        }
    }
}
