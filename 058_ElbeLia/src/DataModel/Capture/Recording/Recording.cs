/*
 * Wraps a RecordingModel as a screen recording that a story can turn into video or simulation
 * slides, and keeps two lazily built caches in step with that model: per-frame cursor positions
 * and the project's cursor images. Cursor data is pulled from the recording editor one frame at a
 * time, de-duplicated against the cursor collection, and written to both the cache and the model.
 * Slide creation opens an editor session with BeginUsingEditor and always closes it in a finally
 * block. The recording also acts as an asset consumer: it links to one asset by Guid, and its
 * cursors carry their own asset references.
 */
using Zaldaren.Capture.DataModel.Recording;
using Zaldaren.Capture.Recording;
using Zaldaren.Collections;
using Zaldaren.Collections.Generic;
using Zaldaren.Configuration;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleModels;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.DataModel.Storyline.Recording;
using Zaldaren.Design;
using Zaldaren.Diagnostics;
using Zaldaren.Drawing;
using Zaldaren.Drawing.ExIcon;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Sdk;
using ElbeLia.Capture.Actions;
using ElbeLia.Capture.Actions.Controller;
using ElbeLia.Capture.Actions.Helper;
using ElbeLia.Capture.Actions.Interfaces;
using ElbeLia.Capture.Interfaces;
using ElbeLia.DataModel.Shapes;
using ElbeLia.Experiments;
using ElbeLia.ExStorylineShapes.Shapes;
using ElbeLia.Properties;
using ElbeLia.Shapes;
using ElbeLia.Slides;
using Zaldaren.Threading;
using Zaldaren.Timeline.Model;
using Microsoft.Extensions.Logging;
using Scientist;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using CaptureResources = ElbeLia.Properties.CaptureResources.Resources;
using RecordingCursorInfo = ElbeLia.Capture.Recording.RecordingCursorInfo;

namespace ElbeLia.DataModel.Capture.Recording
{
    /// <summary>
    /// Legacy binary data flows in through LegacySetObjectData, and XML is written by
    /// CreateXElement. Story must be set before any asset, slide-creation or name-id member is
    /// used.
    /// </summary>
    [Serializable]
    public sealed class Recording : RecordingBase<global::Zaldaren.DataModel.Storyline.Recording.RecordingModel>, IRecording
    {
        /// <summary>
        /// Handles one legacy serialization entry at a time. The base class gets first chance, then
        /// each known key is tried in turn; the first one that matches returns true, and false
        /// tells the caller the entry was not recognised.
        /// </summary>
        protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            if (base.LegacySetObjectData(entry, c, context))
            {
                return true;
            }

            if (entry.GetGuid(SerializationConstants.AssetGuid, c, Model.AssetGuid))
            {
                return true;
            }

            // Assigning through the property setters below rebuilds the matching model collection,
            // so legacy data ends up in the model as well as in the cache.
            var v = entry.GetValue(SerializationConstants.FrameToCursor);
            if (v != null)
            {
                FrameToCursor = (Dictionary<int, RecordingCursorInfo>)v;
                return true;
            }

            var cursors = entry.GetValue(SerializationConstants.Cursors);
            if (cursors != null)
            {
                Cursors = (IProjectCursors)cursors;
                return true;
            }

            if (entry.GetInt32(SerializationConstants.NameId, c, Model.NameId))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Caches over Model.Frames and Model.Cursors; null means the cache has not been built yet
        /// and is rebuilt on next read.
        /// </summary>
        private Dictionary<int, RecordingCursorInfo> frameToCursor;
        private IProjectCursors cursors;

        private Dictionary<int, RecordingCursorInfo> FrameToCursor {
            // Builds the cache from every RecordingFrameModel child, keyed by its Index.
            // ToDictionary throws if two frames share an index.
            get => frameToCursor ??= Model.Frames.ChildElements.OfType<RecordingFrameModel>().ToDictionary(
                child => (int)child.Index,
                child => new RecordingCursorInfo(child.CursorInfo.Location, child.CursorInfo.CursorId));

            // Replaces the model's frame list entirely rather than merging. A null value leaves an
            // empty frame list while the cache is null, so the next read rebuilds an empty
            // dictionary from that list.
            set {
                frameToCursor = value;
                Model.Frames = new();
                if (value != null)
                {
                    foreach (var item in value)
                    {
                        AppendFrame(item.Key, item.Value);
                    }

                }
            }
        }

        /// <summary>
        /// Writes only to the model, not to the cache; callers that add a new frame must also
        /// update FrameToCursor, as ExtractCursorFromMovie does.
        /// </summary>
        private void AppendFrame(int index, RecordingCursorInfo cursorInfo)
        {
            var frames = Model.Frames;
            var frame = new RecordingFrameModel
            {
                Index = index,
                CursorInfo = new() {
                    CursorId = cursorInfo.CursorId,
                    Location = new()  {
                        Value  = cursorInfo.Location
                    }
                }
            };
            frames.AppendChild(frame);
        }

        public Recording()
            : base(new RecordingModel())
        {
        }

        public Recording(RecordingModel model)
            : base(model)
        {
        }

        internal Recording(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Order matters here: SaveToAsset goes through Story.Assets, so Story has to be assigned
        /// after base initialisation and before the asset is created.
        /// </summary>
        private void Initialize(ScreenRecorder screenRecorder, IFlashbackEditor editor, IStory story, string name)
        {
            base.Initialize(screenRecorder, editor, name);
            Story = story;
            SaveToAsset();
        }

        public void Create(IStory story, ScreenRecorder screenRecorder, string name)
        {
            // Forwards the editor's progress to this recording's Progress event only while the
            // session is open. The finally block ends the session with the token from
            // BeginUsingEditor and unhooks the handler, even if Initialize throws.
            story.RecordingEditor.Progress += Create_Progress;
            object id = story.RecordingEditor.BeginUsingEditor("StartRecordingCommand: Insert Slides",
                                                                screenRecorder.Filename);
            try
            {
                IFlashbackEditor editor = story.RecordingEditor.Editor;
                Initialize(screenRecorder, editor, story, name);
            }
            finally
            {
                story.RecordingEditor.EndUsingEditor(id);
                story.RecordingEditor.Progress -= Create_Progress;
            }
        }

        /// <summary>
        /// Relays the editor's progress arguments unchanged so that subscribers to Progress see
        /// them.
        /// </summary>
        public void Create_Progress(ProgressCancelEventArgs args)
        {
            OnProgress(args);
        }

        public event ProgressCancelEventHandler Progress;

        private void OnProgress(ProgressCancelEventArgs args)
        {
            Progress?.Invoke(args);
        }

        /// <summary>
        /// An action's own capture rectangle wins; a null action or an empty rectangle falls back
        /// to the whole recording rectangle stored in the model.
        /// </summary>
        public Rectangle GetRecordingRectangle(IAction action)
        {
            if (action == null || action.RecordingRectangle == Rectangle.Empty)
            {
                return Model.Rectangle;
            }

            return action.RecordingRectangle;
        }

        /// <summary>
        /// Stored in the model; the getter casts the model value to int.
        /// </summary>
        public int NameId { get => (int)Model.NameId; set => Model.NameId = value; }

        /// <summary>
        /// Returns one more than the largest NameId in the story. For example, recordings with ids
        /// 2 and 5 give 6; no recordings, no story, or only ids of -1 give 1.
        /// </summary>
        public int GetNextNameId()
        {
            int id = -1;
            if (Story == null || Story.Recordings == null || Story.Recordings.Count == 0)
            {
                id = 1;
            }
            else
            {
                foreach (IRecording r in Story.Recordings)
                {
                    id = Math.Max(id, r.NameId);
                }

                // id is still -1 only if every recording reported -1 or less, so numbering then
                // starts at 1.
                id = id == -1 ? 1 : id + 1;
            }

            return id;
        }

        /// <summary>
        /// Scans every slide in every scene of the story. A recording slide counts only through its
        /// RecordingGuid and its shapes are not examined; on other slides, any video shape whose
        /// recording has this Guid counts. With no Story, the result is false.
        /// </summary>
        public bool UsedByProject {
            get {
                IStory story = Story;
                if (story != null)
                {
                    foreach (var scene in story.GetAllScenes())
                    {
                        foreach (var slide in scene.Slides)
                        {
                            if (slide is IStorylineRecordingSlide fbrs)
                            {
                                if (fbrs.RecordingGuid == Guid) { return true; }
                                continue;
                            }


                            foreach (var shape in slide.Shapes)
                            {
                                if (shape is IFlashbackVideoShape fbrs2)
                                {
                                    if (fbrs2.Recording != null && fbrs2.Recording.Guid == Guid) { return true; }
                                }
                            }
                        }
                    }
                }

                return false;
            }
        }


        /// <summary>
        /// Tells the owning story it has changed via MakeDirty whenever this recording changes
        /// owner.
        /// </summary>
        protected override void OnOwnerChanged(OwnerChangeEventArgs e)
        {
            base.OnOwnerChanged(e);
            Story?.MakeDirty(false);
        }

        public object Tag { get; set; }

        public IStory Story { get; set; }

        /// <summary>
        /// The getter lazily wraps the model's cursor collection.
        /// </summary>
        public IProjectCursors Cursors { get => cursors ??= new ProjectCursors(Model.Cursors);
            // A ProjectCursors value shares its model directly. Any other collection gets a fresh
            // model, and each of its items is copied into it, while the cache keeps the original
            // object. Null leaves an empty model, and the next read wraps that.
            private set {
                cursors = value;
                Model.Cursors = (value is ProjectCursors c) ? c.Model : new();
        
                if (value != null && value is not ProjectCursors)
                {
                    foreach (var item in value)
                        AppendCursor(item);
                }
            }
        }

        /// <summary>
        /// Copies id, Guids, the user-added flag and the hotspot coordinates into a new model
        /// element; the image itself is not copied here.
        /// </summary>
        private void AppendCursor(IProjectCursorImageInfo cursorImageInfo)
        {
            var cursors = Model.Cursors;
            var cursor = new global::Zaldaren.DataModel.Storyline.ProjectCursorImageInfoModel
            {
                Id = cursorImageInfo.Id,
                Guid = cursorImageInfo.Guid,
                VersionGuid = cursorImageInfo.VersionGuid,
                AddedByUser = cursorImageInfo.AddedByUser,
                Hotspot = new()
                {
                    X = cursorImageInfo.Hotspot.X,
                    Y = cursorImageInfo.Hotspot.Y,
                }
            };
            cursors.AppendChild(cursor);
        }

        /// <summary>
        /// Returns the cursor for a frame, computing and caching it on first request. Returns null
        /// if extraction fails; because nothing is cached in that case, a later call retries.
        /// </summary>
        public RecordingCursorInfo ExtractCursorFromMovie(IFlashbackEditor editor, int frame, IAction action = null)
        {
            RecordingCursorInfo cursorInfo = null;
            // Clamps the frame into the movie. With 100 frames, 150 becomes 99 and -3 becomes 0.
            frame = frame.Constrain(0, MovieFrames - 1);
            // Locking on this serialises reads and writes of the frame cache and the cursor
            // collection across threads.
            lock (this)
            {
                if (FrameToCursor.ContainsKey(frame))
                {
                    cursorInfo = FrameToCursor[frame];
                }
                else
                {
                    // Workaround for missing support for alpha channel in Flashback COM SDK
                    Point hotspot = editor.GetCursorHotspot(frame);
                    try
                    {
                        ICursorImageInfo cursorImageInfo = CreateCursorImageInfo(editor, frame, hotspot);

                        // Check the cache for existing copies of this image...
                        ICursorImageInfo folderInfo;
                        using (var image = cursorImageInfo.GetIcon())
                        {
                            // Identical images reuse one cursor entry, so many frames can share a
                            // single cursor id.
                            folderInfo = Cursors.FindCursor(image?.Image);
                            if (folderInfo == null)
                            {
                                folderInfo = cursorImageInfo;
                                // A new image is stored in the project's cursor set with the true
                                // flag, and its own id is used for this frame.
                                Cursors.Add(new ProjectCursorImageInfo(cursorImageInfo, true));
                            }
                            else
                            {
                                // We are duplicating an existing frame...
                                cursorImageInfo.Dispose();
                            }
                        }

                        // The editor reports the mouse relative to the capture area in physical
                        // pixels. Adding the area's physical origin gives a physical screen point,
                        // which is converted to logical units and then made relative to the area's
                        // logical origin.
                        Point mousePos = editor.GetCursorPosition(frame);
                        LogicalRect r = new LogicalRect(GetRecordingRectangle(action));
                        Point area = r.UnwrapPhysical().Location;
                        Point screen = r.UnwrapLogical().Location;

                        mousePos = ScreenDpi.TransformPhysicalToLogical(new Point(area.X + mousePos.X,
                                                                                  area.Y + mousePos.Y));
                        // If physical and logical coordinates coincide, an area at (200,100) and a
                        // mouse at (50,40) give (250,140), then (50,40) again after the
                        // subtraction.
                        mousePos = new Point(mousePos.X - screen.X, mousePos.Y - screen.Y);

                        cursorInfo = new RecordingCursorInfo(mousePos, folderInfo.Id);
                        // Cache and model are both updated so they stay consistent for later reads
                        // and for serialisation.
                        FrameToCursor[frame] = cursorInfo;
                        AppendFrame(frame, cursorInfo);
                    }
                    catch (Exception)
                    {
                        Loggers.Capture.LogInformation("Blueberry error fetching cursor image info");
                    }
                }
            }
            return cursorInfo;
        }

        /// <summary>
        /// Prefers a bitmap built from the frame's cursor handle and falls back to rendering the
        /// cursor from the frame when that returns null. Each call gets a new Guid.
        /// </summary>
        private static ICursorImageInfo CreateCursorImageInfo(IFlashbackEditor editor, int frame, Point hotspot)
        {
            var cursor = CreateCursorFromHandle(editor, frame);
            cursor ??= editor.CreateCursorFromFrame(frame);
            return new CursorImageInfo(cursor, hotspot, System.Guid.NewGuid());
        }

        /// <summary>
        /// The Try, View and Test variants differ only in the RecordingMode passed to
        /// CreateSimulation, which selects the training settings.
        /// </summary>
        public void CreateTrySlides(IProgress progress, IRecording recording, IScene scene)
        {
            CreateSimulation(progress, RecordingMode.Try, recording, scene);
        }

        public void CreateViewSlides(IProgress progress, IRecording recording, IScene scene)
        {
            CreateSimulation(progress, RecordingMode.View, recording, scene);
        }

        public void CreateTestSlides(IProgress progress, IRecording recording, IScene scene)
        {
            CreateSimulation(progress, RecordingMode.Test, recording, scene);
        }

        /// <summary>
        /// Makes one zoom-pan slide holding a single video shape that plays the whole recording.
        /// The feature flag decides which slide implementation is used.
        /// </summary>
        public void CreateVideoSlides(IProgress progress, IRecording recording, IScene scene, bool showMouse)
        {
            IStorylineZoomPanSlideBase slide;
            if (Features.ModelChangeSlides.IsAvailable())
            {
                slide = new Storyline.DataModel.Slides.exZoomPanSlideBase(scene.Slides);
            }
            else
            {
                slide = new Storyline.Slides.exZoomPanSlideBase(scene.Slides);
            }
            var sshape = ShapeFactory.Create<Storyline.DataModel.Shapes.FlashbackVideo>(shape =>
            {
                shape.Initialize(slide, this, showMouse);
            });

            // The proxy spans the full 0 to 1.0 range and, being a using declaration, stays active
            // until the method returns, after the editor session has ended.
            using var _sub = new ProgressReportingProxy(progress,
                                                        Story.RecordingEditor,
                                                        0,
                                                        1.0f,
                                                        true,
                                                        true);

            object id = Story.RecordingEditor.BeginUsingEditor("Create Video Slides", recording);
            try
            {
                IFlashbackEditor editor = Story.RecordingEditor.Editor;
                Size recordingSize = RecordingSize;
                SizeF slideSizeF = new(slide.Size.Width, slide.Size.Height);
                // The recording is scaled down only if it is wider or taller than the slide;
                // smaller recordings keep their native size.
                if (recordingSize.Width > slideSizeF.Width || recordingSize.Height > slideSizeF.Height)
                {
                    recordingSize = Size.Round(GetProperAspectSize(slideSizeF, recordingSize));
                }
                Rectangle d = new(0, 0, recordingSize.Width, recordingSize.Height);
                // Centres the video rectangle inside a rectangle the size of the slide.
                d = Rectangle.Round(new RectangleF(0, 0, slideSizeF.Width, slideSizeF.Height)).RelativeCenter(d);
                sshape.Location = d;
                sshape.Play = global::Zaldaren.DataModel.Enums.PlayMovie.Auto;
                sshape.Initialize(editor, sshape.Recording.StartFrame, sshape.Recording.EndFrame);
                // The slide's length is taken from the shape after it has been initialised over
                // the recording's start and end frames.
                slide.TotalDuration = sshape.Duration;
            }
            finally
            {
                Story.RecordingEditor.EndUsingEditor(id);
            }
        }

        /// <summary>
        /// Turns the recording's input events into actions and asks each publishable action to
        /// create its slides, all sharing masterGUID and the mode's training settings. A result
        /// slide is added at the end. Cancelling returns before the result slide is created, but
        /// the finally block still ends the editor session.
        /// </summary>
        private void CreateSimulation(IProgress progress, RecordingMode recordingMode, IRecording recording, IScene scene)
        {
            var masterGUID = System.Guid.NewGuid();
            ISlide firstSlide = null;
            bool firstSceneSlide = true;
            int iterations = 0;
            object id = null;
            var ts = Story.GetTrainingSettings(recordingMode);
            var recordingName = recording.Name;
            if (string.IsNullOrEmpty(recordingName))
            {
                progress.SetStatusMessage(CaptureResources.LoadingRecording);
            }
            else
            {
                progress.SetStatusMessage(string.Format(CaptureResources.LoadingX, recordingName));
            }

            // This proxy covers only the loading of the recording into the editor; per-action
            // proxies below report the slide-building part.
            using (var _sub = new ProgressReportingProxy(progress,
                                                        Story.RecordingEditor,
                                                        0,
                                                        1.0f,
                                                        true,
                                                        false))
            {
                id = Story.RecordingEditor.BeginUsingEditor("Create Simulation Slides", recording);
            }

            try
            {
                IFlashbackEditor editor = Story.RecordingEditor.Editor;
                var pre = new InputParser(this, editor);
                pre.Parse(InputEvents.Inputs,
                          InputEvents.RecordingFrameHandle,
                          InputEvents.RecordingControlsHandle,
                          BackgroundColorLookup);
                int n = pre.Actions.Count;
                if (n > 0)
                {
                    // The actions share the progress range from 20 to 100. With 4 actions, w is 20
                    // points each, so offsets are 20, 40, 60 and 80, and wp is 0.16 (each action's
                    // 20 percent share scaled by 0.8) as the sub-range weight.
                    float w = 80.0f / n;
                    float wp = (w / 100.0f);
                    wp = wp * 0.8f;
                    if ((w * n) > 100.0f)
                        w--;
                    int x = 20;
                    for (int h = 0; h < n; h++)
                    {
                        // The counter advances for skipped actions too, so a forced collection
                        // happens every third action, not every third slide.
                        iterations++;
                        if ((iterations % 3) == 0)
                        {
                            GC.Collect();
                        }

                        progress.SetStatusMessage(string.Format(CaptureResources.CreatingSlideXofX, h + 1, n));
                        if (progress.Cancelled)
                            return;

                        IAction action = pre.Actions[h];
                        // A window action in first position produces no slide.
                        if (action is IWindowAction && h == 0)
                            continue;

                        if (action.CanPublish(editor))
                        {
                            ISlide[] s = null;

                            // x keeps each offset from going below the previous one.
                            int offset = Math.Max(x, (20 + (int)(h * w)));
                            x = offset;
                            using (var _sub = new ProgressReportingProxy(progress,
                                                                        editor,
                                                                        offset,
                                                                        wp,
                                                                        true,
                                                                        false))
                            {
                                s = action.CreateSlide(this, editor, scene, masterGUID, ts, firstSlide);
                            }

                            if (s != null)
                            {
                                foreach (var sl in s)
                                {
                                    if (sl != null)
                                    {
                                        // Only the first slide this call creates gets a 750 ms
                                        // dissolve; every later slide has no transition and its
                                        // default duration.
                                        if (firstSceneSlide)
                                        {
                                            sl.Transition = global::Zaldaren.Design.Transitions.TransitionCreator.CreateTransition(global::Zaldaren.Design.Transitions.SlideTransition.Dissolve);
                                            sl.TransitionDuration = TimeSpan.FromMilliseconds(750.0);
                                            firstSceneSlide = false;
                                        }
                                        else {
                                            sl.Transition = global::Zaldaren.Design.Transitions.TransitionCreator.CreateTransition(global::Zaldaren.Design.Transitions.SlideTransition.None);
                                            sl.ResetTransitionDuration();
                                        }
                                        // Each slide is tied to this recording's asset, has its
                                        // resources released, and hides the layout's background
                                        // graphics.
                                        sl.UpdateForAsset(AssetGuid);
                                        sl.ReleaseResources();
                                        sl.HideBackgroundGraphics = true;
                                    }
                                }

                                if (s.Length > 0)
                                {
                                    // In Test and Try modes, the first slide of each action's
                                    // batch is tagged as a question layout if it has question
                                    // shapes, and as a test-slide layout otherwise.
                                    if (recordingMode == RecordingMode.Test ||
                                        recordingMode == RecordingMode.Try)
                                    {
                                        if (s[0].HasQuestionShapes) {
                                            s[0].LayoutSlideType = "Quiz Questions";
                                        }
                                        else {
                                            s[0].LayoutSlideType = "Test Slides";
                                        }
                                    }
                                }

                            }
                        }
                    }
                }

                // Runs after the loop, even when no action produced a slide.
                ActionShapeHelper.CreateResultSlide(scene, ts);
                progress.SetStatusMessage(CaptureResources.SlideGenerationComplete);
                progress.UpdateProgress(100);
                GC.Collect();
            }
            finally
            {
                Story.RecordingEditor.EndUsingEditor(id);
            }
        }

        #region Asset

        /// <summary>
        /// Stored in the model, so it survives serialisation even while the asset object is not
        /// resolved.
        /// </summary>
        public System.Guid AssetGuid => Model.AssetGuid;

        private IAsset asset;

        public IAsset Asset {
            get {
                // Resolved lazily from the story's assets. It stays null until a Story with an
                // asset collection is set; a failed lookup is not cached, so it is retried on the
                // next read.
                if (asset == null && Story != null && Story.Assets != null)
                {
                    asset = Story.Assets.FindAsset(AssetGuid);
                }

                return asset;
            }
            set {
                // The comparison goes through the getter, so it may first trigger the lazy lookup.
                // Setting null stores Guid.Empty in the model.
                if (Asset == value)
                {
                    return;
                }

                asset = value;
                Model.AssetGuid = asset?.Guid ?? Guid.Empty;
            }
        }

        /// <summary>
        /// Lists this recording's asset when it has one, followed by every cursor's assets;
        /// duplicates are not removed.
        /// </summary>
        public List<Guid> GetAssetGuids()
        {
            var guids = new List<Guid>();

            if (AssetGuid != Guid.Empty)
            {
                guids.Add(AssetGuid);
            }

            foreach (var item in Cursors)
            {
                guids.AddRange(item.GetAssetGuids());
            }

            return guids;
        }

        /// <summary>
        /// The recording is its own consumer "slide" but has no position: an empty index path, no
        /// containment in any scene or slide, and nothing to navigate to.
        /// </summary>
        string IAssetConsumerSlide.ConsumerSlideName => CaptureResources.Recording;

        public string ConsumerName => Name;

        public IndexPath IndexPath => IndexPath.Empty;

        public IAssetConsumerSlide ConsumerSlide => this;

        public bool IsContainedWithinScene(object scene)
        {
            return false;
        }

        public bool IsContainedWithinSlide(object slide)
        {
            return false;
        }

        void IAssetConsumer.Navigate()
        {
        }


        /// <summary>
        /// Swaps this recording's asset only if it is the one being replaced, but always passes the
        /// replacement on to the cursors, which may use it.
        /// </summary>
        public void ReplaceAsset(IReplacementAssetInfo replacementAssetInfo)
        {
            if (AssetGuid == replacementAssetInfo.OldAsset.Guid)
            {
                Asset = replacementAssetInfo.NewAsset;
            }

            Cursors.ReplaceAsset(replacementAssetInfo);
        }

        /// <summary>
        /// Calculates all of the assets that might be used by this recording
        /// </summary>
        /// <param name="calculator">The existing calculator</param>
        public void AddAssetReference(IAssetUsageCalculator calculator)
        {
            // Unlike GetAssetGuids, this registers AssetGuid even when it is empty.
            calculator.AddReference(this, AssetGuid);
            Cursors.AddAssetReference(calculator);
        }

        public void SaveToAsset(string filename)
        {
            // Creates the asset from the file, clearing its Source in the callback, and stores it
            // through the Asset setter so the model Guid is updated. Story must not be null.
            Asset = Story.Assets.CreateAsset(filename, mutableAsset => mutableAsset.Source = null, false);
        }

        public override void SaveToAsset()
        {
            SaveToAsset(FbrFilename);
        }

        /// <summary>
        /// Points FbrFilename at the asset's working copy. Returns false, leaving the filename
        /// unchanged, when there is no asset Guid, no Story, or the asset cannot be found.
        /// </summary>
        public override bool LoadFromAsset()
        {
            if (AssetGuid != Guid.Empty && Story != null && Asset != null)
            {
                FbrFilename = Asset.WorkingFilename;
                return true;
            }

            return false;
        }

        #endregion

        public System.Drawing.Rectangle CalcRecordingLocationToFitArea(System.Drawing.Size targetAreaSize)
        {
            // Fits a rectangle of the recording's size, placed at the origin, into a rectangle of
            // the target size starting at (0,0), using the drawing helper.
            return DrawingHelper.ShrinkRectangleToFit(new System.Drawing.Rectangle(0, 0, targetAreaSize.Width, targetAreaSize.Height), new System.Drawing.Rectangle(System.Drawing.Point.Empty, this.RecordingSize));
        }

        #region Helpers

        /// <summary>
        /// The native cursor handle belongs to this method. It is destroyed in the finally block
        /// even if conversion to a bitmap throws, so only the bitmap outlives the call.
        /// </summary>
        private static System.Drawing.Bitmap CreateCursorFromHandle(IFlashbackEditor editor, int frame)
        {
            nint c = editor.GetCursorAsHandle(frame);
            try
            {
                return IconHelper.IconToAlphaBitmap(c, false);
            }
            finally
            {
                Runtime.InteropServices.user32.DestroyCursor(c);
            }
        }

        /// <summary>
        /// Reads only the cache, so a frame that has not been extracted yet (or one outside the
        /// movie, since there is no clamping) yields (0,0). Reading FrameToCursor may build the
        /// cache from the model first.
        /// </summary>
        public void GetCursorPosition(int frame, out int x, out int y)
        {
            x = 0;
            y = 0;
            if (FrameToCursor.ContainsKey(frame))
            {
                Point p = FrameToCursor[frame].Location;
                x = p.X;
                y = p.Y;
            }
        }

        public override string ToString()
        {
            return Name;
        }

        public string GetDebugInfo()
        {
            // When no asset is resolved, the original filename is left blank rather than causing a
            // null access.
            return string.Format(@"{{ name: {0}, guid: {1}, assetGuid: {2}, originalFileName: {3} }}",
                                    Name,
                                    Guid,
                                    AssetGuid,
                                    Asset == null ? @"" : Asset.OriginalFilename);
        }

        #endregion

        /// <summary>
        /// The element returned is always the one the base class wrote. When the writer allows the
        /// screen-recordings experiment, a second recording of another type is built from that same
        /// element with an empty streaming context. Both recordings and the element are then handed
        /// to RecordingExperiment.Run.
        /// </summary>
        public override XElement CreateXElement(IXWriter writer, XName name = null)
        {
            var result = base.CreateXElement(writer, name);

            if (writer.CanRunExperiment(Features.ScientistScreenRecordings))
            {
                IRecording replacement;
                using (var context = new global::Zaldaren.Design.Document.EmptyStreamingContext())
                {
                    replacement = new Storyline.Capture.Recording.Recording(result, context);
                }
                RecordingExperiment.Run(this, replacement, result);
            }

            return result;
        }

        /// <summary>
        /// Key names for legacy serialized entries; changing them would stop LegacySetObjectData
        /// from recognising existing data.
        /// </summary>
        private static class SerializationConstants
        {
            public const string AssetGuid = "assetGuid";
            public const string FrameToCursor = "frameToCursor";
            public const string Cursors = "cursors";
            public const string NameId = "nameid";
        }

    }
}
