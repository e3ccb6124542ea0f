/*
 * Ties a slide to a screen recording and keeps all of its recording state (recording guid,
 * background frame, background picture guid, create size, state flag) in Model.Properties rather
 * than in fields. The background picture is a shape in the slide's own shape collection, found
 * again by guid on each read. Fine tuning goes through RequiresActionFineTuningUpdate, then
 * CommitScreenshotFineTuning or CommitVideoFineTuning: these take cursors and screenshots from an
 * IFlashbackEditor, write the new frames back and report progress in a scaled range. Asset
 * handling rebuilds a missing background picture from the recording under
 * RecordingEditor.EditLock, and LegacySetObjectData reads the older serialized entries into the
 * model. A small sealed exSlideBase closes the generic slide base over the plain slide model.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using Zaldaren.Capture.Recording;
using Zaldaren.Design;
using Zaldaren.Diagnostics;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Capture.Interfaces;
using ElbeLia.Capture.Recording;
using ElbeLia.DataModel.SimpleModels;
using ElbeLia.Properties;
using ElbeLia.Serialization;
using ElbeLia.Shapes;
using ElbeLia.Slides;
using ElbeLia.SubFrame;
using Zaldaren.Threading;
using Microsoft.Extensions.Logging;

namespace ElbeLia.DataModel.Slides
{
    /// <summary>
    /// Generic over the model type, so derived slides add their own model properties while reusing
    /// this logic. The recording reference is the only per-instance state apart from the background
    /// scale; everything else lives in Model.Properties.
    /// </summary>
    [Serializable]
    [SuppressMessage("ReSharper", "VirtualMemberCallInConstructor")]
    public abstract class exRecordingSlide<TModel> : exZoomPanSlideBase<TModel>, IStorylineRecordingSlide
        where TModel : Zaldaren.DataModel.Storyline.Slides.StorylineRecordingSlideModel, new()
    {
        /// <summary>
        /// The recording.
        /// </summary>
        private IRecording recording;

        #region === Background frame ===

        /// <inheritdoc/>
        public int BackgroundImageFrame
        {
            // Stored in the model, so it is serialized with the slide; the setter is protected,
            // and the two commit methods below are where this class itself changes it.
            get { return Model.Properties.BackgroundImageFrame; }
            protected set { Model.Properties.BackgroundImageFrame = value; }
        }

        /// <inheritdoc/>
        public bool BackgroundImageFrameEditedByUser
        {
            get { return Model.Properties.BackgroundImageFrameEditedByUser; }
            set { Model.Properties.BackgroundImageFrameEditedByUser = value; }
        }

        /// <inheritdoc/>
        public virtual int OriginalBackgroundImageFrame { get; set; }

        /// <summary>
        /// Entry names that LegacySetObjectData matches one by one.
        /// </summary>
        private static class SerializationConstants
        {
            public const string State = "state";
            public const string RecordingGuid = "recordingGuid";
            public const string CreateSize = "createSize";
            public const string BackgroundImageFrame = "backgroundImageFrame";
            public const string BackgroundPictureGuid = "backgroundPictureGuid";
            public const string BackgroundImageFrameEditedByUser = "backgroundImageFrameEditedByUser";
        }

        #endregion

        #region === Background picture ===

        /// <summary>
        /// Gets the background picture unique identifier.
        /// </summary>
        /// <value>The background picture unique identifier.</value>
        protected Guid BackgroundPictureGuid
        {
            get { return Model.Properties.BackgroundPictureGuid; }
            set { Model.Properties.BackgroundPictureGuid = value; }
        }

        /// <summary>
        /// Gets BackgroundPicture.
        /// </summary>
        /// <value>
        /// The BackgroundPicture.
        /// </value>
        public IBackgroundPictureShape BackgroundPicture
        {
            // Not cached: every read searches Shapes for the stored guid. It gives null when
            // Shapes is not set yet or no shape has that guid.
            get { return (IBackgroundPictureShape)Shapes?.Find(item => item.Guid == BackgroundPictureGuid); }
        }

        /// <inheritdoc />
        public override IEnumerable<Guid> GetExtraDataGuids(IProject project)
        {
            // The base guids are copied into a list so the recording and correlation guids can be
            // appended.
            var items = base.GetExtraDataGuids(project).ToList();
            // The recording guid goes in only when the project is a Story and the guid really
            // resolves to a recording.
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

        /// <inheritdoc />
        public override object GetExtraDataObject(Guid guid)
        {
            // The guid is tried as a recording first, so a guid that is both a recording and the
            // correlation comes back as the recording.
            var project = Project;
            if (project != null && guid != Guid.Empty)
            {
                var recording = (IRecording)project.Recordings.FindByGuid(guid);
                if (recording != null)
                {
                    return recording;
                }
            }

            // With the base CorrelationGuid of Guid.Empty, a call with Guid.Empty skips the
            // recording lookup and returns a boxed Guid.Empty, not null.
            if (guid == CorrelationGuid)
            {
                return CorrelationGuid;
            }

            return null;
        }

        /// <inheritdoc />
        public override void UpdateExtraData(object extraDataObject, Guid guid)
        {
            // Only a Guid payload is handled; any other object leaves the slide unchanged.
            if (extraDataObject is Guid source)
            {
                // Found by type, not by guid: the stored guid is pointed at whatever background
                // picture the collection now holds, so BackgroundPicture can resolve it again.
                var picture = (IBackgroundPictureShape)Shapes?.Find(item => item is IBackgroundPictureShape);
                if (picture != null)
                {
                    BackgroundPictureGuid = picture.Guid;
                }

                // The shape collection may not be set yet, so the sub frame search below runs only
                // when it exists.
                if (Shapes != null)
                {
                    // A non-empty source picks the first sub frame whose copy and paste
                    // correlation guid matches it, and return stops the search there.
                    if (source != Guid.Empty)
                    {
                        foreach (var shape in Shapes)
                        {
                            if (shape is IActionSubFrameShape sub && sub.CopyPasteCorrelationGuid == source)
                            {
                                CorrelationGuid = sub.Guid;
                                return;
                            }
                        }
                    }
                    else
                    {
                        // With an empty source, the correlation is set only when exactly one sub
                        // frame exists; zero or several leave it as it was.
                        var subframes = Shapes.FindAll(item => item is IActionSubFrameShape);
                        if (subframes.Count == 1)
                        {
                            CorrelationGuid = subframes[0].Guid;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the correlation unique identifier.
        /// </summary>
        /// <value>The correlation unique identifier for pasting.</value>
        protected virtual Guid CorrelationGuid
        {
            // The base reports no correlation and drops assignments, so UpdateExtraData changes it
            // only in a subclass that overrides both accessors.
            get { return Guid.Empty; }
            set { }
        }

        #endregion

        /// <summary>
        /// In memory only: it is not in SerializationConstants and LegacySetObjectData never reads
        /// it.
        /// </summary>
        private SizeF backgroundScalePercent = new SizeF(1, 1);

        /// <summary>
        /// Initializes a new instance of the <see cref="exRecordingSlide{TModel}" /> class.
        /// </summary>
        /// <param name="recording">The recording.</param>
        /// <param name="slideBackground">The slide background.</param>
        /// <param name="slides">The slides.</param>
        /// <param name="model">The model.</param>
        protected exRecordingSlide(IRecording recording, Bitmap slideBackground, ISlides slides, TModel model)
            : base(slides, model)
        {
            // The recording is dereferenced at once, so this constructor needs a non-null
            // recording.
            this.recording = recording;
            Model.Properties.RecordingGuid = recording.Guid;
            if (slideBackground != null)
            {
                // With no bitmap the slide starts without a background picture; AssetIsDirty and
                // UpdateForAsset can make one later.
                CreateSlideBackground(slideBackground);
            }

            // Must set create size because dllexport (FBSF) modifies size AFTER creating the slides!
            if (ProjectFile.Current.Project != null)
            {
                CreateSize = ProjectFile.Current.Project.Size;
            }

            // Set last, after the background picture and create size exist.
            HideBackgroundGraphics = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="exRecordingSlide{TModel}"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        protected exRecordingSlide(TModel model)
            : base(model)
        {
        }

        /// <summary>
        /// Creates the slide background.
        /// </summary>
        private void CreateSlideBackground(Bitmap slideBackground)
        {
            // The factory calls Initialize with this slide as owner before the name, AlwaysShow
            // flag and guid are set.
            var picture = ShapeFactory.Create<BackgroundPicture>(shape => shape.Initialize(this, slideBackground));

            // shouldn't show up in Layers List .. also won't necessarily be displayed depending on options chosen (but must always exist)
            picture.Name = CaptureResources.Resources.CaptureBackgroundPicture;
            picture.AlwaysShow = true;
            // Storing the guid is what lets BackgroundPicture find this shape afterwards.
            Model.Properties.BackgroundPictureGuid = picture.Guid;
        }


        /// <inheritdoc/>
        public Size CreateSize
        {
            get
            {
                // Filled lazily from the current Size: a slide of 800 by 600 with no create size
                // returns 800 by 600 on first read, and later size changes no longer alter it.
                if (Model.Properties.CreateSize == Size.Empty)
                {
                    Model.Properties.CreateSize.Value = Size;
                }

                return Model.Properties.CreateSize;
            }
            set
            {
                Model.Properties.CreateSize.Value = value;
            }
        }

        /// <summary>
        ///  Allows flashback to specify if the cursor should be captured in the background (usually not).
        /// </summary>
        /// <value>
        /// 
        ///   <c>true</c> if [draw mouse]; otherwise, <c>false</c>.
        /// </value>
        protected virtual bool DrawMouse
        {
            // The base never asks for the cursor in the background; subclasses may override.
            get { return false; }
        }

        /// <inheritdoc/>
        public IRecording Recording
        {
            get
            {
                // Resolved by guid only while not yet found, so a failed lookup (no project, or no
                // match) is tried again on the next read; once found it is kept.
                if (recording == null && Project != null && RecordingGuid != Guid.Empty)
                {
                    recording = (IRecording)Project.Recordings.FindByGuid(RecordingGuid);
                }

                return recording;
            }
        }

        /// <inheritdoc/>
        public Guid RecordingGuid
        {
            get { return Model.Properties.RecordingGuid; }
        }

        /// <inheritdoc/>
        public int State
        {
            get { return Model.Properties.State; }
            set { Model.Properties.State = value; }
        }

        /// <inheritdoc/>
        public virtual Image EventIcon
        {
            // The base slide has no icon; subclasses supply one.
            get { return null; }
        }

        /// <summary>
        /// Requiresactionfinetuningupdate
        /// </summary>
        /// <param name="actionData">The action data.</param>
        /// <param name="force">if set to <c>true</c> [force].</param>
        /// <returns><c>true</c> if requires action fine tuning update; otherwise, <c>false</c>.</returns>
        protected virtual bool RequiresActionFineTuningUpdate(IActionData actionData, bool force)
        {
            // Without an action container there is nothing to tune, so the result is false even
            // when force is set.
            var actionContainer = GetActionContainer();
            if (actionContainer == null)
            {
                return false;
            }

            // Example: container frames 10 to 40 and action data 10 to 40 with background frame
            // 12, while BackgroundImageFrame is 10, gives true.
            return (force || actionContainer.ActionStartFrame != actionData.ActionStartFrame ||
                    actionContainer.ActionEndFrame != actionData.ActionEndFrame ||
                    this.BackgroundImageFrame != actionData.BackgroundFrame);
        }

        /// <summary>
        /// Commits the screenshot fine tuning.
        /// </summary>
        /// <param name="editor">The editor.</param>
        /// <param name="actionData">The action data.</param>
        /// <param name="force">if set to <c>true</c> [force].</param>
        /// <param name="progress">The progress.</param>
        /// <param name="progressBeforeStep">The progress before step.</param>
        /// <param name="stepScale">The step scale.</param>
        protected void CommitScreenshotFineTuning(IFlashbackEditor editor, IActionData actionData, bool force,
            IProgress progress, int progressBeforeStep, float stepScale)
        {
            // update background image
            var name = Name;
            // The status names the slide when it has a name and falls back to the generic message
            // otherwise.
            if (string.IsNullOrEmpty(name))
            {
                progress.SetStatusMessage(CaptureResources.Resources.UpdatingBackground);
            }
            else
            {
                progress.SetStatusMessage(string.Format(CaptureResources.Resources.UpdatingBackgroundForSlideX, name));
            }

            // The cursor and screenshot are taken again only when forced or when the background
            // frame really changed.
            if (force || BackgroundImageFrame != actionData.BackgroundFrame)
            {
                Loggers.Capture.LogInformation(string.Format(CaptureResources.Resources.CommittingActionFramesForX, Name));

                // Cursor extraction for the background frame comes before the screenshot of that
                // frame is read.
                Recording.ExtractCursorFromMovie(editor, actionData.BackgroundFrame);
                // Progress points inside this step are 25, 50, 75 and 100 percent, each scaled and
                // offset by GetScaledStep.
                progress.UpdateProgress(GetScaledStep(progressBeforeStep, stepScale, 25));

                if (BackgroundPicture != null)
                {
                    // The picture's layer is held by the locker for the whole image swap and
                    // released when the using block ends.
                    using (new DisposableBaseLocker(BackgroundPicture.Layer))
                    {
                        using (var image = editor.GetScreenshotFromFrame(actionData.BackgroundFrame, false))
                        {
                            progress.UpdateProgress(GetScaledStep(progressBeforeStep, stepScale, 50));
                            // Flag, frame number and image are set together so the stored frame
                            // always names the frame the picture shows.
                            BackgroundImageFrameEditedByUser = true;
                            BackgroundImageFrame = actionData.BackgroundFrame;
                            BackgroundPicture.SetImage(image);
                            progress.UpdateProgress(GetScaledStep(progressBeforeStep, stepScale, 75));
                        }
                    }
                }
            }

            // Reported even when nothing changed, so the caller's bar always reaches the end of
            // this step.
            progress.UpdateProgress(GetScaledStep(progressBeforeStep, stepScale, 100));
        }

        private static int GetScaledStep(int progressBeforeStep, float stepScale, int value)
        {
            // Math.Round rounds halves to even: 25 with scale 0.5 and offset 10 gives 12.5,
            // rounded to 12, plus 10 is 22.
            value = (int)Math.Round(value * stepScale);
            value += progressBeforeStep;

            return value;
        }

        /// <summary>
        /// Commits the video fine tuning.
        /// </summary>
        /// <param name="editor">The editor.</param>
        /// <param name="actionData">The action data.</param>
        /// <param name="force">if set to <c>true</c> [force].</param>
        /// <param name="progress">The progress.</param>
        /// <param name="progressBeforeStep">The progress before step.</param>
        /// <param name="stepScale">The step scale.</param>
        protected virtual void CommitVideoFineTuning(IFlashbackEditor editor, IActionData actionData, bool force,
            IProgress progress, int progressBeforeStep, float stepScale)
        {
            // Without a container this returns before any status or progress is reported.
            var container = GetActionContainer();
            if (container == null)
            {
                return;
            }

            // update cursor extraction
            var name = Name;
            if (string.IsNullOrEmpty(name))
            {
                progress.SetStatusMessage(CaptureResources.Resources.UpdatingActionMovie);
            }
            else
            {
                progress.SetStatusMessage(string.Format(CaptureResources.Resources.UpdatingActionMovieForSlideX, name));
            }

            // Unlike RequiresActionFineTuningUpdate, only the start and end frames decide here;
            // the background frame is not compared.
            if (force || container.ActionStartFrame != actionData.ActionStartFrame ||
                container.ActionEndFrame != actionData.ActionEndFrame)
            {
                Loggers.Capture.LogInformation(string.Format(CaptureResources.Resources.ComittingChangesForActionFrameX, Name));

                // Saved before the container is overwritten, since the check below needs it to
                // tell whether the start moved.
                var oldStartFrame = container.ActionStartFrame;
                container.ActionEndFrame = actionData.ActionEndFrame;
                container.ActionStartFrame = actionData.ActionStartFrame;

                // Cursors are extracted for both the new end frame and the new start frame.
                Recording.ExtractCursorFromMovie(editor, actionData.ActionEndFrame);
                Recording.ExtractCursorFromMovie(editor, actionData.ActionStartFrame);
                
                // Moving only the end frame keeps the current background picture.
                if (force || oldStartFrame != container.ActionStartFrame)
                {
                    if (BackgroundPicture != null)
                    {
                        using (new DisposableBaseLocker(BackgroundPicture.Layer))
                        {
                            // The screenshot comes from the action start frame, not from
                            // actionData.BackgroundFrame, and that start frame becomes the stored
                            // background frame.
                            using (var image = editor.GetScreenshotFromFrame(actionData.ActionStartFrame, false))
                            {
                                BackgroundImageFrameEditedByUser = true;
                                BackgroundImageFrame = actionData.ActionStartFrame;
                                BackgroundPicture.SetImage(image);
                            }
                        }
                    }
                }

                // The sub frame is given the container's new frames and its video asset is made
                // again between them.
                var subFrame = GetActionSubFrame();
                if (subFrame != null)
                {
                    // The proxy is disposed before the final 100 percent is reported below.
                    using (new ProgressReportingProxy(progress, subFrame as IProgressReporter, progressBeforeStep, stepScale))
                    {
                        subFrame.StartFrame = container.ActionStartFrame;
                        subFrame.EndFrame = container.ActionEndFrame;
                        // The first time layer context's start time is passed, so the sub frame
                        // needs at least one context.
                        subFrame.UpdateVideoAsset(editor, container.ActionStartFrame, container.ActionEndFrame, subFrame.TimeLayerContexts[0].StartTime);
                    }
                }

                // Runs after this slide's frames and background are final, so the next slide sees
                // the new values.
                FixBackgroundImageOverlapsForNextSlide(editor);

                // Reported only inside the branch; when the frames did not change this method
                // reports no progress at all.
                progress.UpdateProgress(GetScaledStep(progressBeforeStep, stepScale, 100));
            }
        }

        private void FixBackgroundImageOverlapsForNextSlide(IFlashbackEditor editor)
        {
            var slide = GetNextSlideIfActionSlide();
            slide?.ReactToPreviousSlidesActionFineTuningUpdate(editor, this);
        }

        private IActionSlide GetNextSlideIfActionSlide()
        {
            if (Scene == null)
            {
                return null;
            }

            // The last slide of a scene, or a next slide that is not an IActionSlide, gives null.
            var nextIndex = Index + 1;
            if (nextIndex < Scene.Slides.Count)
            {
                var slide = Scene.Slides[nextIndex];
                if (slide != null)
                {
                    return slide as IActionSlide;
                }
            }

            return null;
        }

        /// <inheritdoc/>
        public virtual bool ShowAnimation { get; set; }

        /// <summary>
        /// Gets the action sub frame.
        /// </summary>
        /// <returns>IActionSubFrameShape.</returns>
        protected virtual IActionSubFrameShape GetActionSubFrame()
        {
            // The base slide has no sub frame, so CommitVideoFineTuning skips the video update.
            return null;
        }

        /// <summary>
        /// Gets the action container.
        /// </summary>
        /// <returns>IActionContainer.</returns>
        public virtual IActionContainer GetActionContainer()
        {
            // Null in the base, which makes both fine tuning checks return early.
            return null;
        }

        /// <inheritdoc/>
        public override bool LosslessBackground { get { return true; } }

        /// <inheritdoc/>
        public ISlideCollection GetAssociatedSlides()
        {
            return Slides;
        }

        /// <inheritdoc/>
        public override List<Guid> GetAssetGuids()
        {
            // The recording's own asset guids are added only when the recording resolves.
            var assets = base.GetAssetGuids();
            var recording = Recording;
            if (recording != null)
            {
                assets.AddRange(recording.GetAssetGuids());
            }

            return assets;
        }

        /// <inheritdoc />
        public SizeF BackgroundScalePercent
        {
            get { return backgroundScalePercent; }
            set { backgroundScalePercent = value; }
        }

        /// <inheritdoc />
        public Rectangle PublishScreenshotLocation
        {
            // Each of x, y, width and height is rounded, so 10.6, 4.2, 99.5, 50 becomes 11, 4,
            // 100, 50; the background picture must exist because it is dereferenced directly.
            get { return Rectangle.Round(BackgroundPicture.Location); }
        }

        /// <inheritdoc/>
        public override bool AssetIsDirty(Guid assetGuid)
        {
            // A resolved recording with no background picture reports its asset as dirty, which
            // leads to UpdateForAsset rebuilding the picture.
            if (Recording != null && assetGuid == Recording.AssetGuid)
            {
                if (BackgroundPicture == null)
                {
                    return true;
                }
            }

            return base.AssetIsDirty(assetGuid);
        }

        /// <inheritdoc/>
        public override void UpdateForAsset(Guid assetGuid)
        {
            // The rebuild runs only for the recording's own asset guid, and the base update always
            // follows.
            if (Recording != null && Recording.AssetGuid == assetGuid)
            {
                UpdateBackgroundPicture();
            }

            base.UpdateForAsset(assetGuid);
        }

        /// <summary>
        /// Updates the background picture.
        /// </summary>
        private void UpdateBackgroundPicture()
        {
            bool update = false;
            // The shared edit lock keeps other users of the recording editor from working on the
            // recording during the rebuild.
            lock (RecordingEditor.EditLock)
            {
                // Nothing is made in a read-only project file or when a background picture already
                // exists.
                if (Project != null &&
                    Project.ProjectFile != null &&
                    !Project.ProjectFile.ReadOnly && BackgroundPicture == null)
                {
                    if (Recording != null)
                    {
                        // The recording is loaded from its asset before the editor is asked for a
                        // screenshot.
                        Recording.LoadFromAsset();
                        var editor = StoryFile.CurrentProject.RecordingEditor;
                        if (editor != null)
                        {
                            // Every BeginUsingEditor is paired with EndUsingEditor in the finally
                            // block, even when taking the screenshot throws.
                            var reference = editor.BeginUsingEditor("FlashbackVideo: Create Video Asset", Recording);
                            try
                            {
                                var flashbackEditor = editor.Editor;
                                if (flashbackEditor != null)
                                {
                                    // The screenshot is taken at the stored BackgroundImageFrame,
                                    // so the rebuilt picture shows the same frame as before.
                                    using (var image = flashbackEditor.GetScreenshotFromFrame(BackgroundImageFrame, false))
                                    {
                                        if (image != null)
                                        {
                                            CreateSlideBackground((Bitmap)image);
                                            if (BackgroundPicture != null)
                                            {
                                                // Sent behind every other shape, since it is added
                                                // to the collection after them.
                                                BackgroundPicture.SendToBack();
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
            }

            // Runs after the lock is released; only a picture that was really made marks the slide
            // dirty and sets the project file's LegacyProject flag.
            if (update)
            {
                MakeDirty(false);
                if (Project != null && Project.ProjectFile != null)
                {
                    Project.ProjectFile.LegacyProject = true;
                }
            }
        }

        #region === Serialization ===

        /// <inheritdoc/>
        protected exRecordingSlide(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <inheritdoc/>
        protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            // The base gets each entry first; only the entries it does not take are matched here.
            if (base.LegacySetObjectData(entry, c, context))
            {
                return true;
            }

            // Each helper gets the entry name and the model property it fills, and reports whether
            // the entry had that name.
            if (entry.GetInt32(c, SerializationConstants.State, Model.Properties.State))
            {
                return true;
            }

            if (entry.GetGuid(c, SerializationConstants.RecordingGuid, Model.Properties.RecordingGuid))
            {
                return true;
            }

            if (entry.GetSize(c, SerializationConstants.CreateSize, Model.Properties.CreateSize))
            {
                return true;
            }

            if (entry.GetInt32(c, SerializationConstants.BackgroundImageFrame, Model.Properties.BackgroundImageFrame))
            {
                return true;
            }

            if (entry.GetGuid(c, SerializationConstants.BackgroundPictureGuid, Model.Properties.BackgroundPictureGuid))
            {
                return true;
            }

            if (entry.GetBoolean(c, SerializationConstants.BackgroundImageFrameEditedByUser, Model.Properties.BackgroundImageFrameEditedByUser))
            {
                return true;
            }


            // An entry with none of these names is left to the caller.
            return false;
        }

        #endregion
    }

    /// <summary>
    /// Sealed, non-generic slide over the plain slide model that only passes its constructors
    /// through to the generic base.
    /// </summary>
    [Serializable]
    [SuppressMessage("ReSharper", "VirtualMemberCallInConstructor")]
    public sealed class exSlideBase : exSlideBase<Zaldaren.DataModel.Storyline.Slides.StorylineSlideBaseModel>
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="exSlideBase" /> class.
        /// </summary>
        /// <param name="model">The model.</param>
        public exSlideBase(Zaldaren.DataModel.Storyline.Slides.StorylineSlideBaseModel model)
            : base(model)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="exSlideBase"/> class.
        /// </summary>
        /// <param name="slides">The slides.</param>
        /// <param name="model">The model.</param>
        public exSlideBase(ISlides slides, Zaldaren.DataModel.Storyline.Slides.StorylineSlideBaseModel model)
            : base(slides, model)
        { }

        #endregion

        #region Serialization

        /// <inheritdoc />
        private exSlideBase(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #endregion
    }
}
