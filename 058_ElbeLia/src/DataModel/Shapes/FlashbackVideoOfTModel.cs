/*
 * Represents a video shape that plays a window of frames from a screen recording held by the story
 * project. The shape stores the recording's id in its model, and the Recording property looks up
 * and caches the matching recording. To build its video, it opens a session on the project's
 * shared recording editor, renders the current StartFrame to EndFrame range to a file, imports
 * that file as the shape's asset, and records the frames and the export approach used.
 * GetVideoAssetDirtyReason compares those recorded values with the current ones, so PublishedVideo
 * and UpdateForAsset only regenerate when something changed. LegacySetObjectData maps named
 * entries from older saved data onto the model properties.
 */
using System;

using System.Collections.Generic;

using System.Drawing;

using System.IO;

using System.Linq;

using System.Runtime.Serialization;



using Zaldaren.Bridgewater.Player.Objects;

using Zaldaren.Bridgewater.Player.Objects.StageObjects;

using ElbeLia.Properties.CaptureResources;

using ElbeLia.Capture;

using ElbeLia.Capture.Interfaces;

using ElbeLia.Capture.Recording;

using ElbeLia.Timeline.Model;

using Zaldaren.Collections;

using Zaldaren.Design;

using Zaldaren.Design.Ai;

using Zaldaren.Design.DataModel.Shapes.Controls;

using Zaldaren.Design.ErrorList.Issues;

using Zaldaren.Design.Shapes;

using Zaldaren.Diagnostics;

using Zaldaren.Drawing;

using Zaldaren.Globalization;

using Zaldaren.Model;

using Zaldaren.Player;

using Zaldaren.Runtime.Serialization;

using Zaldaren.Capture.Recording;

using ElbeLia.Slides;

using Zaldaren.Timeline.DataModel.Model;

using Zaldaren.Timeline.Model;

using Zaldaren.DataModel.Enums;

using Zaldaren.DataModel.SimpleModels;

using Zaldaren.DataModel.Storyline.Shapes;

using Zaldaren.DataModel.Accessibility;

using Zaldaren.IO;

using ElbeLia.Accessibility;

using Zaldaren.Utility;



using Microsoft.Extensions.Logging;



namespace ElbeLia.DataModel.Shapes

{

    [Serializable]

    public abstract class FlashbackVideo<TModel> : Video<TModel>, Storyline.Shapes.IFlashbackVideoShape where TModel: FlashbackVideoShapeModel, new()

    {

        #region SerializationConstants Class

        /// <summary>
        /// Entry names that LegacySetObjectData passes to the Serialization helpers, one per model
        /// property it can restore; renaming a value stops older saved entries of that name from
        /// being read into the property.
        /// </summary>
        private static class SerializationConstants

        {

            public const string ShowMouse = "showMouse";

            public const string RecordingId = "recordingid";

            public const string LastZoomPanHash = "lastZoomPanHash";

            public const string LastHadZoomPan = "lastHadZoomPan";

            public const string LastContextHash = "lastContextHash";

            public const string LastExportSlideSize = "lastExportSlideSize";

            public const string LastExportSize = "lastExportSize";

            public const string MaskSize = "maskSize";



            public const string StartFrame = "startframe";

            public const string EndFrame = "endframe";

            public const string OriginalStartFrame = "originalStartFrame";

            public const string OriginalEndFrame = "originalEndFrame";



            public const string LastActionStartFrame = "lastActionStartFrame";

            public const string LastActionEndFrame = "lastActionEndFrame";

            public const string CreateSize = "createSize";

            public const string ExportApproachGuid = "exportApproachGuid";

            public const string CopyPasteCorrelationGuid = "copyPasteCorrelationGuid";

        }

        #endregion



        #region Events



        /// <summary>
        /// Raised through NotifyProgress; while CreateVideoAsset(CreateReason) runs, the recording
        /// editor's progress reports are relayed here.
        /// </summary>
        public event ProgressCancelEventHandler Progress;



        public void NotifyProgress(ProgressCancelEventArgs args)

        {

            // Copying the delegate to a local first means a handler removed between the null check
            // and the call cannot cause a null invocation.
            var handler = Progress;

            if (handler != null)

            {

                handler(args);

            }

        }



        /// <summary>
        /// Subscribed to the recording editor's Progress only for the duration of
        /// CreateVideoAsset(CreateReason), and removed again in its finally block.
        /// </summary>
        void editor_Progress(ProgressCancelEventArgs args)

        {

            NotifyProgress(args);

        }



        #endregion



        /// <summary>
        /// Cache of the resolved recording; it is not serialized, so only
        /// Model.Properties.RecordingId persists, and the Recording getter rebuilds the cache from
        /// it after loading.
        /// </summary>
        [NonSerialized] private IRecording recording;



        protected FlashbackVideo(TModel model)

            : base(model)

        {

        }



        protected FlashbackVideo(SerializationInfo info, StreamingContext context)

            : base(info, context)

        {

        }



        /// <summary>
        /// The base slide initialization runs first; assigning Recording also writes its Guid into
        /// RecordingId, or clears the id when recording is null.
        /// </summary>
        internal void Initialize(ISlideBase slide, IRecording recording, bool showMouse)

        {

            base.Initialize(slide);



            ShowMouse = showMouse;

            Recording = recording;

        }



        public override Guid AssetLibraryAssetGuid

        {

            get { return Guid.Empty; }

        }



        /// <summary>
        /// Every asset GUID passed in is recorded on the calculator as a weak reference to this
        /// shape.
        /// </summary>
        protected override void AddAssetReference(IAssetUsageCalculator calculator, Guid assetGuid)

        {

            calculator.AddWeakReference(this, assetGuid);

        }



        /// <summary>

        ///   Get the current version of the export generator

        /// </summary>

        /// <remarks>If the generation is changed, it will cause the assets to be re-generated</remarks>

        private Guid CurrentExportApproachGuid

        {

            get { return new Guid("83343D8D-84B5-4894-AF8C-7E2076C10BB4"); }

        }





        /// <summary>
        /// Stored in the model and written only by ResetDirtyInformation, which sets it to
        /// CurrentExportApproachGuid after each successful export.
        /// </summary>
        private Guid ExportApproachGuid

        {

            get { return Model.Properties.ExportApproachGuid; }

            set { Model.Properties.ExportApproachGuid = value; }

        }



        /// <summary>
        /// True whenever the stored approach differs from the current one, which makes
        /// GetVideoAssetDirtyReason report ExportApproachChanged once the frame checks pass.
        /// </summary>
        private bool AssetExportApproachChanged

        {

            get { return ExportApproachGuid != CurrentExportApproachGuid; }

        }



        public override string PluralTriggerDescription

        {

            get { return Resources.TheVideos; }

        }



        protected override string DefaultTypeName

        {

            get { return Resources.TypeNameWithoutIdScreencast; }

        }



        /// <summary>
        /// The name comes from the linked recording whenever one resolves. The setter always writes
        /// to the base name, so a value set while a recording is linked is not what the getter
        /// returns.
        /// </summary>
        public override string Name

        {

            get

            {

                if (Recording != null)

                    return Recording.Name;

                return base.Name;

            }

            set { base.Name = value; }

        }



        /// <summary>
        /// A pass-through to the model; within this class it is only read and written by legacy
        /// deserialization.
        /// </summary>
        public Guid CopyPasteCorrelationGuid

        {

            get { return Model.Properties.CopyPasteCorrelationGuid; }

            set { Model.Properties.CopyPasteCorrelationGuid = value; }

        }



        /// <summary>
        /// Unlike StartFrame and EndFrame, the original frame bounds are written even when no
        /// recording is linked.
        /// </summary>
        public int OriginalStartFrame

        {

            get { return Model.Properties.OriginalStartFrame; }

            set { Model.Properties.OriginalStartFrame = value; }

        }



        public int OriginalEndFrame

        {

            get { return Model.Properties.OriginalEndFrame; }

            set { Model.Properties.OriginalEndFrame = value; }

        }



        /// <summary>
        /// Changing this value makes the video dirty, because GetVideoAssetDirtyReason compares it
        /// with LastActionStartFrame from the last export.
        /// </summary>
        public int StartFrame

        {

            get { return Model.Properties.StartFrame; }

            set

            {

                // While no recording resolves, writes are silently dropped; the getter still
                // returns the stored value.
                if (RecordingDetached)

                    return;

                if (Model.Properties.StartFrame != value)

                    Model.Properties.StartFrame = value;

            }

        }



        /// <summary>
        /// Follows the same rules as StartFrame; it is compared with LastActionEndFrame to detect
        /// an end-frame change.
        /// </summary>
        public int EndFrame

        {

            get { return Model.Properties.EndFrame; }

            set

            {

                if (RecordingDetached)

                    return;

                if (Model.Properties.EndFrame != value)

                    Model.Properties.EndFrame = value;

            }

        }



        /// <summary>
        /// The frames must be set before CreateVideoAsset, which renders exactly the StartFrame to
        /// EndFrame range. The thumbnail, size, timeline and frame rate are set afterwards, from
        /// the recording and from the MovieDuration that the export produced.
        /// </summary>
        public void Initialize(IFlashbackEditor editor, int startframe, int endframe)

        {

            StartFrame = startframe;

            EndFrame = endframe;



            CreateVideoAsset(CreateReason.NewlyCreated, editor);



            using (var image = editor.GetScreenshotFromFrame(StartFrame, false))

            {

                // The thumbnail is set only for a non-null image with non-zero width and height.
                // Any exception from SetThumbnail is caught and ignored, so initialization
                // continues without the thumbnail.
                if (image != null)

                {

                    if (image.Size.Width != 0)

                    {

                        if (image.Size.Height != 0)

                        {

                            try

                            {

                                SetThumbnail((Image) (Bitmap) image);

                            }

                            catch (Exception)

                            {

                            }

                        }

                    }

                }



            }



            // If no project is open, CreateSize is left unset, and its getter later falls back to
            // the slide size.
            if (ProjectFile.Current.Project != null)

                CreateSize = ProjectFile.Current.Project.Size;



            // The asset plays from its own start. The slide is only ever lengthened to fit the
            // movie, never shortened: a MovieDuration of 12000 on a slide of 8000 makes the slide
            // 12000.
            TimeLayerContext.AssetStartTime = 0;

            if (Slide != null && MovieDuration > Slide.Duration)

                Slide.Duration = MovieDuration;

            TimeLayerContext.Duration = MovieDuration;



            // This takes the frame rate from the recording, replacing the rate that
            // CreateVideoAsset may have taken from the generated file.
            FramesPerSecond = Recording.MovieFramesPerSecond;

        }



        /// <summary>
        /// Frames are converted to times through the recording. AssetStartTime is where playback
        /// begins inside the recording, StartTime is where the shape sits on the slide timeline,
        /// and Duration is the difference: if the frames map to 1000 and 3000, playback starts 1000
        /// into the recording and lasts 2000.
        /// </summary>
        public void UpdateVideoAsset(IFlashbackEditor editor, int startframe, int endframe, int contextStartTime = 0)

        {

            var startTime = Recording.FrameAsTime(startframe);

            var endTime = Recording.FrameAsTime(endframe);

            var duration = endTime - startTime;



            StartFrame = startframe;

            EndFrame = endframe;

            TimeLayerContext.AssetStartTime = startTime;

            TimeLayerContext.StartTime = contextStartTime;

            TimeLayerContext.Duration = duration;



            // Unlike Initialize, the screenshot is passed on without size checks, and the
            // thumbnail is marked as a capture.
            using (var image = editor.GetScreenshotFromFrame(StartFrame, false))

            {

                SetThumbnail(image);

                ThumbnailType = ThumbnailType.Capture;

            }



            // Because the frames are already updated, the regenerated movie covers the new range,
            // and ResetDirtyInformation then records those frames as exported.
            CreateVideoAsset(CreateReason.ActionFineTuning);

        }





        /// <summary>
        /// An empty stored size is replaced with the slide's size on first read and written back to
        /// the model, so reading this property needs a Slide.
        /// </summary>
        protected Size CreateSize
        {
            get
            {
                if (Model.Properties.CreateSize == Size.Empty)

                    Model.Properties.CreateSize.Value = Slide.Size;

                return Model.Properties.CreateSize;
            }

            set { Model.Properties.CreateSize.Value = value; }

        }



        /// <summary>
        /// Converts a frame span to milliseconds using floating-point division, truncated to an
        /// integer: frames 0 to 150 at 30 fps give 150 / 30 * 1000 = 5000.
        /// </summary>
        public int CalcVideoDuration(int startframe, int endframe)

        {

            return (int) ((endframe - startframe) / (float) Recording.MovieFramesPerSecond*1000);

        }



        /// <summary>
        /// The recording id is added only when the project is a Story and its Recordings contain
        /// that id. The lookup goes straight to the story and does not use the cached recording.
        /// </summary>
        public override IEnumerable<Guid> GetExtraDataGuids(IProject project)

        {

            var result = base.GetExtraDataGuids(project).ToList();



            var story = project as Storyline.Story;

            
            if (story != null && Model.Properties.RecordingId != Guid.Empty)
            {
                var r = story.Recordings.FindByGuid(Model.Properties.RecordingId);

                if (r != null)

                {

                    result.Add(Model.Properties.RecordingId);

                }

            }





            return result;

        }



        /// <summary>
        /// This answers only for the linked recording's Guid; any other guid returns null without
        /// consulting the base class.
        /// </summary>
        public override object GetExtraDataObject(Guid guid)

        {

            if (Recording != null && Recording.Guid == guid)

                return Recording;



            return null;

        }



        /// <summary>
        /// The base asset list is extended with every asset GUID the linked recording reports.
        /// </summary>
        public override List<Guid> GetAssetGuids()

        {

            var result = base.GetAssetGuids();

            if (Recording != null)

            {

                result.AddRange(Recording.GetAssetGuids());

            }

            return result;

        }



        /// <summary>
        /// Reading this goes through the Recording getter, so it can trigger the lazy lookup; it is
        /// true both when no id is stored and when the id is not found.
        /// </summary>
        public bool RecordingDetached

        {

            get { return (Recording == null); }

        }



        public IRecording Recording

        {

            // The lookup runs only when the project is a Story, nothing is cached and an id is
            // stored. A failed lookup leaves the cache null and is retried on the next read; once
            // a recording is cached, it is not checked against the id again.
            get

            {

                var project = Project as Story;

                if (project != null && recording == null)

                    if (Model.Properties.RecordingId != Guid.Empty)

                        recording = project.Recordings.FindByGuid(Model.Properties.RecordingId);

                return recording;

            }

            // This keeps RecordingId in step with the cache, so the link survives serialization.
            private set

            {

                recording = value;

                if (recording == null)

                    Model.Properties.RecordingId = Guid.Empty;

                else

                    Model.Properties.RecordingId = recording.Guid;

            }

        }



        /// <summary>
        /// Drives MouseCursorVisibility and is part of the generated file name, so changing it
        /// yields a differently named export.
        /// </summary>
        public bool ShowMouse

        {

            get { return Model.Properties.ShowMouse; }

            set { Model.Properties.ShowMouse = value; }

        }



        /// <summary>
        /// Passed to both GenerateFilename and GenerateMovie; subclasses override it to drop the
        /// recording's audio.
        /// </summary>
        protected virtual bool IgnoreAudio

        {

            get { return false; }

        }



        protected virtual bool IsBackgroundVideo

        {

            get { return false; }

        }



        public override bool IsVideo

        {

            get { return true; }

        }



        /// <summary>

        ///   Get the video asset that is actually rendered

        /// </summary>

        protected override IVideoAsset PublishedVideo

        {

            // Reading this property can render a movie, because CreatePublishedVideoAsset
            // regenerates a dirty asset first. It returns null when the asset is not an
            // IVideoAsset.
            get

            {

                CreatePublishedVideoAsset();

                return Asset as IVideoAsset;

            }

        }



        /// <summary>
        /// The first matching check wins, in the order missing asset, start frame, end frame,
        /// export approach: if both frames changed, the result is StartFrameChanged.
        /// </summary>
        private CreateReason GetVideoAssetDirtyReason()

        {

            CreateReason reason = CreateReason.None;

            if (AssetGuid == Guid.Empty)

                reason = CreateReason.NewlyCreated;

            else if (Model.Properties.LastActionStartFrame != StartFrame)

                reason = CreateReason.StartFrameChanged;

            else if (Model.Properties.LastActionEndFrame != EndFrame)

                reason = CreateReason.EndFrameChanged;

            else if (AssetExportApproachChanged)

                reason = CreateReason.ExportApproachChanged;

            return reason;

        }





        #region Overrides

        /// <summary>
        /// For the recording's asset GUID, dirtiness is decided by the frame and export-approach
        /// comparison instead of the base rules.
        /// </summary>
        public override bool AssetIsDirty(Guid assetGuid)

        {
            if (Recording != null)

                if (Recording.AssetGuid == assetGuid)

                    return GetVideoAssetDirtyReason() != CreateReason.None;



            return base.AssetIsDirty(assetGuid);

        }



        /// <summary>
        /// Reasons are logged through ToHumanReadableString. Within this class only None,
        /// NewlyCreated, StartFrameChanged, EndFrameChanged, ExportApproachChanged and
        /// ActionFineTuning are ever chosen.
        /// </summary>
        protected enum CreateReason

        {

            None,

            NewlyCreated,

            TimeLayerContextsChanged,

            ProjectSizeChanged,

            ZoomPanChanged,

            StartFrameChanged,

            EndFrameChanged,

            SizeChanged,

            ActionFineTuning,

            ZoomingAddedOrRemoved,

            ExportApproachChanged

        }



        #endregion



        /// <summary>
        /// After the base update, a GUID matching the recording's asset triggers regeneration when
        /// the shape is dirty.
        /// </summary>
        public override void UpdateForAsset(Guid assetGuid)

        {

            base.UpdateForAsset(assetGuid);

            if (Recording != null)

                if (Recording.AssetGuid == assetGuid)

                    CreatePublishedVideoAsset();

        }



        /// <summary>
        /// For capture use, a video stage object is flagged with CaptureAnimation; other stage
        /// object types are returned unchanged.
        /// </summary>
        protected override bwStageObject CreateStageObjectInstance(IPlayerService service, bwSlideBase slide)

        {

            var result = base.CreateStageObjectInstance(service, slide);

            if (ExportUse == ExportUse.Capture)

            {

                var movie = result as bwObjVideo;

                if (movie != null)

                    movie.CaptureAnimation = true;

            }



            return result;

        }



        protected override void CreatePublishedVideoAsset()

        {

            // Holding the editor's shared lock keeps two callers from generating at once; the
            // dirty check runs inside the lock, so a second caller sees the first caller's result.
            lock (RecordingEditor.EditLock)

            {

                if (RecordingDetached)

                    return;



                var reason = GetVideoAssetDirtyReason();

                if (reason == CreateReason.None)

                {

                    // When nothing changed but the asset is not loaded, it is fetched from the
                    // asset store by AssetGuid instead of being regenerated.
                    if (Asset == null && Assets != null)

                    {

                        // found the asset that had maybe been generated 

                        // however it was not stored into memory, store it in

                        // memory

                        Asset = Assets.FindAsset(AssetGuid);



                        Loggers.Capture.LogInformation(string.Format(

                            "Generating flashback video for slide '{0}' skipped because it already exists however it " +

                            "needed to be loaded from an asset into memory", Slide.Name), Array.Empty<object>());

                    }

                    else

                    {

                        Loggers.Capture.LogInformation(string.Format(

                            "Generating flashback video for slide '{0}' skipped because it already exists", Slide.Name), Array.Empty<object>());

                    }



                    return;

                }

                

                CreateVideoAsset(reason);

            }

        }



        private bool HasZoomPan

        {

            // True only when the slide supports zoom and pan and reports having it; a null slide
            // or a slide of another type gives false.
            get { return (Slide as IStorylineZoomPanSlideBase)?.HasZoomPan == true; }

        }



        private IZoomPanTime ZoomPan

        {

            get { return (Slide as IStorylineZoomPanSlideBase)?.ZoomPan; }

        }



        private string ZoomPanHash

        {

            // A missing zoom and pan gives an empty hash; otherwise the hash is the version of its
            // time layer contexts.
            get

            {

                var zpc = ZoomPan;

                if (zpc == null)

                    return string.Empty;

                return zpc.TimeLayerContexts.VersionHash;

            }

        }



        /// <summary>
        /// The editor session and the progress subscription are both undone in the finally block,
        /// even if generation throws. GenerateMovie opens its own nested session inside this one.
        /// </summary>
        private void CreateVideoAsset(CreateReason reason)

        {

            // attach to the recording editor and create a recording editing session.

            StoryFile.CurrentProject.RecordingEditor.Progress += editor_Progress;

            var session = StoryFile.CurrentProject.RecordingEditor.BeginUsingEditor(

                "FlashbackVideo: Create Video Asset", Recording);



            try

            {

                var editor = StoryFile.CurrentProject.RecordingEditor.Editor;

                CreateVideoAsset(reason, editor);

            }

            finally

            {

                StoryFile.CurrentProject.RecordingEditor.EndUsingEditor(session);

                StoryFile.CurrentProject.RecordingEditor.Progress -= editor_Progress;

            }

        }



        /// <summary>
        /// Production by default; overrides can return Capture, which changes the format settings
        /// and how stage objects are built.
        /// </summary>
        public virtual ExportUse ExportUse

        {

            get { return ExportUse.Production; }

        }



        private ExportFormat ExportFormat

        {

            get

            {

                // Both known uses export AVI; any other value gives None, and GenerateMovie then
                // returns null without calling the editor.
                switch (ExportUse)

                {
                    case ExportUse.Production:

                        return ExportFormat.Avi;
                    case ExportUse.Capture:

                        return ExportFormat.Avi;

                    default:

                        return ExportFormat.None;

                }
            }

        }



        public virtual int ExportQuality

        {

            get

            {

                // Production exports at quality 100, and every other use at 90.
                switch (ExportUse)

                {
                    case ExportUse.Production:

                        return 100;
                    case ExportUse.Capture:

                        return 90;

                    default:

                        return 90;

                }
            }

        }



        public virtual KeyFrameFrequency KeyFrameFrequency

        {

            get

            {

                // Production stores every frame as a key frame; all other uses keep key frames
                // only.
                switch (ExportUse)

                {
                    case ExportUse.Production:

                        return KeyFrameFrequency.EveryFrame;
                    case ExportUse.Capture:

                        return KeyFrameFrequency.KeyFramesOnly;

                    default:

                        return KeyFrameFrequency.KeyFramesOnly;

                }
            }

        }



        public override Size MaskSize
        {
            get
            {
                // Reports no mask when the mask equals the movie size or exceeds it in either
                // dimension. For an 800x600 movie, a mask of 640x480 is returned, while 800x600 or
                // 900x500 give Size.Empty. The setter stores the value unchanged.
                if (MovieSize == Model.Properties.MaskSize || (Model.Properties.MaskSize.Width > MovieSize.Width || Model.Properties.MaskSize.Height > MovieSize.Height))

                    return Size.Empty;

                return Model.Properties.MaskSize;
            }

            set { Model.Properties.MaskSize.Value = value; }

        }

        public virtual MouseCursorVisibility MouseCursorVisibility

        {

            // With ShowMouse the cursor is zoomed then magnified; otherwise it is hidden.
            get { return (ShowMouse ? MouseCursorVisibility.ZoomThenMagnify : MouseCursorVisibility.Hide); }

        }



        /// <summary>
        /// Renders the current StartFrame to EndFrame range with the current cursor, audio, format,
        /// key-frame and quality settings, labelled with the slide name, or an empty string when
        /// there is no slide. The session ends even if the editor throws.
        /// </summary>
        private MediaProperties GenerateMovie(string filepath, ExportFormat format, KeyFrameFrequency keyFrameFrequency,

            int quality)

        {

            // attach to the recording editor and create a recording editing session.

            var session = StoryFile.CurrentProject.RecordingEditor.BeginUsingEditor(

                "FlashbackVideo: Generate Content", Recording);

            try

            {

                var editor = StoryFile.CurrentProject.RecordingEditor.Editor;

                if (format != ExportFormat.None)

                    return editor.GenerateMovie(filepath, StartFrame, EndFrame, MouseCursorVisibility, IgnoreAudio,

                        format,

                        keyFrameFrequency, quality, Slide == null ? "" : Slide.Name);

                return null;

            }

            finally

            {

                StoryFile.CurrentProject.RecordingEditor.EndUsingEditor(session);

            }

        }



        protected virtual void CreateVideoAsset(CreateReason reason, IFlashbackEditor editor)

        {

            // The reason is logged first so that each regeneration can be traced to the check that
            // caused it.
            Loggers.Capture.LogInformation(string.Format(

                "Generating flashback video for slide '{0}' for the following reason: {1}", Slide.Name,

                reason.ToHumanReadableString()), Array.Empty<object>());



            // The supplied editor's movie size and every export setting feed the file name, so a
            // change in any of them produces a different path.
            var filepath = FlashbackVideoAssetHelper.GenerateFilename(UniqueKey, editor.MovieSize, StartFrame,

                EndFrame,

                ShowMouse, IgnoreAudio, ExportFormat, KeyFrameFrequency);



            var properties = GenerateMovie(filepath, ExportFormat, KeyFrameFrequency, ExportQuality);



            // If no file was produced, nothing is updated and the dirty information is left alone,
            // so the next check asks for generation again.
            if (File.Exists(properties.FullPath))
            {
                Asset = Project.Assets.CreateVideoAsset(properties.FullPath, null, null, null, true);

                // A failed import returns before the file is deleted and before the dirty state is
                // reset.
                if (Asset == null)

                    return;

                MovieSize = properties.MovieSize;

                // The crop size is stored as the mask; the MaskSize getter reports it as
                // Size.Empty if it matches or exceeds the movie size.
                MaskSize = properties.CropSize;

                MovieDuration = properties.Duration;



                Loggers.Capture.LogInformation(string.Format(

                    "CreateVideoAsset: Size = {0}, MovieSize = {1}, MaskSize = {2}, MovieDuration = {3}", Size, MovieSize,

                    MaskSize,

                    MovieDuration), Array.Empty<object>());



                // The frame rate is taken only when non-zero and rounded to a whole number: 29.97
                // becomes 30.
                if (FloatingPointHelper.NotEqual(properties.FrameRate, 0f))

                    FramesPerSecond = (int)Math.Round(properties.FrameRate);



                // Once the asset has been created, the generated file at this path is deleted.
                if (File.Exists(properties.FullPath))

                    File.Delete(properties.FullPath);



                // Recording the exported state makes GetVideoAssetDirtyReason return None until
                // the frames or the export approach change again.
                ResetDirtyInformation();

                MakeDirty(false);
            }
        }



        /// <summary>
        /// Snapshots the slide size, shape size, context and zoom-pan hashes, zoom-pan presence,
        /// frames and export approach. Within this class, only the two frames and the export
        /// approach are read back. The method needs Slide and its Project to be set.
        /// </summary>
        public void ResetDirtyInformation()

        {

            Model.Properties.LastExportSlideSize.Value = Size.Round(Slide.Project.Size);

            Model.Properties.LastExportSize.Value = Size.Round(Size);

            Model.Properties.LastContextHash = TimeLayerContexts.VersionHash;

            Model.Properties.LastZoomPanHash = ZoomPanHash;

            Model.Properties.LastHadZoomPan = HasZoomPan;

            Model.Properties.LastActionStartFrame = StartFrame;

            Model.Properties.LastActionEndFrame = EndFrame;

            ExportApproachGuid = CurrentExportApproachGuid;

        }



        protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c,

            StreamingContext context)

        {

            // The base class gets first claim on each entry. Each helper below reads the entry
            // into the given model property when its key matches and returns true, which ends the
            // chain. An entry matching no key returns false.
            if (base.LegacySetObjectData(entry, c, context))

                return true;

            if (Serialization.GetBoolean(entry, c, SerializationConstants.ShowMouse, Model.Properties.ShowMouse))

                return true;

            if (Serialization.GetGuid(entry, c, SerializationConstants.RecordingId, Model.Properties.RecordingId))

                return true;

            if (Serialization.GetString(entry, c, SerializationConstants.LastZoomPanHash, Model.Properties.LastZoomPanHash))

                return true;

            if (Serialization.GetBoolean(entry, c, SerializationConstants.LastHadZoomPan, Model.Properties.LastHadZoomPan))

                return true;

            if (Serialization.GetString(entry, c, SerializationConstants.LastContextHash,

                Model.Properties.LastContextHash))

                return true;

            if (Serialization.GetSize(entry, c, SerializationConstants.LastExportSlideSize,

                Model.Properties.LastExportSlideSize))

                return true;

            if (Serialization.GetSize(entry, c, SerializationConstants.LastExportSize,

                Model.Properties.LastExportSize))

                return true;

            if (Serialization.GetSize(entry, c, SerializationConstants.MaskSize,

                Model.Properties.MaskSize))

                return true;

            if (Serialization.GetInt32(entry, c, SerializationConstants.StartFrame,

                Model.Properties.StartFrame))

                return true;

            if (Serialization.GetInt32(entry, c, SerializationConstants.EndFrame,

                Model.Properties.EndFrame))

                return true;

            if (Serialization.GetInt32(entry, c, SerializationConstants.OriginalStartFrame,

                Model.Properties.OriginalStartFrame))

                return true;

            if (Serialization.GetInt32(entry, c, SerializationConstants.OriginalEndFrame,

                Model.Properties.OriginalEndFrame))

                return true;

            if (Serialization.GetInt32(entry, c, SerializationConstants.LastActionStartFrame,

                Model.Properties.LastActionStartFrame))

                return true;

            if (Serialization.GetInt32(entry, c, SerializationConstants.LastActionEndFrame,

                Model.Properties.LastActionEndFrame))

                return true;

            if (Serialization.GetSize(entry, c, SerializationConstants.CreateSize,

                Model.Properties.CreateSize))

                return true;

            if (Serialization.GetGuid(entry, c, SerializationConstants.ExportApproachGuid,

                Model.Properties.ExportApproachGuid))

                return true;

            if (Serialization.GetGuid(entry, c, SerializationConstants.CopyPasteCorrelationGuid,

                Model.Properties.CopyPasteCorrelationGuid))

                return true;



            return false;

        }

    }

}
