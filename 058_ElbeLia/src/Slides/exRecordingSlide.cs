using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren;
using Zaldaren.Capture.Recording;
using Zaldaren.Design;
using Zaldaren.Diagnostics;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Capture.Interfaces;
using ElbeLia.Capture.Recording;
using ElbeLia.SubFrame;
using Zaldaren.Threading;
using Microsoft.Extensions.Logging;
using CaptureResources = ElbeLia.Properties.CaptureResources;

namespace ElbeLia.Slides
{
    /// <summary>
    /// A slide made from a screen recording: it keeps the recording it came from (by guid), the frame
    /// its background screenshot shows and that screenshot as a background picture. Written as
    /// "recSld", its recording data in a "recProps" child.
    /// </summary>
    [Serializable]
    public class exRecordingSlide : exZoomPanSlideBase, IStorylineRecordingSlide
    {
        public new const string LocalName = "recSld";

        private IRecording recording;
        private int state;
        private Guid recordingGuid = Guid.Empty;
        private Size createSize = Size.Empty;
        private int backgroundImageFrame = -1;
        private Guid backgroundPictureGuid = Guid.Empty;
        private bool backgroundImageFrameEditedByUser;

        /// <summary>
        /// One-to-one scale on both axes by default; kept in memory only.
        /// </summary>
        private SizeF backgroundScalePercent = new SizeF(1, 1);

        protected override XName XName => LocalName;

        #region Constructors

        public exRecordingSlide()
        {
        }

        /// <summary>
        /// A slide of the recording whose background is the given screenshot (none when null).
        /// </summary>
        public exRecordingSlide(IRecording recording, Bitmap slideBackground, ISlides slides)
            : base(slides)
        {
            this.recording = recording;
            // The recording's guid is kept so the reference can be found again after loading.
            recordingGuid = recording.Guid;
            if (slideBackground != null)
            {
                CreateSlideBackground(slideBackground);
            }

            // The create size is taken now, because the project size may change after the slides
            // are made.
            if (ProjectFile.Current?.Project != null)
            {
                CreateSize = ProjectFile.Current.Project.Size;
            }

            // Set last, after the background picture exists, so the slide shows the captured
            // screenshot instead of the layout background graphics.
            HideBackgroundGraphics = true;
        }

        public exRecordingSlide(exRecordingSlide other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
            recording = other.recording;
            state = other.state;
            recordingGuid = other.recordingGuid;
            createSize = other.createSize;
            backgroundImageFrame = other.backgroundImageFrame;
            backgroundPictureGuid = other.backgroundPictureGuid;
            backgroundImageFrameEditedByUser = other.backgroundImageFrameEditedByUser;
            backgroundScalePercent = other.backgroundScalePercent;
        }

        public exRecordingSlide(XElement xelement, IXContext context)
            : base(xelement, context)
        {
        }

        #endregion

        #region Background frame and picture

        public int BackgroundImageFrame
        {
            get => backgroundImageFrame;
            protected set => backgroundImageFrame = value;
        }

        public bool BackgroundImageFrameEditedByUser
        {
            get => backgroundImageFrameEditedByUser;
            set => backgroundImageFrameEditedByUser = value;
        }

        public virtual int OriginalBackgroundImageFrame { get; set; }

        protected Guid BackgroundPictureGuid
        {
            get => backgroundPictureGuid;
            set => backgroundPictureGuid = value;
        }

        public IBackgroundPictureShape BackgroundPicture =>
            (IBackgroundPictureShape)Shapes?.Find(item => item.Guid == BackgroundPictureGuid);

        /// <summary>
        /// The picture is made with this slide as its owner; its guid is kept, which is how
        /// BackgroundPicture finds it.
        /// </summary>
        private void CreateSlideBackground(Bitmap slideBackground)
        {
            var picture = ShapeFactory.Create<BackgroundPicture>(shape => shape.Initialize(this, slideBackground));

            // The picture must always exist and stay shown, whatever display options are chosen.
            picture.Name = CaptureResources.Resources.CaptureBackgroundPicture;
            picture.AlwaysShow = true;
            backgroundPictureGuid = picture.Guid;
        }

        public SizeF BackgroundScalePercent
        {
            get => backgroundScalePercent;
            set => backgroundScalePercent = value;
        }

        /// <summary>Read only while the background picture exists.</summary>
        public Rectangle PublishScreenshotLocation => Rectangle.Round(BackgroundPicture.Location);

        public override bool LosslessBackground => true;

        #endregion

        #region Recording

        /// <summary>
        /// An unset create size is filled from the current slide size on first read and then kept,
        /// so later size changes do not alter it.
        /// </summary>
        public Size CreateSize
        {
            get
            {
                if (createSize == Size.Empty)
                {
                    createSize = Size;
                }

                return createSize;
            }
            set => createSize = value;
        }

        /// <summary>
        /// Whether the recording's cursor is drawn into the background (usually not).
        /// </summary>
        protected virtual bool DrawMouse => false;

        /// <summary>
        /// Found once in the story's recordings by guid and kept; null (and tried again on the next
        /// read) while the story or the recording is missing.
        /// </summary>
        public IRecording Recording
        {
            get
            {
                if (recording == null && Story != null && RecordingGuid != Guid.Empty)
                {
                    recording = (IRecording)Story.Recordings.FindByGuid(RecordingGuid);
                }

                return recording;
            }
        }

        public Guid RecordingGuid => recordingGuid;

        public int State
        {
            get => state;
            set => state = value;
        }

        public virtual Image EventIcon => null;

        public virtual bool ShowAnimation { get; set; }

        protected virtual IActionSubFrameShape GetActionSubFrame() => null;

        public virtual IActionContainer GetActionContainer() => null;

        public ISlideCollection GetAssociatedSlides() => Slides;

        #endregion

        #region Extra data (copy and paste)

        public override IEnumerable<Guid> GetExtraDataGuids(IProject project)
        {
            // The recording travels with a pasted slide only from a story that holds it; the
            // correlation guid lets UpdateExtraData link the pasted slide to its own sub frame.
            var items = base.GetExtraDataGuids(project).ToList();
            if (project is Story && RecordingGuid != Guid.Empty && Recording != null)
            {
                items.Add(RecordingGuid);
            }

            if (CorrelationGuid != Guid.Empty)
            {
                items.Add(CorrelationGuid);
            }

            return items;
        }

        public override object GetExtraDataObject(Guid guid)
        {
            // Recordings are looked up first, so a guid of both a recording and the correlation is
            // returned as the recording.
            if (Story != null && guid != Guid.Empty)
            {
                var found = (IRecording)Story.Recordings.FindByGuid(guid);
                if (found != null)
                {
                    return found;
                }
            }

            return guid == CorrelationGuid ? CorrelationGuid : null;
        }

        public override void UpdateExtraData(object extraDataObject, Guid guid)
        {
            // Only a guid payload is handled: the background picture guid is pointed at the picture
            // the slide now holds, and the correlation at the matching (or only) action sub frame.
            if (extraDataObject is Guid source && Shapes != null)
            {
                var picture = (IBackgroundPictureShape)Shapes.Find(item => item is IBackgroundPictureShape);
                if (picture != null)
                {
                    BackgroundPictureGuid = ((Zaldaren.Collections.ICollectionItem)picture).Guid;
                }

                if (source != Guid.Empty)
                {
                    foreach (var shape in Shapes)
                    {
                        if (shape is IActionSubFrameShape sub && sub.CopyPasteCorrelationGuid == source)
                        {
                            CorrelationGuid = ((Zaldaren.Collections.ICollectionItem)sub).Guid;
                            return;
                        }
                    }
                }
                else
                {
                    var subframes = Shapes.FindAll(item => item is IActionSubFrameShape);
                    if (subframes.Count == 1)
                    {
                        CorrelationGuid = subframes[0].Guid;
                    }
                }
            }
        }

        /// <summary>
        /// The plain recording slide has none; slides with a sub frame override both accessors.
        /// </summary>
        protected virtual Guid CorrelationGuid
        {
            get => Guid.Empty;
            set { }
        }

        #endregion

        #region Action fine tuning

        protected virtual bool RequiresActionFineTuningUpdate(IActionData actionData, bool force)
        {
            var actionContainer = GetActionContainer();
            if (actionContainer == null)
            {
                return false;
            }

            return force || actionContainer.ActionStartFrame != actionData.ActionStartFrame ||
                   actionContainer.ActionEndFrame != actionData.ActionEndFrame ||
                   BackgroundImageFrame != actionData.BackgroundFrame;
        }

        protected void CommitScreenshotFineTuning(IFlashbackEditor editor, IActionData actionData, bool force,
            IProgress progress, int progressBeforeStep, float stepScale)
        {
            var name = Name;
            progress.SetStatusMessage(string.IsNullOrEmpty(name)
                ? CaptureResources.Resources.UpdatingBackground
                : string.Format(CaptureResources.Resources.UpdatingBackgroundForSlideX, name));

            // The cursor and the screenshot are taken again only when forced or when the background
            // frame changed.
            if (force || BackgroundImageFrame != actionData.BackgroundFrame)
            {
                Loggers.Capture.LogInformation(string.Format(CaptureResources.Resources.CommittingActionFramesForX, Name));

                Recording.ExtractCursorFromMovie(editor, actionData.BackgroundFrame);
                progress.UpdateProgress(GetScaledStep(progressBeforeStep, stepScale, 25));

                if (BackgroundPicture != null)
                {
                    using (var image = editor.GetScreenshotFromFrame(actionData.BackgroundFrame, false))
                    {
                        progress.UpdateProgress(GetScaledStep(progressBeforeStep, stepScale, 50));
                        BackgroundImageFrameEditedByUser = true;
                        BackgroundImageFrame = actionData.BackgroundFrame;
                        BackgroundPicture.SetImage(image);
                        progress.UpdateProgress(GetScaledStep(progressBeforeStep, stepScale, 75));
                    }
                }
            }

            progress.UpdateProgress(GetScaledStep(progressBeforeStep, stepScale, 100));
        }

        /// <summary>
        /// A percentage of this step, scaled and offset: 50 with scale 0.4 and offset 20 gives 40.
        /// </summary>
        private static int GetScaledStep(int progressBeforeStep, float stepScale, int value) =>
            (int)Math.Round(value * stepScale) + progressBeforeStep;

        protected virtual void CommitVideoFineTuning(IFlashbackEditor editor, IActionData actionData, bool force,
            IProgress progress, int progressBeforeStep, float stepScale)
        {
            var container = GetActionContainer();
            if (container == null)
            {
                return;
            }

            var name = Name;
            progress.SetStatusMessage(string.IsNullOrEmpty(name)
                ? CaptureResources.Resources.UpdatingActionMovie
                : string.Format(CaptureResources.Resources.UpdatingActionMovieForSlideX, name));

            if (force || container.ActionStartFrame != actionData.ActionStartFrame ||
                container.ActionEndFrame != actionData.ActionEndFrame)
            {
                Loggers.Capture.LogInformation(string.Format(CaptureResources.Resources.ComittingChangesForActionFrameX, Name));

                // The background is taken again only when the start frame moved.
                var oldStartFrame = container.ActionStartFrame;
                container.ActionEndFrame = actionData.ActionEndFrame;
                container.ActionStartFrame = actionData.ActionStartFrame;

                Recording.ExtractCursorFromMovie(editor, actionData.ActionEndFrame);
                Recording.ExtractCursorFromMovie(editor, actionData.ActionStartFrame);

                if ((force || oldStartFrame != container.ActionStartFrame) && BackgroundPicture != null)
                {
                    // The background shows the screen as it looked when the action began.
                    using (var image = editor.GetScreenshotFromFrame(actionData.ActionStartFrame, false))
                    {
                        BackgroundImageFrameEditedByUser = true;
                        BackgroundImageFrame = actionData.ActionStartFrame;
                        BackgroundPicture.SetImage(image);
                    }
                }

                var subFrame = GetActionSubFrame();
                if (subFrame != null)
                {
                    // The sub frame's own progress is forwarded into this step's scaled range while
                    // its video is made again.
                    using (new ProgressReportingProxy(progress, subFrame as IProgressReporter, progressBeforeStep, stepScale))
                    {
                        subFrame.StartFrame = container.ActionStartFrame;
                        subFrame.EndFrame = container.ActionEndFrame;
                        subFrame.UpdateVideoAsset(editor, container.ActionStartFrame, container.ActionEndFrame, subFrame.TimeLayerContexts[0].StartTime);
                    }
                }

                // The next action slide adjusts its background to the changed frames.
                (GetNextSlideIfActionSlide())?.ReactToPreviousSlidesActionFineTuningUpdate(editor, this);

                progress.UpdateProgress(GetScaledStep(progressBeforeStep, stepScale, 100));
            }
        }

        /// <summary>The slide right after this one in its scene, when it is an action slide.</summary>
        private IActionSlide GetNextSlideIfActionSlide()
        {
            if (Scene == null)
            {
                return null;
            }

            var nextIndex = Index + 1;
            return nextIndex < Scene.Slides.Count ? Scene.Slides[nextIndex] as IActionSlide : null;
        }

        #endregion

        #region Assets

        public override List<Guid> GetAssetGuids()
        {
            var assets = base.GetAssetGuids();
            var found = Recording;
            if (found != null)
            {
                assets.AddRange(found.GetAssetGuids());
            }

            return assets;
        }

        /// <summary>
        /// A slide whose recording exists but whose background picture is missing reports the
        /// recording's asset as dirty, so UpdateForAsset makes the picture again.
        /// </summary>
        public override bool AssetIsDirty(Guid assetGuid)
        {
            if (Recording != null && assetGuid == Recording.AssetGuid && BackgroundPicture == null)
            {
                return true;
            }

            return base.AssetIsDirty(assetGuid);
        }

        public override void UpdateForAsset(Guid assetGuid)
        {
            if (Recording != null && Recording.AssetGuid == assetGuid)
            {
                UpdateBackgroundPicture();
            }

            base.UpdateForAsset(assetGuid);
        }

        /// <summary>
        /// Makes the background picture again from the recording (in a writable project, when the
        /// slide has none), behind every other shape.
        /// </summary>
        private void UpdateBackgroundPicture()
        {
            bool update = false;
            lock (RecordingEditor.EditLock)
            {
                if (Project?.ProjectFile != null && !Project.ProjectFile.ReadOnly && BackgroundPicture == null && Recording != null)
                {
                    Recording.LoadFromAsset();
                    var editor = StoryFile.CurrentProject?.RecordingEditor;
                    if (editor != null)
                    {
                        var reference = editor.BeginUsingEditor("FlashbackVideo: Create Video Asset", Recording);
                        try
                        {
                            var flashbackEditor = editor.Editor;
                            if (flashbackEditor != null)
                            {
                                using (var image = flashbackEditor.GetScreenshotFromFrame(BackgroundImageFrame, false))
                                {
                                    if (image != null)
                                    {
                                        CreateSlideBackground((Bitmap)image);
                                        if (BackgroundPicture != null)
                                        {
                                            ((Zaldaren.Timeline.Model.ITimeCollectionItem)BackgroundPicture).SendToBack();
                                            update = true;
                                        }
                                    }
                                }
                            }
                        }
                        finally
                        {
                            editor.EndUsingEditor(reference);
                        }
                    }
                }
            }

            // The slide is marked dirty and the file flagged as a legacy project only when a picture
            // was made.
            if (update)
            {
                MakeDirty(false);
                if (Project?.ProjectFile != null)
                {
                    Project.ProjectFile.LegacyProject = true;
                }
            }
        }

        #endregion

        #region Serialization

        public override XElement CreateXElement(IXWriter writer)
        {
            var result = base.CreateXElement(writer);
            result.Add(new XElement("recProps",
                new XAttribute("state", state),
                new XAttribute("recG", recordingGuid),
                new XAttribute("backFrame", backgroundImageFrame),
                new XAttribute("picG", backgroundPictureGuid),
                new XAttribute("user", backgroundImageFrameEditedByUser),
                createSize.CreateXElement("createSz")));
            return result;
        }

        public override void ReadXElement(XElement xelement, IXContext context)
        {
            base.ReadXElement(xelement, context);
            var properties = xelement.Element("recProps");
            if (properties != null)
            {
                state = (int?)properties.Attribute("state") ?? 0;
                recordingGuid = (Guid?)properties.Attribute("recG") ?? Guid.Empty;
                backgroundImageFrame = (int?)properties.Attribute("backFrame") ?? -1;
                backgroundPictureGuid = (Guid?)properties.Attribute("picG") ?? Guid.Empty;
                backgroundImageFrameEditedByUser = (bool?)properties.Attribute("user") ?? false;
                createSize = properties.HasElement("createSz") ? properties.Element("createSz").ToSize() : Size.Empty;
            }
        }

        protected exRecordingSlide(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("state", state);
            info.AddValue("recordingGuid", recordingGuid);
            info.AddValue("createSize", createSize);
            info.AddValue("backgroundImageFrame", backgroundImageFrame);
            info.AddValue("backgroundPictureGuid", backgroundPictureGuid);
            info.AddValue("backgroundImageFrameEditedByUser", backgroundImageFrameEditedByUser);
            base.GetObjectData(info, context);
        }

        protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            if (base.SetObjectData(entry, c, context))
            {
                return true;
            }

            if (Serialization.GetInt32(entry, c, "state", ref state) ||
                Serialization.GetGuid(entry, c, "recordingGuid", ref recordingGuid) ||
                Serialization.GetInt32(entry, c, "backgroundImageFrame", ref backgroundImageFrame) ||
                Serialization.GetGuid(entry, c, "backgroundPictureGuid", ref backgroundPictureGuid) ||
                Serialization.GetBoolean(entry, c, "backgroundImageFrameEditedByUser", ref backgroundImageFrameEditedByUser))
            {
                return true;
            }

            if (Serialization.GetValue(entry, "createSize") is Size size)
            {
                createSize = size;
                return true;
            }

            return false;
        }

        #endregion
    }
}
