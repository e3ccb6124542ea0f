/*
 * Shows a trimmed frame range of a screen recording as a video shape: the shape keeps the
 * recording by guid plus a start and end frame, renders that range to an MP4 file through the
 * project's shared recording editor, imports the file as a video asset and then deletes the file.
 * Reading PublishedVideo or calling UpdateForAsset goes through CreatePublishedVideoAsset, which,
 * under the editor lock, compares the current frame range and export-approach guid with the
 * snapshot ResetDirtyInformation took after the last successful render, and renders again only
 * when one of them differs. Initialize(editor, start, end) sets up a new shape and renders it
 * once; UpdateVideoAsset re-trims an existing one and re-renders. All private state travels three
 * ways, through the copy constructor, the XML pair and the SerializationInfo pair, and these three
 * must be kept in step when a field is added.
 */
using Zaldaren;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using ElbeLia.Capture;
using ElbeLia.Capture.Recording;
using Zaldaren.Capture.Recording;
using Zaldaren.Diagnostics;
using Zaldaren.Drawing;
using Zaldaren.Windows;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Design;
using Zaldaren.Design.Ai;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Enums;
using ElbeLia.Slides;
using Zaldaren.Model;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Capture.Interfaces;
using ElbeLia.Properties;
using ElbeLia.Timeline.Model;
using Zaldaren.Video;
using Zaldaren.Video.Design;

using Microsoft.Extensions.Logging;
using XElement = System.Xml.Linq.XElement;
using XName = System.Xml.Linq.XName;
using XAttribute = System.Xml.Linq.XAttribute;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Transitions;
using static Zaldaren.Design.Assets;
using Zaldaren.Drawing.Imaging;
using ElbeLia.Properties.CaptureResources;

namespace ElbeLia.Shapes
{
    /// <summary>
    /// Binary serialization goes through GetObjectData and SetObjectData below, and XML through
    /// CreateXElement and ReadXElement; both pairs write the same set of private fields.
    /// </summary>
    [Serializable]
    public class FlashbackVideo : Zaldaren.Design.Shapes.Controls.Video, IFlashbackVideoShape
    {
        /// <summary>
        /// The reason is handed to the two-argument CreateVideoAsset, which here uses it only in
        /// its log line; overrides receive it as well. GetVideoAssetDirtyReason can only yield
        /// None, NewlyCreated, StartFrameChanged, EndFrameChanged or ExportApproachChanged;
        /// Initialize passes NewlyCreated and UpdateVideoAsset passes ActionFineTuning.
        /// </summary>
        protected enum CreateReason
        {
            /// <summary>
            /// None means the current asset still matches the snapshot, so
            /// CreatePublishedVideoAsset renders nothing.
            /// </summary>
            None = 0,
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

        /// <summary>
        /// Element name this shape is written under in the XML form.
        /// </summary>
        public const string LocalName = "flashVid"; 
        protected override XName XName { get { return LocalName; } }

        

        /// <summary>
        /// Defaults for a new shape: playback starts from a trigger and player controls are hidden.
        /// </summary>
        public override void Initialize(ISlideBase slide)
        {
            base.Initialize(slide);
            Play = PlayMovie.FromTrigger;            
            ShowControls = false;
            
            

            // Each initialization draws a new guid, whereas the copy constructor carries the
            // source's guid over, so copies share their original's correlation guid.
            CopyPasteCorrelationGuid = Guid.NewGuid();
        }

        /// <summary>
        /// Calls the base-level Initialize first so the defaults are in place before the mouse flag
        /// and recording are set; setting Recording also stores its guid in recordingid.
        /// </summary>
        internal void Initialize(ISlideBase slide, IRecording recording, bool showMouse)
        {
            Initialize(slide);
            ShowMouse = showMouse;
            Recording = recording;
        }

        /// <summary>
        /// Always Empty: the rendered video is not tied to an asset-library entry.
        /// </summary>
        public override Guid AssetLibraryAssetGuid
        {
            get { return Guid.Empty; }
        }

        /// <summary>
        /// Reports each asset guid handed in to the calculator as a weak reference held by this
        /// shape.
        /// </summary>
        protected override void AddAssetReference(IAssetUsageCalculator calculator, Guid assetGuid)
        {
            calculator.AddWeakReference(this, assetGuid);
        }

        /// <summary>
        /// ResetDirtyInformation copies this value into exportApproachGuid after every successful
        /// render; whenever the two differ, GetVideoAssetDirtyReason returns ExportApproachChanged.
        /// Changing this constant therefore makes every saved shape whose frames are unchanged
        /// render again on its next publish.
        /// </summary>
        private Guid currentExportApproachGuid = new Guid("83343D8D-84B5-4894-AF8C-7E2076C10BB4");
        /// <summary>
        /// Approach guid of the last successful render; it stays Empty until the first render, so a
        /// new shape counts as changed.
        /// </summary>
        private Guid exportApproachGuid = Guid.Empty;


        /// <summary>
        /// Copied by the copy constructor and persisted by both serialization paths; it is only
        /// changed by Initialize or by the public setter.
        /// </summary>
        private Guid copyPasteCorrelationGuid = Guid.Empty;
        /// <summary>
        /// The original frame pair is only stored, copied and persisted here; callers set it.
        /// </summary>
        private int originalStartFrame;
        private int originalEndFrame;
        /// <summary>
        /// Current trimmed range in recording frames; it feeds the filename, GenerateMovie and the
        /// dirty check.
        /// </summary>
        private int startframe = 0;
        private int endframe = 0;
        /// <summary>
        /// Frame range at the last successful render; starting at -1 makes a shape that has never
        /// rendered differ from any non-negative range.
        /// </summary>
        private int lastActionStartFrame = -1;
        private int lastActionEndFrame = -1;
        /// <summary>
        /// These snapshot values are recorded by ResetDirtyInformation and written by both
        /// serialization paths.
        /// </summary>
        private string lastZoomPanHash = String.Empty;
        private string lastContextHash = String.Empty;
        private Size lastExportSlideSize = System.Drawing.Size.Empty;
        private Size lastExportSize = System.Drawing.Size.Empty;
        /// <summary>
        /// Empty means not yet known; the CreateSize getter then fills it from the slide.
        /// </summary>
        private Size createSize = System.Drawing.Size.Empty;
        /// <summary>
        /// Raw crop size from the last render; the MaskSize getter filters it before returning it.
        /// </summary>
        private Size maskSize = System.Drawing.Size.Empty;
        /// <summary>
        /// recordingid is the persisted link; recording is a cache the Recording getter fills
        /// lazily from the project.
        /// </summary>
        private Guid recordingid;
        private IRecording recording;

        private bool showMouse;
        
        private bool lastHadZoomPan;

        #region Constructor

        public FlashbackVideo()
        {
        }

        /// <summary>
        /// Copies every private field except the cached recording object; the copy therefore
        /// resolves its recording again from recordingid the first time Recording is read inside a
        /// Story project.
        /// </summary>
        public FlashbackVideo(FlashbackVideo other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
            this.showMouse = other.showMouse;
            this.recordingid = other.recordingid;
            this.lastZoomPanHash = other.lastZoomPanHash;
            this.lastHadZoomPan = other.lastHadZoomPan;
            this.lastContextHash = other.lastContextHash;
            this.lastExportSlideSize = other.lastExportSlideSize;
            this.lastExportSize = other.lastExportSize;
            this.lastActionStartFrame = other.lastActionStartFrame;
            this.lastActionEndFrame = other.lastActionEndFrame;
            this.startframe = other.startframe;
            this.endframe = other.endframe;
            this.originalStartFrame = other.originalStartFrame;
            this.originalEndFrame = other.originalEndFrame;
            this.createSize = other.createSize;
            this.maskSize = other.maskSize;
            this.exportApproachGuid = other.exportApproachGuid;
            this.copyPasteCorrelationGuid = other.copyPasteCorrelationGuid;
        }


        public FlashbackVideo(XElement xelement, IXContext context)
            : base(xelement, context)
        {
        }

        #endregion

        private Guid CurrentExportApproachGuid
        {
            get { return currentExportApproachGuid; }
        }

        private Guid ExportApproachGuid
        {
            get { return exportApproachGuid; }
            set { exportApproachGuid = value; }
        }

        /// <summary>
        /// True for a new shape (Empty against the constant) and after the constant changes, until
        /// the next render.
        /// </summary>
        private bool AssetExportApproachChanged
        {
            get { return ExportApproachGuid != CurrentExportApproachGuid; }
        }

        public override string PluralTriggerDescription
        {
            get { return ElbeLia.Properties.CaptureResources.Resources.TheVideos; }
        }

        protected override string DefaultTypeName
        {
            get { return ElbeLia.Properties.CaptureResources.Resources.TypeNameWithoutIdScreencast; }
        }

        /// <summary>
        /// The recording's name wins whenever the recording can be resolved, so while it is
        /// attached a name set here is stored in the base class but not returned.
        /// </summary>
        public override string Name
        {
            get
            {
                if (this.Recording != null)
                {
                    return this.Recording.Name;
                }

                return base.Name;
            }
            set { base.Name = value; }
        }

        public Guid CopyPasteCorrelationGuid
        {
            get { return copyPasteCorrelationGuid; }
            set { copyPasteCorrelationGuid = value; }
        }
       
        public int OriginalStartFrame
        {
            get { return originalStartFrame; }
            set { originalStartFrame = value; }
        }

        public int OriginalEndFrame
        {
            get { return originalEndFrame; }
            set { originalEndFrame = value; }
        }

        /// <summary>
        /// Writes are dropped silently while no recording is resolvable; reading RecordingDetached
        /// may trigger the lazy lookup. ReadXElement and SetObjectData write the field directly, so
        /// loading does not depend on the recording.
        /// </summary>
        public int StartFrame
        {
            get { return startframe; }
            set
            {
                if (this.RecordingDetached)
                {
                    return;
                }
            
                if (startframe != value)
                {
                    startframe = value;                    
                }
            }
        }

        public int EndFrame
        {
            get { return endframe; }
            set
            {  
                if (this.RecordingDetached)
                {
                    return;
                }
                
                if (endframe != value)
                {
                    endframe = value;                    
                }
            }
        }
        /// <summary>
        /// Order matters: the frames are set first because the render uses them for its filename
        /// and range, and the render sets MovieDuration, which the steps after it use. If the
        /// recording is not resolvable, the frame setters ignore the values.
        /// </summary>
        public void Initialize(IFlashbackEditor editor, int startframe, int endframe)
        {
            StartFrame = startframe;
            EndFrame = endframe;

            // Uses the editor passed in directly, so this path does not subscribe to editor
            // progress the way the one-argument overload does.
            CreateVideoAsset(CreateReason.NewlyCreated, editor);

            // Thumbnail is taken from the first frame; a null or zero-width or zero-height image
            // is skipped, and exceptions from SetThumbnail are swallowed so a failed thumbnail
            // does not undo the render.
            using (BitmapWrapper image = editor.GetScreenshotFromFrame(StartFrame))
            {
                if (image != null && image.Size.Width != 0 && image.Size.Height != 0)
                {
                    try
                    {
                        this.SetThumbnail((Bitmap) image);
                    }
                    catch (Exception)
                    {
                        //do nothing if an exception is thrown
                    }
                }
            }

            // Without a project, CreateSize stays as it is and the getter falls back to the slide
            // size on first read.
            if (ProjectFile.Current.Project != null)
            {
                CreateSize = ProjectFile.Current.Project.Size;
            }

            TimeLayerContext.AssetStartTime = 0;
            // The slide is only lengthened, never shortened: for example, with a MovieDuration of
            // 12000 and a slide Duration of 10000, the slide becomes 12000, while a 5000 movie
            // leaves it at 10000.
            if (Slide != null && MovieDuration > Slide.Duration)
            {
                Slide.Duration = MovieDuration;
            }
            TimeLayerContext.Duration = MovieDuration;

            // This runs after the render, so it replaces any rate CreateVideoAsset took from the
            // rendered file with the recording's own rate.
            FramesPerSecond = Recording.MovieFramesPerSecond;
        }

        
        /// <summary>
        /// Frames are converted to times with Recording.FrameAsTime: the asset start is the time of
        /// startframe, and the duration is the end time minus that. For example, with a mapping of
        /// 30 frames per second in milliseconds, frames 60 to 150 give an asset start of 2000 and a
        /// duration of 3000. contextStartTime sets the layer's own StartTime, which is 0 by
        /// default.
        /// </summary>
        public void UpdateVideoAsset(IFlashbackEditor editor, int startframe, int endframe, int contextStartTime = 0)
        {
            int assetstarttime = Recording.FrameAsTime(startframe);
            int duration = Recording.FrameAsTime(endframe) - assetstarttime;

            StartFrame = startframe;
            EndFrame = endframe;

            TimeLayerContext.AssetStartTime = assetstarttime;
            TimeLayerContext.StartTime = contextStartTime;
            TimeLayerContext.Duration = duration;

            // Unlike Initialize, the thumbnail is always replaced here and marked Custom.
            using (BitmapWrapper image = editor.GetScreenshotFromFrame(StartFrame))
            {
                this.SetThumbnail((Bitmap) image);
                this.ThumbnailType = ThumbnailType.Custom;
            }

            // Goes through the one-argument overload, which opens an editor session and forwards
            // progress.
            CreateVideoAsset(CreateReason.ActionFineTuning);
        }

        /// <summary>
        /// The first read while the field is Empty caches the slide's size, so resizing the slide
        /// later does not change the value unless it is set explicitly.
        /// </summary>
        protected Size CreateSize
        {
            get
            {
                if (createSize == System.Drawing.Size.Empty)
                {
                    createSize = Slide.Size;
                }

                return createSize;
            }
            set { createSize = value; }
        }

        /// <summary>
        /// Frame count divided by the recording's frame rate, times 1000, truncated toward zero:
        /// frames 0 to 95 at 30 fps give 95 / 30 = 3.1667, so the result is 3166.
        /// </summary>
        public int CalcVideoDuration(int startframe, int endframe)
        {
            return (int) (((float) (endframe - startframe)/Recording.MovieFramesPerSecond)*1000);
        }

        /// <summary>
        /// Adds the recording guid only when the project is a Story that still contains that
        /// recording; it reads recordingid directly, so no lazy lookup happens here.
        /// </summary>
        public override IEnumerable<global::System.Guid> GetExtraDataGuids(IProject project)
        {
            List<Guid> ret = base.GetExtraDataGuids(project).ToList();

            Story story = project as Story;
            if (story != null && recordingid != Guid.Empty && story.Recordings.FindByGuid(recordingid) != null)
            {
                ret.Add(recordingid);
            }

            return ret;
        }

        /// <summary>
        /// Returns the recording only for its own guid, after resolving it through the Recording
        /// getter; any other guid gives null.
        /// </summary>
        public override object GetExtraDataObject(Guid guid)
        {
            if (Recording != null && Recording.Guid == guid)
            {
                return Recording;
            }
            return null;
        }

        /// <summary>
        /// Appends the recording's asset guids to the base list so they are counted as used by this
        /// shape.
        /// </summary>
        public override List<Guid> GetAssetGuids()
        {
            List<Guid> ret = base.GetAssetGuids();

            if (Recording != null)
            {
                ret.AddRange(Recording.GetAssetGuids());
            }

            return ret;
        }

        /// <summary>
        /// Reads the Recording getter, so checking this can itself resolve and cache the recording.
        /// </summary>
        public bool RecordingDetached
        {
            get { return Recording == null; }
        }


        /// <summary>
        /// The lookup runs only inside a Story project, only while the cache is null and only while
        /// a guid is stored; if the recording is not found, the cache stays null and the lookup
        /// repeats on the next read.
        /// </summary>
        public IRecording Recording
        {
            get
            {
                Story story = Project as Story;

                if (story != null && recording == null && recordingid != Guid.Empty)
                {
                    recording = story.Recordings.FindByGuid(recordingid) as IRecording;
                }
                return recording;
            }
            // Keeps recordingid in step with the object; assigning null clears the guid as well,
            // so the shape stays detached.
            private set
            {
                recording = value;
                if (recording == null)
                {
                    recordingid = Guid.Empty;
                    return;
                }

                recordingid = recording.Guid;
            }
        }

        public bool ShowMouse
        {
            get { return showMouse; }
            set { showMouse = value; }
        }

        /// <summary>
        /// Passed to both the filename and the render, so an override that ignores audio produces a
        /// file name distinct from the one with sound.
        /// </summary>
        protected virtual bool IgnoreAudio
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Virtual hook that returns false in this class.
        /// </summary>
        protected virtual bool IsBackgroundVideo
        {
            get { return false; }
        }

        public override bool IsVideo
        {
            get { return true; }
        }

        /// <summary>
        /// Reading this getter can render a whole video synchronously if the snapshot is stale; it
        /// yields null when Asset is not an IVideoAsset.
        /// </summary>
        protected override IVideoAsset PublishedVideo
        {
            get
            {                
                CreatePublishedVideoAsset();

                return this.Asset as IVideoAsset;
            }
        }

        /// <summary>
        /// The checks run in order and the first match wins: with AssetGuid Empty the result is
        /// NewlyCreated even if the frames also changed. Only when the asset exists, both frames
        /// equal the snapshot and the approach guid is current is the result None.
        /// </summary>
        private CreateReason GetVideoAssetDirtyReason()
        {
            CreateReason dirtyReason = CreateReason.None;

            if (AssetGuid == Guid.Empty)
            {
                dirtyReason = CreateReason.NewlyCreated;
            }
            else if (lastActionStartFrame != StartFrame)
            {
                dirtyReason = CreateReason.StartFrameChanged;
            }
            else if (lastActionEndFrame != EndFrame)
            {
                dirtyReason = CreateReason.EndFrameChanged;
            }            
            else if (AssetExportApproachChanged)
            {
                dirtyReason = CreateReason.ExportApproachChanged;
            }          

            return dirtyReason;
        }

        /// <summary>
        /// Answers for the recording's asset guid using the frame and approach snapshot; every
        /// other guid goes to the base class.
        /// </summary>
        public override bool AssetIsDirty(Guid assetGuid)
        {
            if (Recording != null && Recording.AssetGuid == assetGuid)
            {
                return GetVideoAssetDirtyReason() != CreateReason.None;
            }

            return base.AssetIsDirty(assetGuid);
        }

        /// <summary>
        /// The base class is updated first; CreatePublishedVideoAsset then checks dirtiness itself,
        /// so an unchanged shape only reloads or keeps its asset.
        /// </summary>
        public override void UpdateForAsset(Guid assetGuid)
        {
            base.UpdateForAsset(assetGuid);

            if (Recording != null && Recording.AssetGuid == assetGuid)
            {
                CreatePublishedVideoAsset();
            }
        }

        /// <summary>
        /// Only for SubFrame use, and only when the base produced a bwObjVideo, is CaptureAnimation
        /// switched on in the player object.
        /// </summary>
        protected override bwStageObject CreateStageObjectInstance(IPlayerService service, Zaldaren.Bridgewater.Player.Objects.bwSlideBase slide)
        {
            bwStageObject instance = base.CreateStageObjectInstance(service, slide);

            if (ExportUse == ExportUse.SubFrame)
            {
                var video = instance as bwObjVideo;
                if (video != null)
                {
                    video.CaptureAnimation = true;
                }
            }

            return instance;
        }

        /// <summary>
        /// The lock on RecordingEditor.EditLock keeps the dirty check and the render together, so
        /// two callers cannot both see the asset as stale and render it twice. A detached shape
        /// returns without touching its asset.
        /// </summary>
        protected void CreatePublishedVideoAsset()
        {
            lock (RecordingEditor.EditLock)
            {
                if (RecordingDetached)
                {
                    return;
                }

                CreateReason dirtyReason = GetVideoAssetDirtyReason();

                // asset is still valid, do not need to create it.
                if (dirtyReason == CreateReason.None)
                {
                    // is asset null? Possibly because the project was just loaded.Fetch it from the assets.
                    if (Asset == null && this.Assets != null)
                    {
                        // When the snapshot is clean but the asset object is missing in memory, it
                        // is looked up by AssetGuid instead of being rendered again.
                        Asset = this.Assets.FindAsset(AssetGuid);
                        Loggers.Capture.LogInformation("Generating flashback video for slide '{SlideName}' skipped because it already exists however it needed to be loaded from an asset into memory", Slide.Name ?? string.Empty);
                    }
                    else
                    {
                        //do nothing asset is valid!
                        Loggers.Capture.LogInformation("Generating flashback video for slide '{SlideName}' skipped because it already exists", Slide.Name ?? string.Empty);
                    }

                    return;
                }

                // Passes the computed reason on; this overload opens the editor session.
                CreateVideoAsset(dirtyReason);
            }
        }

        /// <summary>
        /// False whenever the slide is not a zoom-pan slide.
        /// </summary>
        private bool HasZoomPan
        {
            get
            {
                IStorylineZoomPanSlideBase slide = Slide as IStorylineZoomPanSlideBase;
                return slide != null && slide.HasZoomPan;
            }
        }

        private IZoomPanTime ZoomPan
        {
            get
            {
                IStorylineZoomPanSlideBase slide = Slide as IStorylineZoomPanSlideBase;
                if (slide != null)
                {
                    return slide.ZoomPan;
                }

                return null;
            }
        }

        /// <summary>
        /// Version hash of the zoom-pan layer contexts, or an empty string when the slide has no
        /// zoom-pan; it is stored by ResetDirtyInformation.
        /// </summary>
        private string ZoomPanHash
        {
            get
            {
                if (ZoomPan != null)
                {
                    return ZoomPan.TimeLayerContexts.VersionHash;
                }

                return string.Empty;
            }
        }

        private void CreateVideoAsset(CreateReason reason)
        {
            // Progress is forwarded only for the length of this call; the finally block ends the
            // editor session and unsubscribes even when the render throws, so the handler is not
            // left attached to the shared editor.
            StoryFile.CurrentProject.RecordingEditor.Progress += editor_Progress;

            object id = StoryFile.CurrentProject.RecordingEditor.BeginUsingEditor("FlashbackVideo: Create Video Asset", Recording);
            try
            {
                IFlashbackEditor editor = StoryFile.CurrentProject.RecordingEditor.Editor;
                CreateVideoAsset(reason, editor);
            }
            finally
            {
                StoryFile.CurrentProject.RecordingEditor.EndUsingEditor(id);
                StoryFile.CurrentProject.RecordingEditor.Progress -= editor_Progress;
            }
        }

        /// <summary>
        /// Virtual; an override returning SubFrame changes the format, quality and key-frame
        /// settings below and also the player flag set in CreateStageObjectInstance.
        /// </summary>
        public virtual ExportUse ExportUse
        {
            get
            {
                return ExportUse.Video;
            }
        }

        /// <summary>
        /// Both Video and SubFrame map to MP4; any other ExportUse gives None, and GenerateMovie
        /// then returns null.
        /// </summary>
        private ExportFormat ExportFormat
        {
            get
            {
                ExportUse exportUse = this.ExportUse;

                switch (exportUse)
                {
                    case ExportUse.Video:
                    case ExportUse.SubFrame:
                        return ExportFormat.MP4;                         

                    default: // all other cases
                        return ExportFormat.None;
                }
            }
        }

        /// <summary>
        /// Video use renders at 100 while SubFrame and any other use render at 90.
        /// </summary>
        public virtual int ExportQuality
        {
            get
            {
                ExportUse exportUse = this.ExportUse;
                switch (exportUse)
                {
                    case ExportUse.Video:
                        // full quality since the video asset is used to generate the other
                        // formats.
                        return 100;                   
                    case ExportUse.SubFrame:
                    default:
                        return 90;
                }
            }
        }

        /// <summary>
        /// Video use puts a key frame every second; SubFrame and any other use get None.
        /// </summary>
        public virtual KeyFrameFrequency KeyFrameFrequency
        {
            get
            {
                ExportUse exportUse = this.ExportUse;
                switch (exportUse)
                {
                    case ExportUse.Video:
                        return KeyFrameFrequency.EverySecond; //more key frames less quality= about ten times the file size.
                   
                    case ExportUse.SubFrame:
                        //we need low frequency key frames otherwise we lose optimized animation layer players and fall
                        //back to large file sizes.
                        return KeyFrameFrequency.None;

                    default:
                        return KeyFrameFrequency.None;
                }
            }
        }


        /// <summary>
        /// Example with a 1280x720 movie: a mask of 1280x720 or 1300x600 returns Empty, while
        /// 1000x720 is returned unchanged. The setter stores any value, and the filter is applied
        /// only on read.
        /// </summary>
        public override Size MaskSize
        {
            get
            {
                //the mask size must be smaller than the actual movie size or otherwise its a fake mask
                if (this.MovieSize == this.maskSize || ((this.maskSize.Width > this.MovieSize.Width) || (this.maskSize.Height > this.MovieSize.Height)))
                {
                    return System.Drawing.Size.Empty;
                }

                return maskSize;
            }
            set { maskSize = value; }
        }

        /// <summary>
        /// Derived only from ShowMouse and passed to the render.
        /// </summary>
        public virtual MouseCursorVisibility MouseCursorVisibility
        {
            get {
                if (!ShowMouse)
                {
                    return MouseCursorVisibility.Hide;
                }

                return MouseCursorVisibility.Show;
            }
        }

        /// <summary>
        /// Returns null without generating anything when the format is None, which happens for
        /// any ExportUse other than Asset or AnimationLayer.
        /// </summary>
        private MediaProperties GenerateMovie(string filepath, ExportFormat format, KeyFrameFrequency keyFrameFrequency, int quality)
        {
            // Opens its own editor session, nested inside the one CreateVideoAsset(reason) may
            // already hold; the finally block ends it on every path, including the early return
            // for None.
            object id = StoryFile.CurrentProject.RecordingEditor.BeginUsingEditor("FlashbackVideo: Generate Content", Recording);
            try
            {
                IFlashbackEditor editor = StoryFile.CurrentProject.RecordingEditor.Editor;

                if (format == ExportFormat.None)
                {
                    return null;
                }

                // A missing slide gives an empty title instead of a null one.
                string movieTitle = Slide == null ? "" : Slide.Name;

                return editor
                    .GenerateMovie(
                                filepath,
                                StartFrame,
                                EndFrame,
                                MouseCursorVisibility,
                                IgnoreAudio,
                                format,
                                keyFrameFrequency,
                                quality,
                                movieTitle);
            }
            finally
            {
                StoryFile.CurrentProject.RecordingEditor.EndUsingEditor(id);
            }
        }

        /// <summary>
        /// The render takes its inputs from the current shape state. The file only counts as
        /// imported if it exists on disk, and it is deleted once the project has made an asset from
        /// it. Both early returns leave the snapshot untouched, so the same dirty reason is found
        /// again and the next publish tries again.
        /// </summary>
        protected virtual void CreateVideoAsset(CreateReason reason, IFlashbackEditor editor)
        {
            Loggers.Capture.LogInformation("Generating flashback video for slide '{SlideName}' for the following reason: {CreateReason}", Slide.Name ?? string.Empty, reason);

            ExportFormat exportFormat = ExportFormat;
            KeyFrameFrequency keyFrameFrequency = KeyFrameFrequency;

            // The filename is built from every input that changes the output (key, editor size,
            // range, mouse, audio, format, key frames), so renders with different settings do not
            // share a file name.
            string filename = FlashbackVideoAssetHelper.GenerateFilename(UniqueKey, editor.MovieSize, StartFrame, EndFrame, ShowMouse, IgnoreAudio, exportFormat, keyFrameFrequency);
            MediaProperties properties = GenerateMovie(filename, exportFormat, keyFrameFrequency, ExportQuality);

            // Success depends only on whether the rendered file exists.
            VideoImportResult imported = new VideoImportResult
            {
                Success = File.Exists(properties.FullPath),
                Video = new VideoImportAsset
                {
                    CompressedOnInsert = true,                    
                    OutputFilePath = properties.FullPath
                }
            };

            if (!imported.Success)
            {
                return;
            }

            // The new asset replaces the shape's current one before the null check, so a failed
            // creation leaves Asset null.
            Asset = (IAsset)Project.Assets.CreateVideoAsset(imported.Video);            
            if (Asset == null)
            {
                return;
            }

            // The crop size reported by the render becomes the stored mask; the MaskSize getter
            // filters it when it equals or exceeds the movie size.
            MovieSize = properties.MovieSize;
            MaskSize = properties.CropSize;
            MovieDuration = properties.Duration;

            Loggers.Capture.LogInformation("CreateVideoAsset: Size = {Size}, MovieSize = {MovieSize}, MaskSize = {MaskSize}, MovieDuration = {MovieDuration}", Size, MovieSize, MaskSize, MovieDuration);

            //FPS will be corrected here to whatever was used on the video
            if (properties.FrameRate != 0f)
            {
                // Fractional rates are rounded to the nearest integer: 29.97 becomes 30; a
                // reported rate of 0 keeps the previous value.
                FramesPerSecond = (int) Math.Round(properties.FrameRate);
            }


            //only clean up on success!
            if (File.Exists(properties.FullPath))
            {
                File.Delete(properties.FullPath);
            }

            // The snapshot is taken only after a successful import, which is what makes the next
            // dirty check return None.
            ResetDirtyInformation();
            MakeDirty(false);
        }

        /// <summary>
        /// Public: calling it without rendering marks the current state as already rendered, so a
        /// shape with an asset then reports None until the frames or the approach constant change.
        /// Slide and shape sizes are rounded to whole pixels before being stored.
        /// </summary>
        public void ResetDirtyInformation()
        {
            lastExportSlideSize = System.Drawing.Size.Round(Slide.Project.Size);
            lastExportSize = System.Drawing.Size.Round(Size);
            lastContextHash = this.TimeLayerContexts.VersionHash;
            lastZoomPanHash = ZoomPanHash;
            lastHadZoomPan = HasZoomPan;
            lastActionStartFrame = StartFrame;
            lastActionEndFrame = EndFrame;

            ExportApproachGuid = CurrentExportApproachGuid;
        }

        

        #region Video Asset Creation Progress Report - Helper Function

        /// <summary>
        /// Subscribed only during CreateVideoAsset(reason), so editor progress reaches this shape's
        /// Progress handlers only while it is rendering.
        /// </summary>
        private void editor_Progress(ProgressCancelEventArgs args)
        {
            NotifyProgress(args);
        }

        #endregion
       
        #region ReadXElement
        /// <summary>
        /// Everything specific to this shape goes into one child element named video; the attribute
        /// and child names here must match those ReadXElement reads.
        /// </summary>
        public override XElement CreateXElement(IXWriter writer)
        {
            XElement video = base.CreateXElement(writer);

            video.Add(new XElement("video",
                                          new XAttribute("showMouse", showMouse),
                                          new XAttribute("recId", recordingid),
                                          new XAttribute("zoomPanHash", lastZoomPanHash),
                                          new XAttribute("hadZoomPan", lastHadZoomPan),
                                          new XAttribute("ctxHash", lastContextHash),
                                          lastExportSlideSize.CreateXElement("expSldSz"),
                                          lastExportSize.CreateXElement("expSz"),
                                          new XAttribute("lastStart", lastActionStartFrame),
                                          new XAttribute("lastEnd", lastActionEndFrame),
                                          new XAttribute("start", startframe),
                                          new XAttribute("end", endframe),
                                          new XAttribute("origStart", originalStartFrame),
                                          new XAttribute("origEnd", originalEndFrame),
                                          createSize.CreateXElement("createSz"),
                                          maskSize.CreateXElement("maskSz"),
                                          new XAttribute("expG", exportApproachGuid),
                                          new XAttribute("copyG", copyPasteCorrelationGuid)));

            return video;
        }

        /// <summary>
        /// Fields are assigned directly, bypassing the frame setters' detached check and the
        /// Recording setter; the recording object is resolved later from recordingid. The video
        /// element and every non-string attribute must be present, because the explicit casts of a
        /// missing XAttribute to bool, int or Guid throw, whereas a missing string attribute reads
        /// as null.
        /// </summary>
        public override void ReadXElement(XElement xelement, IXContext context)
        {
            base.ReadXElement(xelement, context);

            XElement video = xelement.Element("video");

            showMouse = (bool) video.Attribute("showMouse");
            recordingid = (Guid)video.Attribute("recId");
            lastZoomPanHash = (string)video.Attribute("zoomPanHash");
            lastHadZoomPan = (bool) video.Attribute("hadZoomPan");
            lastContextHash = (string) video.Attribute("ctxHash");
            lastExportSlideSize = video.Element("expSldSz").ToSize();
            lastExportSize = video.Element("expSz").ToSize();
            lastActionStartFrame = (int)video.Attribute("lastStart");
            lastActionEndFrame = (int)video.Attribute("lastEnd");            
            startframe = (int)video.Attribute("start");
            endframe = (int)video.Attribute("end");
            originalStartFrame = (int)video.Attribute("origStart");
            originalEndFrame = (int)video.Attribute("origEnd");
            createSize = video.Element("createSz").ToSize();
            maskSize = video.Element("maskSz").ToSize();
            exportApproachGuid = (Guid)video.Attribute("expG");
            copyPasteCorrelationGuid = (Guid)video.Attribute("copyG");
        }

        #endregion

        #region Serialization Functions

        /// <summary>
        /// Serializable constructor uses the custom attributes to deserialize the object
        /// </summary>
        /// <param name="info">Serialization information</param>
        /// <param name="context">Streaming context</param>
        protected FlashbackVideo(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {            
        }

        /// <summary>
        /// The keys written here must match the names SetObjectData tests for; size values are
        /// stored as Size objects.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue("showMouse", showMouse);
            info.AddValue("recordingid", recordingid);
            info.AddValue("lastZoomPanHash", lastZoomPanHash); //what was the last zoompan hash for the video asset
            info.AddValue("lastHadZoomPan", lastHadZoomPan); //did the last video asset have zoompan?
            info.AddValue("lastContextHash", lastContextHash); //what was the last time contexts hash for the video asset
            info.AddValue("lastExportSlideSize", lastExportSlideSize); //what was the last exported slide size for the video asset
            info.AddValue("lastExportSize", lastExportSize); //what was the last exported size for the video asset
            info.AddValue("lastActionStartFrame", lastActionStartFrame);
            info.AddValue("lastActionEndFrame", lastActionEndFrame);                     
            info.AddValue("startframe", startframe);
            info.AddValue("endframe", endframe);            
            info.AddValue("originalStartFrame", originalStartFrame);
            info.AddValue("originalEndFrame", originalEndFrame);
            info.AddValue("createSize", createSize);
            info.AddValue("maskSize", maskSize);
            info.AddValue("exportApproachGuid", exportApproachGuid);
            info.AddValue("copyPasteCorrelationGuid", copyPasteCorrelationGuid);
        }

        /// <summary>
        /// Called once per serialized entry; it returns true as soon as the base class or one of
        /// the names below takes the entry, and false for a name none of them know, leaving that
        /// entry to the caller.
        /// </summary>
        protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            if (base.SetObjectData(entry, c, context))
            {
                return true;
            }

            if (Serialization.GetBoolean(entry, c, "showMouse", ref showMouse))
            {
                return true;
            }

            object v = null;
            // The guid is read as a raw value and cast, so the stored entry must hold a Guid.
            if ((v = Serialization.GetValue(entry, "recordingid")) != null)
            {
                this.recordingid = (Guid)v;
                return true;
            }

            if (Serialization.GetString(entry, c, "lastZoomPanHash", ref lastZoomPanHash))
            {
                return true;
            }

            if (Serialization.GetBoolean(entry, c, "lastHadZoomPan", ref lastHadZoomPan))
            {
                return true;
            }

            if (Serialization.GetString(entry, c, "lastContextHash", ref lastContextHash))
            {
                return true;
            }

            if ((v = Serialization.GetValue(entry, "lastExportSlideSize")) != null)
            {
                lastExportSlideSize = (Size)v; 
                return true;
            }

            if ((v = Serialization.GetValue(entry, "lastExportSize")) != null)
            {
                lastExportSize = (Size)v;
                return true;
            }

            if ((v = Serialization.GetValue(entry, "maskSize")) != null)
            {
                maskSize = (Size)v;
                return true;
            }
          
            if (Serialization.GetInt32(entry, c, "startframe", ref startframe))
            {
                return true;
            }

            if (Serialization.GetInt32(entry, c, "endframe", ref endframe))
            {
                return true;
            }

            if (Serialization.GetInt32(entry, c, "originalStartFrame", ref originalStartFrame))
            {
                return true;
            }

            if (Serialization.GetInt32(entry, c, "originalEndFrame", ref originalEndFrame))
            {
                return true;
            }

            if (Serialization.GetInt32(entry, c, "lastActionStartFrame", ref lastActionStartFrame))
            {
                return true;
            }

            if (Serialization.GetInt32(entry, c, "lastActionEndFrame", ref lastActionEndFrame))
            {
                return true;
            }
            
            if (Serialization.GetSize(entry, c, "createSize", ref createSize))
            {
                return true;
            }
            if (Serialization.GetGuid(entry, c, "exportApproachGuid", ref exportApproachGuid))
            {
                return true;
            }
            if (Serialization.GetGuid(entry, c, "copyPasteCorrelationGuid", ref copyPasteCorrelationGuid))
            {
                return true;
            }

            return false;
        }       
        
        #endregion

        /// <summary>
        /// Raised by NotifyProgress with the arguments the recording editor reports while this
        /// shape renders.
        /// </summary>
        public event ProgressCancelEventHandler Progress;

        /// <summary>
        /// Handlers are invoked synchronously on the thread that raised the editor's progress; with
        /// no subscribers, nothing happens.
        /// </summary>
        public void NotifyProgress(ProgressCancelEventArgs args)
        {
            if (this.Progress != null)
            {
                this.Progress(args);
            }
        }
    }
}
