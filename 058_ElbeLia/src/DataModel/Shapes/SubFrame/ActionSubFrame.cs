/*
 * A screen-recording action shape: a background video that shows a captured region of a recording
 * on a slide. Initialize stores the recording rectangle and sizes the shape from the slide and
 * recording sizes. When published, the player stage object is placed at depth 2 and is shown and
 * paused at time zero. Playback starts at the layer's start time only when Play is Automatically.
 * The media-trigger references are kept as Guid lists in the model. They can be rebuilt from the
 * current Triggers or loaded from legacy serialized data.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Media;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Capture.Recording;
using Zaldaren.DataModel.Design.Shapes.Controls;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.DataModel.Storyline.Shapes;
using Zaldaren.DataModel.Storyline.Shapes.Interactions;
using Zaldaren.DataModel.Storyline.Timeline;
using Zaldaren.DataModel.Timeline;
using Zaldaren.Design;
using Zaldaren.Design.DataModel.Shapes.Controls;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.Video.Publish;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Model;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Properties;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Controls;
using ElbeLia.Shapes.Interactions;
using ElbeLia.SubFrame;
using Zaldaren.Timeline;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.View.Layers;
using IRecording = ElbeLia.Capture.Interfaces.IRecording;
using MouseCursorVisibility = Zaldaren.Capture.Recording.MouseCursorVisibility;

namespace ElbeLia.DataModel.Shapes.SubFrame
{
    [Serializable]
    public sealed class ActionSubFrame : FlashbackVideo<ActionSubFrameShapeModel>, IActionSubFrameShape, ISupportsFineTuning
    {
        /// <summary>
        /// Read once per instance. Name, DisplayName and DefaultTypeName all return this string.
        /// </summary>
        private readonly string shapeName = CaptureResources.Resources.ScreenRecordingAction;

        public ActionSubFrame() : base(new ActionSubFrameShapeModel())
        {
        }

        public ActionSubFrame(ActionSubFrameShapeModel model) : base(model)
        {
        }

        private ActionSubFrame(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public void Initialize(ISlideBase slide, IRecording recording, Rectangle recordingRectangle)
        {
            // Base initialization receives the slide and the recording, and InitializeLocation
            // reads Slide.Size and Recording.RecordingSize. So the location step comes last.
            base.Initialize(slide, recording, false);
            Model.UseHandCursor = false;
            // With SingleClick, AddPlayerEventsCore adds no automatic play action.
            Model.Play = PlayMovie.SingleClick;
            Model.Action.RecordingRectangle.Value = recordingRectangle;
            InitializeLocation();
        }

        public Rectangle RecordingRectangle
        {
            get => Model.Action.RecordingRectangle;
            set => Model.Action.RecordingRectangle.Value = value;
        }

        public void InitializeLocation()
        {
            // Both rectangles are anchored at the origin. The result depends only on the slide
            // size and the recording size.
            Location = DrawingHelper.ShrinkRectangleToFit(new Rectangle(Point.Empty, Slide.Size), new Rectangle(Point.Empty, Recording.RecordingSize));
        }

        protected override int? GetMaxImageSizeOverride(Image image)
        {
            // The limit is the image's own longest side, so a 1280x720 image yields 1280.
            return Math.Max(image.Width, image.Height);
        }

        public override ExportUse ExportUse => ExportUse.ScreenRecordingShape;

        protected override Type LayerType => typeof(ActionSubFrameLayer);

        public override bool CompressOnPublish => false;

        protected override ShapeLayer CreateShapeLayer(Layers layers, IShape shape)
        {
            // The layer gets normal size handles and no border.
            var layer = new ActionSubFrameLayer(layers, shape);
            layer.SizeHandles = Handles.Normal;
            layer.PaintBorder = false;
            return layer;
        }

        public override bool KeepOnBottom => true;

        protected override TimeLayerContextModel CreateTimeLayerContextModel()
        {
            return new ActionSubFrameTimeLayerContextModel();
        }

        /// <summary>
        /// Through ITime, visibility follows Interactive, while the public CanShow below is always
        /// false. AddPlayerEventsCore casts to ITime to reach this version.
        /// </summary>
        bool ITime.CanShow => Interactive;

        public override string PluralTriggerDescription => CaptureResources.Resources.TheScreenRecordingActions;

        protected override string DefaultTypeName => shapeName;

        /// <summary>
        /// Setting Name passes the value to the base, but reading it always returns the resource
        /// string.
        /// </summary>
        public override string Name
        {
            get => shapeName;
            set => base.Name = value;
        }

        public override string DisplayName => shapeName;

        public override MouseCursorVisibility MouseCursorVisibility
        {
            // Hidden only when ShowMouse equals false. Any other value gives Visible.
            get { return ShowMouse == false ? MouseCursorVisibility.Hidden : MouseCursorVisibility.Visible; }
        }

        public override bool CanPublish
        {
            // On a slide that is an IActionContainer, publishing also requires the container's
            // ShowAnimation. On other slides, the base result stands alone.
            get
            {
                var container = Slide as IActionContainer;
                var canPublish = base.CanPublish;
                if (container != null)
                {
                    canPublish = canPublish && container.ShowAnimation;
                }
                return canPublish;
            }
        }

        /// <summary>
        /// Legacy fields are matched in order, and the first helper that handles the entry ends the
        /// call. Returning false means no key matched.
        /// </summary>
        protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            if (base.LegacySetObjectData(entry, c, context))
            {
                return true;
            }

            if (Serialization.GetBoolean(entry, c, "usesPauseFrame", Model.Action.UsesPauseFrame))
            {
                return true;
            }

            if (Serialization.GetInt32(entry, c, "pauseFrame", Model.Action.PauseFrame))
            {
                return true;
            }

            // The mediaTriggers entry holds a list of Guids. It replaces every existing
            // media-trigger child with one model per Guid, keeping the list's order.
            var value = Serialization.GetValue(entry, "mediaTriggers");
            if (value != null)
            {
                var itemList = (List<Guid>)value;
                Model.Action.MediaTriggers.RemoveAllChildren();

                var children = itemList.Select(triggerGuid =>
                {
                    var model = new ActionSubFrameActionMediaTriggerModel();
                    model.Value = triggerGuid;
                    return model;
                });

                Model.Action.MediaTriggers.Append(children);
                return true;
            }

            if (Serialization.GetRectangle(entry, c, "recordingRectangle", Model.Action.RecordingRectangle))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The recording plays as a background video and its audio is ignored. A key press does not
        /// toggle the published media.
        /// </summary>
        protected override bool IsBackgroundVideo => true;

        protected override bool PublishMediaToggleOnKeyPress => false;

        protected override bool IgnoreAudio => true;

        public bool UsesPauseFrame
        {
            get { return Model.Action.UsesPauseFrame; }
            set { Model.Action.UsesPauseFrame = value; }
        }

        public int PauseFrame
        {
            get { return Model.Action.PauseFrame; }
            set { Model.Action.PauseFrame = value; }
        }

        protected override VideoSaveArgs CreateVideoSaveArgsInstance(IVideoAsset asset)
        {
            // Both the save args and the publish args carry MaskSize, so encoding uses the mask
            // size.
            return new ActionSubFrameVideoSaveArgs(asset, MaskSize);
        }

        protected override Zaldaren.Design.Video.Publish.VideoPublishArgs CreateVideoPublishArgsInstance(ObjectDataEventArgs2 e)
        {
            return new ActionSubFrameVideoPublishArgs(this, e, MaskSize);
        }

        protected override void InitializeStageObject(bwStageObject stageobj, RectangleF bounds, IPlayerService service, bwSlideBase slide)
        {
            base.InitializeStageObject(stageobj, bounds, service, slide);
            // Set after base initialization so it replaces any depth the base assigned.
            stageobj.Depth = 2;
        }

        protected override bwStageObject CreateStageObjectInstance(IPlayerService service, bwSlideBase slide)
        {
            var obj = base.CreateStageObjectInstance(service, slide);
            // Only a video stage object gets CaptureAnimation. Any other object is returned
            // unchanged.
            if (obj is bwObjVideo video)
            {
                video.CaptureAnimation = true;
            }
            return obj;
        }

        protected override void AddPlayerEventsCore(IPlayerService service, IPlayerTimeline timeLine, bwStageObject stageObj)
        {
            // When the shape is visible through ITime, it is shown and paused at time zero.
            // Automatic play is scheduled at the layer's start time, so the shape can be shown
            // without ever playing.
            var uid = UniqueKey;
            if (((ITime)this).CanShow)
            {
                timeLine.AddAction(0, PlayerUtils.GetShowAction(uid));
                timeLine.AddAction(0, new bwActMediaPause(uid, eValueType.var));
            }
            if (Play == PlayMovie.Automatically)
            {
                timeLine.AddAction(TimeLayerContext.StartTime, new bwActMediaPlay(uid, eValueType.var));
            }
        }

        public override bool CanShow => false;

        public void UpdateSubFrames()
        {
            // Regenerates the published video asset, then marks the shape dirty so the change is
            // picked up.
            CreatePublishedVideoAsset();
            MakeDirty(true);
        }

        public void SaveMediaCompleteTriggerReferences()
        {
            // Stores the Guid of every current trigger, in Triggers order, replacing the previous
            // list. This is the same model form the legacy loader produces.
            Model.Action.MediaTriggers.RemoveAllChildren();

            var children = Triggers.Select(trigger =>
            {
                var model = new ActionSubFrameActionMediaTriggerModel();
                model.Value = trigger.Guid;
                return model;
            });

            Model.Action.MediaTriggers.Append(children);
        }

        public void SetPosterImage(Bitmap slideBackground)
        {
            // The whole update holds ThumbnailLocker so other thumbnail users cannot see a
            // half-set poster.
            lock (ThumbnailLocker)
            {
                using (var orginalThumbnail = GetOriginalThumbnail())
                {
                    // The slide background becomes the original thumbnail only if none exists. The
                    // fetched original is disposed either way.
                    if (orginalThumbnail?.Image == null)
                    {
                        SetOriginalThumbnail(slideBackground);
                    }
                }

                SetThumbnail(slideBackground);
                // The thumbnail is always replaced with the slide background and drawn as a
                // play-button poster.
                ThumbnailType = ThumbnailType.PlayButton;
            }
        }

        public bool SupportsFineTuning => true;

        private sealed class ActionSubFrameVideoSaveArgs : VideoSaveArgs
        {
            internal ActionSubFrameVideoSaveArgs(IVideoAsset asset, Size maskSize) : base(asset)
            {
                MaskSize = maskSize;
            }

            /// <summary>
            /// The crf, bitrate and size arguments are not used. The command is built from the
            /// input path, the output path and the mask size.
            /// </summary>
            public override string GetFlvToMp4EncodingString(string input, string output, int crf, int bitrate, Size size)
            {
                return FLVConversion.GetEncodingString(input, output, MaskSize);
            }
        }

        private sealed class ActionSubFrameVideoPublishArgs : VideoPublishArgs
        {
            internal ActionSubFrameVideoPublishArgs(IActionSubFrameShape videoShape, ObjectDataEventArgs2 e, Size maskSize) : base(videoShape, e)
            {
                MaskSize = maskSize;
            }

            public override string GetFlvToMp4EncodingString(string input, string output, int crf, int bitrate, Size size)
            {
                return FLVConversion.GetEncodingString(input, output, MaskSize);
            }

            public override bool IsVideo => true;
        }
    }
}
