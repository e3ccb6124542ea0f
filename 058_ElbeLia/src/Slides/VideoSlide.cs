using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Capture.Recording;
using Zaldaren.Design;
using Zaldaren.Enums;
using Zaldaren.Player;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Threading;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model;
using ElbeLia.Capture.Interfaces;
using ElbeLia.Shapes;
using ElbeLia.SubFrame;

namespace ElbeLia.Slides
{
    /// <summary>
    /// A recording slide that plays a stretch of the recording (its action movie, an action sub
    /// frame) over the background screenshot. Written as "vidSld".
    /// </summary>
    [Serializable]
    public sealed class VideoSlide : exRecordingSlide, IMouseChainingSupport, IActionContainer
    {
        public new const string LocalName = "vidSld";

        private bool hasMouseCursorClick;
        private bool showMouseDuringVideo;
        private bool showAnimation = true;
        private Guid actionMovieGuid = Guid.Empty;
        private int originalBackgroundImageFrame;
        private Point endPosition = Point.Empty;

        /// <summary>
        /// Starts as true, matching a slide that shows animation before its first commit.
        /// </summary>
        private bool lastShowAnimation = true;
        [NonSerialized]
        private Image eventIcon;
        private VideoSlideTime videoSlideTime;

        protected override XName XName => LocalName;

        #region Constructors

        public VideoSlide(IRecording recording, ISlides slides, Bitmap slideBackground, int backgroundImageFrame, int startframe, int endframe, bool showMouseDuringMovie, Rectangle recordingRect)
            : base(recording, slideBackground, slides)
        {
            // Set before CreateActionMovie, which copies it into the new shape's ShowMouse.
            showMouseDuringVideo = showMouseDuringMovie;
            OriginalBackgroundImageFrame = backgroundImageFrame;
            BackgroundImageFrame = backgroundImageFrame;
            CreateActionMovie(slideBackground, startframe, endframe, recordingRect);
            if (ActionMovie != null)
            {
                Duration = ActionMovie.Duration;
            }
        }

        public VideoSlide(VideoSlide other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
            hasMouseCursorClick = other.hasMouseCursorClick;
            showMouseDuringVideo = other.showMouseDuringVideo;
            showAnimation = other.showAnimation;
            actionMovieGuid = other.actionMovieGuid;
            originalBackgroundImageFrame = other.originalBackgroundImageFrame;
            endPosition = other.endPosition;
            lastShowAnimation = other.lastShowAnimation;
        }

        public VideoSlide(XElement xelement, IXContext context)
            : base(xelement, context)
        {
        }

        #endregion

        #region IMouseChainingSupport Members

        public event EventHandler MovieUpdated;

        public void NotifyMovieUpdated(object sender)
        {
            MovieUpdated?.Invoke(sender, EventArgs.Empty);
        }

        #endregion

        /// <summary>
        /// The slide's movie, found again on every read through its guid: null until
        /// CreateActionMovie has kept it, or once the shape is removed.
        /// </summary>
        public IActionSubFrameShape ActionMovie =>
            (IActionSubFrameShape)Shapes?.Find(item => item.Guid == actionMovieGuid);

        private void CreateActionMovie(Bitmap slideBackground, int startFrame, int endFrame, Rectangle recordingRect)
        {
            var subframeElement = ShapeFactory.Create<ActionSubFrame>(shape => shape.Initialize(this, Recording, recordingRect));

            subframeElement.Play = PlayMovie.Automatically;
            subframeElement.ShowMouse = ShowMouseDuringVideo;

            var recordingEditor = StoryFile.CurrentProject.RecordingEditor;
            object id = recordingEditor.BeginUsingEditor("Create Action Movie Clip", Recording);
            try
            {
                subframeElement.Initialize(recordingEditor.Editor, startFrame, endFrame);
                // The first frames are kept so the fine tuning can report the original trim.
                subframeElement.OriginalStartFrame = startFrame;
                subframeElement.OriginalEndFrame = endFrame;

                if (slideBackground != null)
                {
                    subframeElement.SetPosterImage(slideBackground);
                }
            }
            finally
            {
                recordingEditor.EndUsingEditor(id);
            }

            // Kept only after the editor block, so a failed initialization leaves the slide
            // without a movie.
            actionMovieGuid = subframeElement.Guid;
        }

        protected override bool DrawMouse => showMouseDuringVideo;

        /// <summary>
        /// The movie's row first, then the base rows (only the base rows without animation or a
        /// movie).
        /// </summary>
        public override IList<ITime> GetBottomFixedRows()
        {
            if (ShowAnimation && ActionMovie != null)
            {
                var list = new List<ITime> { ActionMovie as ITime };
                var rows = base.GetBottomFixedRows();
                if (rows != null)
                {
                    list.AddRange(rows);
                }

                return list;
            }

            return base.GetBottomFixedRows();
        }

        public override Image EventIcon => eventIcon ??= StockResources.GetSharedImage(StockImages.TimeLayerVideoIcon);

        protected override Guid CorrelationGuid
        {
            get => ActionMovie != null ? ActionMovie.CopyPasteCorrelationGuid : Guid.Empty;
            set => actionMovieGuid = value;
        }

        #region Legacy timing data

        /// <summary>
        /// The recording's asset counts as dirty while old timing data still waits to become a
        /// movie.
        /// </summary>
        public override bool AssetIsDirty(Guid assetGuid)
        {
            if (Recording != null && assetGuid == Recording.AssetGuid && ActionMovie == null && videoSlideTime != null)
            {
                return true;
            }

            return base.AssetIsDirty(assetGuid);
        }

        public override void UpdateForAsset(Guid assetGuid)
        {
            if (Recording != null && Recording.AssetGuid == assetGuid)
            {
                CreateActionMoveFromLegacyData();
            }

            base.UpdateForAsset(assetGuid);
        }

        /// <summary>
        /// Makes the movie from old timing data (in a writable project); the old data is dropped
        /// afterwards, so this is tried once.
        /// </summary>
        public void CreateActionMoveFromLegacyData()
        {
            bool updated = false;
            lock (ElbeLia.Capture.Recording.RecordingEditor.EditLock)
            {
                if (Project?.ProjectFile != null && !Project.ProjectFile.ReadOnly && ActionMovie == null && videoSlideTime != null)
                {
                    CreateActionMovie(null, videoSlideTime.StartFrame, videoSlideTime.EndFrame, Rectangle.Empty);

                    if (ActionMovie != null)
                    {
                        ActionMovie.StartTime = videoSlideTime.StartTime;
                        ((ITimeCollectionItem)ActionMovie).SendToBack();

                        // The slide is lengthened when the movie runs past it.
                        if (TotalDuration < ActionMovie.EndTime)
                        {
                            TotalDuration = ActionMovie.EndTime;
                        }

                        ActionMovie.ResetDirtyInformation();
                        updated = true;
                    }

                    if (BackgroundPicture != null)
                    {
                        ((ITimeCollectionItem)BackgroundPicture).SendToBack();
                        updated = true;
                    }

                    videoSlideTime.Dispose();
                    videoSlideTime = null;
                    if (updated)
                    {
                        MakeDirty(false);
                        if (Project?.ProjectFile != null)
                        {
                            Project.ProjectFile.LegacyProject = true;
                        }
                    }
                }
            }
        }

        #endregion

        #region Mouse

        public bool ShowMouseDuringVideo
        {
            get => showMouseDuringVideo;
            set => showMouseDuringVideo = value;
        }

        public IMouseCursorShape FindMouse() => Shapes.Find(item => item is IMouseCursorShape) as IMouseCursorShape;

        /// <summary>With the video's mouse shown the slide has a cursor even without a cursor shape.</summary>
        public bool HasMouseCursor => ShowMouseDuringVideo || FindMouse() != null;

        public bool HasMouseCursorClick
        {
            get => hasMouseCursorClick;
            set => hasMouseCursorClick = value;
        }

        /// <summary>
        /// Where the movie leaves the mouse: with the video's mouse shown the recorded cursor at the
        /// movie's end wins while no end position is kept, otherwise a cursor shape wins over the
        /// recording.
        /// </summary>
        public Point EndPosition
        {
            get
            {
                var mouse = MouseCursorShape;
                if (ShowMouseDuringVideo)
                {
                    if (ActionMovie != null && endPosition == Point.Empty)
                    {
                        return GetMousePositionFromActionMovie();
                    }

                    if (mouse != null)
                    {
                        return Point.Round(mouse.Location.Location);
                    }
                }
                else
                {
                    if (mouse != null)
                    {
                        return Point.Round(mouse.Location.Location);
                    }

                    if (ActionMovie != null && endPosition == Point.Empty)
                    {
                        return GetMousePositionFromActionMovie();
                    }
                }

                return endPosition;
            }
            set => endPosition = value;
        }

        private Point GetMousePositionFromActionMovie()
        {
            if (Recording == null)
            {
                return Point.Empty;
            }

            Recording.GetCursorPosition(ActionMovie.EndFrame, out var cursorX, out var cursorY);

            // An empty movie rectangle falls back to the recording's own; the cursor is offset by
            // the rectangle's origin before it is mapped to the slide.
            var rec = ActionMovie.RecordingRectangle;
            if (rec == Rectangle.Empty)
            {
                rec = Recording.GetRecordingRectangle(null);
            }

            return Recording.PointToScreenLocation(Size, rec, new Point(cursorX + rec.X, cursorY + rec.Y));
        }

        public IMouseCursorShape MouseCursorShape => FindMouse();

        #endregion

        public override bwSlide GetSlideObject(IPlayerService service) => GetSlideObject(service, null);

        #region IActionContainer Members

        int IActionContainer.BackgroundImageFrame => BackgroundImageFrame;

        public override int OriginalBackgroundImageFrame
        {
            get => originalBackgroundImageFrame;
            set => originalBackgroundImageFrame = value;
        }

        IRecordingBase IActionContainer.Recording => Recording;

        /// <summary>
        /// The slides of this slide's collection that are action containers, in the collection's
        /// order; empty without a collection.
        /// </summary>
        List<IActionContainer> IActionContainer.GetActionContainers()
        {
            var list = new List<IActionContainer>();
            if (Slides == null)
            {
                return list;
            }

            foreach (ISlide slide in Slides)
            {
                if (slide is IActionContainer container)
                {
                    list.Add(container);
                }
            }

            list.Sort((item1, item2) => item1.Index.CompareTo(item2.Index));
            return list;
        }

        /// <summary>The movie's timeline row and its interactivity follow the setting.</summary>
        public override bool ShowAnimation
        {
            get => showAnimation;
            set
            {
                showAnimation = value;
                if (ActionMovie != null)
                {
                    ActionMovie.ShowInTimeline = value;
                    ActionMovie.Interactive = value;
                }
            }
        }

        int IActionContainer.ActionStartFrame
        {
            get => ActionMovie != null ? ActionMovie.StartFrame : 0;
            set
            {
                if (ActionMovie != null)
                {
                    ActionMovie.StartFrame = value;
                }
            }
        }

        int IActionContainer.ActionEndFrame
        {
            get => ActionMovie != null ? ActionMovie.EndFrame : 0;
            set
            {
                if (ActionMovie != null)
                {
                    ActionMovie.EndFrame = value;
                }
            }
        }

        int IActionContainer.OriginalActionStartFrame => ActionMovie != null ? ActionMovie.OriginalStartFrame : 0;

        int IActionContainer.OriginalActionEndFrame => ActionMovie != null ? ActionMovie.OriginalEndFrame : 0;

        /// <summary>A change of ShowAnimation since the last commit forces an update.</summary>
        bool IActionContainer.RequiresUpdate(IActionData actionData) =>
            RequiresActionFineTuningUpdate(actionData, lastShowAnimation != actionData.ShowAnimation);

        void IActionContainer.Commit(IFlashbackEditor editor, IActionData actionData, IProgress progress, int progressBeforeStep, float stepScale)
        {
            ShowAnimation = actionData.ShowAnimation;
            bool showAnimationChanged = lastShowAnimation != ShowAnimation;

            if (ShowAnimation)
            {
                CommitVideoFineTuning(editor, actionData, showAnimationChanged, progress, progressBeforeStep, stepScale);
            }
            else
            {
                CommitScreenshotFineTuning(editor, actionData, showAnimationChanged, progress, progressBeforeStep, stepScale);
            }

            lastShowAnimation = ShowAnimation;
            MakeDirty(true);
            // Each step reports its full share: before 200 and scale 0.25 give 225.
            progress.UpdateProgress(progressBeforeStep + (int)Math.Round(100 * stepScale));
        }

        #endregion

        protected override IActionSubFrameShape GetActionSubFrame() => ActionMovie;

        public override IActionContainer GetActionContainer() => this;

        #region Serialization

        public override XElement CreateXElement(IXWriter writer)
        {
            var result = base.CreateXElement(writer);
            result.Add(
                new XAttribute("mouseClk", hasMouseCursorClick),
                new XAttribute("showMse", showMouseDuringVideo),
                new XAttribute("showAni", showAnimation),
                new XAttribute("actG", actionMovieGuid),
                new XAttribute("origBk", originalBackgroundImageFrame),
                endPosition.CreateXElement("endPos"));
            return result;
        }

        public override void ReadXElement(XElement xelement, IXContext context)
        {
            base.ReadXElement(xelement, context);
            hasMouseCursorClick = (bool?)xelement.Attribute("mouseClk") ?? false;
            showMouseDuringVideo = (bool?)xelement.Attribute("showMse") ?? false;
            showAnimation = (bool?)xelement.Attribute("showAni") ?? true;
            lastShowAnimation = showAnimation;
            actionMovieGuid = (Guid?)xelement.Attribute("actG") ?? Guid.Empty;
            originalBackgroundImageFrame = (int?)xelement.Attribute("origBk") ?? 0;
            endPosition = xelement.HasElement("endPos") ? xelement.Element("endPos").ToPoint() : Point.Empty;
        }

        private VideoSlide(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("hasMouseCursorClick", hasMouseCursorClick);
            info.AddValue("showMouse", showMouseDuringVideo);
            info.AddValue("showAnimation", showAnimation);
            info.AddValue("actionMovieGuid", actionMovieGuid);
            info.AddValue("endPosition", endPosition);
            base.GetObjectData(info, context);
        }

        protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            if (base.SetObjectData(entry, c, context))
            {
                return true;
            }

            if (Serialization.GetBoolean(entry, c, "hasMouseCursorClick", ref hasMouseCursorClick) ||
                Serialization.GetBoolean(entry, c, "showMouse", ref showMouseDuringVideo) ||
                Serialization.GetBoolean(entry, c, "showAnimation", ref showAnimation) ||
                Serialization.GetGuid(entry, c, "actionMovieGuid", ref actionMovieGuid))
            {
                return true;
            }

            // Old timing data is kept until CreateActionMoveFromLegacyData turns it into a movie.
            if (Serialization.GetValue(entry, "videoSlideTime") is VideoSlideTime slideTime)
            {
                videoSlideTime = slideTime;
                return true;
            }

            if (Serialization.GetValue(entry, "endPosition") is Point point)
            {
                endPosition = point;
                return true;
            }

            return false;
        }

        #endregion
    }
}
