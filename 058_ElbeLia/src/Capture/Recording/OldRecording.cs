/*
 * Keeps one screen recording inside a story: it ties the recording to a stored asset, caches the
 * mouse cursor seen at each video frame, and turns the parsed input actions into slides. Create
 * comes first: it borrows the story's shared recording editor, passes that editor's progress on
 * through this object's Progress event, and saves the recording file as an asset. The slide
 * builders and ExtractCursorFromMovie read frames through that same editor, and each of them works
 * between a BeginUsingEditor and an EndUsingEditor call. Cursor images are kept once in the shared
 * Cursors set, while the per-frame map holds only positions and cursor ids. Both are written out
 * with the asset guid, in XML or in binary form.
 */
using Zaldaren;
using Zaldaren.Capture.Recording;
using Zaldaren.Collections;
using Zaldaren.Design;
using Zaldaren.Design.Transitions;
using Zaldaren.Diagnostics;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Package;
using Zaldaren.Resources;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Capture.Actions.Controller;
using ElbeLia.Capture.Actions.Helper;
using ElbeLia.Capture.Actions.Interfaces;
using ElbeLia.Capture.Interfaces;
using ElbeLia.Properties;
using ElbeLia.Shapes;
using ElbeLia.Slides;
using Zaldaren.Threading;
using Zaldaren.Timeline.Model;
using Zaldaren.Windows.Forms.Ribbon;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace ElbeLia.Capture.Recording
{
    /// <summary>Represents a screen recording with a producer.</summary>
    [Serializable]
    public sealed class OldRecording : RecordingBase, IRecording, IAssetConsumer, IAssetConsumerSlide
    {
        public const string LocalName = "rec";

        protected override XName XName => LocalName;

        private IStory story;
        private IProjectCursors cursors;

        /// <summary>
        /// Cache from video frame number to the cursor position and cursor id.
        /// ExtractCursorFromMovie fills it, and GetCursorPosition only reads it. After ReadXElement
        /// it can be null when the saved element has no frames.
        /// </summary>
        private Dictionary<int, RecordingCursorInfo> frameToCursor = new Dictionary<int, RecordingCursorInfo>();
        /// <summary>
        /// -1 marks a recording that has no name number yet. GetNextNameId uses the stored values
        /// to choose the next one.
        /// </summary>
        private int nameid = -1;

        private Guid assetGuid;
        /// <summary>
        /// Cached result of looking up assetGuid in the story's assets. It stays null until the
        /// Asset getter finds a match.
        /// </summary>
        private IAsset asset;

        public OldRecording()
        {
        }

        /// <summary>
        /// Copies the asset guid, the name id, and clones of the frame map and the cursor set.
        /// Story and the cached asset are left unset, so Asset is looked up again by guid once
        /// Story is assigned.
        /// </summary>
        public OldRecording(OldRecording other, CopyOptions copyOptions)
        {
            this.assetGuid = other.assetGuid;

            this.frameToCursor = ObjectCloner.CloneMember(other.frameToCursor, copyOptions);
            this.cursors = ObjectCloner.CloneMember(other.cursors, copyOptions);
            this.nameid = other.nameid;
        }

        public OldRecording(XElement xelement, IXContext context) : base(xelement, context)
        {
        }

        private void Initialize(ScreenRecorder screenRecorder, IFlashbackEditor editor, IStory story, string name)
        {
            base.Initialize(screenRecorder, editor, name);
            // Story has to be set before SaveToAsset runs, because SaveToAsset creates the asset
            // through Story.Assets.
            this.story = story;

            this.SaveToAsset();
        }

        public void Create(IStory story, ScreenRecorder screenRecorder, string name)
        {
            // The handler is attached before the editor is opened, so progress raised while the
            // file loads reaches listeners of this recording.
            story.RecordingEditor.Progress += new ProgressCancelEventHandler(this.Create_Progress);

            object id;
            try
            {
                id = story.RecordingEditor.BeginUsingEditor("StartRecordingCommand: Insert Slides", screenRecorder.Filename);
            }
            catch
            {
                // If the editor cannot be opened there is no id to release, so only the handler is
                // detached before the exception is rethrown.
                story.RecordingEditor.Progress -= new ProgressCancelEventHandler(this.Create_Progress);
                throw;
            }
            try
            {
                Zaldaren.Capture.Recording.IFlashbackEditor editor = story.RecordingEditor.Editor;
                this.Initialize(screenRecorder, editor, story, name);
            }
            finally
            {
                // Releases the editor and detaches the handler even when Initialize throws, so the
                // shared editor is not left held by this recording.
                story.RecordingEditor.EndUsingEditor(id);

                story.RecordingEditor.Progress -= new ProgressCancelEventHandler(this.Create_Progress);
            }
        }

        /// <summary>
        /// Handler attached to the editor's Progress event; it raises this recording's own Progress
        /// event with the same arguments.
        /// </summary>
        public void Create_Progress(ProgressCancelEventArgs args)
        {
            this.OnProgress(args);
        }

        public event ProgressCancelEventHandler Progress;

        private void OnProgress(ProgressCancelEventArgs args)
        {
            // Copies the delegate into a local first, so a handler removed between the null check
            // and the call does not cause a null call.
            ProgressCancelEventHandler progress = this.Progress;
            if (progress != null)
            {
                progress(args);
            }
        }

        /// <summary>Gets the recording rectangle currently being used to match up cursor coordinates. This
        /// may differ depending on whether action rectangle was provided.</summary>
        /// <param name="action">The action</param>
        /// <returns>recordingRectFromAction</returns>
        public Rectangle GetRecordingRectangle(IAction action)
        {
            Rectangle recordingRectFromAction;
            // A non-empty rectangle carried by the action takes priority. A null action, or one
            // with an empty rectangle, falls back to the recording's own recordingRect.
            if (action != null && !(action.RecordingRectangle == Rectangle.Empty))
            {
                recordingRectFromAction = action.RecordingRectangle;
            }
            else
            {
                recordingRectFromAction = recordingRect;
            }
            return recordingRectFromAction;
        }

        public int NameId
        {
            get { return nameid; }
            set { nameid = value; }
        }

        /// <summary>
        /// Returns one more than the highest NameId among the story's recordings, and at least 1.
        /// For example, ids 3, -1 and 5 give max 5 and then 6. If every recording still has -1, the
        /// result is Math.Max(1, 0) = 1. With no story or no recordings the result is 1.
        /// </summary>
        public int GetNextNameId()
        {
            var nextId = -1;
            if (this.Story?.Recordings == null || Story.Recordings.Count == 0)
            {
                nextId = 1;
            }
            else
            {
                foreach (IRecording r in this.Story.Recordings)
                {
                    nextId = Math.Max(nextId, r.NameId);
                }

                nextId = Math.Max(1, nextId + 1);
            }

            return nextId;
        }

        /// <summary>
        /// Gets a bool value indicating whether this cursorset is currently being used by the project.
        /// </summary>
        public bool UsedByProject
        {
            // Searches every scene and slide for a reference to this recording's Guid and stops at
            // the first match. It returns false when Story is null.
            get
            {
                if (this.Story != null)
                {
                    foreach (IScene s in this.Story.GetAllScenes())
                    {
                        foreach (ISlide slide in s.Slides)
                        {
                            // Recording slides are matched only by their RecordingGuid, and their
                            // shapes are not searched.
                            if (slide is IStorylineRecordingSlide rs)
                            {
                                if (rs.RecordingGuid == this.Guid)
                                {
                                    return true;
                                }
                            }
                            else
                            {
                                // Other slides count as users when one of their flashback video
                                // shapes points to a recording with the same Guid.
                                foreach (IShape shape in slide.Shapes)
                                {
                                    if ((shape is IFlashbackVideoShape fbvs) && (fbvs.Recording != null) && (fbvs.Recording.Guid == this.Guid))
                                    {
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
                return false;
            }
        }

        protected override void OnOwnerChanged(OwnerChangeEventArgs e)
        {
            base.OnOwnerChanged(e);

            ((IProject)this.Story)?.MakeDirty(false);
        }

        #region Xml serialization

        public override XElement CreateXElement(IXWriter writer)
        {
            var xelement = base.CreateXElement(writer);

            // LINQ to XML skips null content, so the projCursors element is simply left out when
            // there is no cursor set.
            xelement.Add(
                new XAttribute("assetGuid", this.assetGuid),
                this.cursors?.CreateXElement(writer, "projCursors"),
                new XAttribute("nameId", nameid));

            if (frameToCursor != null)
            {
                XElement framesElement = new XElement("frames");
                // Writes each cached frame as a frame element with its idx, and leaves out entries
                // whose value is null. The frames element is written even when the map is empty,
                // and then it reads back as an empty map rather than as null.
                foreach (var frame in frameToCursor.Where(frame => frame.Value != null))
                {
                    framesElement.Add(new XElement("frame",
                        new XAttribute("idx", frame.Key),
                        frame.Value.CreateXElement(writer)));
                }
                xelement.Add(framesElement);
            }

            ((IModelWriter)writer).AddMediaReference(this.assetGuid);

            return xelement;
        }

        public override void ReadXElement(XElement xelement, IXContext context)
        {
            base.ReadXElement(xelement, context);

            this.assetGuid = (Guid)xelement.Attribute("assetGuid");
            // Cursors become null when the element is missing, and the Cursors getter creates an
            // empty set later when it is needed.
            this.cursors = xelement.HasElement("projCursors") ? new ProjectCursors(xelement.Element("projCursors"), context) : null;
            // Older elements without a nameId read back as -1, the same as "no number yet".
            nameid = xelement.HasAttribute("nameId") ? (int)xelement.Attribute("nameId") : -1;

            if (xelement.HasElement("frames"))
            {
                var newValue = new Dictionary<int, RecordingCursorInfo>();
                foreach (var frame in xelement.Element("frames").Elements("frame"))
                {
                    // Each frame takes the first child element as its cursor info. Two frames with
                    // the same idx make Dictionary.Add throw.
                    newValue.Add((int)frame.Attribute("idx"), new RecordingCursorInfo(frame.Elements().FirstOrDefault(), context));
                }
                frameToCursor = newValue;
            }
            else
            {
                // A null map is valid: ExtractCursorFromMovie creates an empty map on demand, and
                // GetCursorPosition treats null as "no cached frame".
                frameToCursor = null;
            }
        }

        #endregion

        #region Binary serialization

        internal OldRecording(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            // These key names have to match the names tested in SetObjectData below, or the values
            // are not restored.
            info.AddValue("assetGuid", this.assetGuid);
            info.AddValue("frameToCursor", this.frameToCursor);
            info.AddValue("cursors", this.cursors);
            info.AddValue("nameid", this.nameid);
        }

        /// <summary>
        /// Called once for each stored entry. Each branch claims the entry whose name it recognises
        /// and returns true. Returning false leaves the entry unhandled by this class.
        /// </summary>
        protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            if (base.SetObjectData(entry, c, context))
                return true;
            else if (Serialization.GetGuid(entry, c, "assetGuid", ref assetGuid))
                return true;
            else
            {
                object value;

                if ((value = Serialization.GetValue(entry, "frameToCursor")) != null)
                {
                    this.frameToCursor = (Dictionary<int, RecordingCursorInfo>)value;
                    return true;
                }
                else if ((value = Serialization.GetValue(entry, "cursors")) != null)
                {
                    this.cursors = (IProjectCursors)value;
                    return true;
                }
                else if (Serialization.GetInt32(entry, c, "nameid", ref nameid))
                    return true;

                return false;
            }
        }

        #endregion

        public object Tag { get; set; }

        public IStory Story
        {
            get { return story; }
            set { story = value; }
        }

        public IProjectCursors Cursors
        {
            // Creates an empty cursor set on first access, so callers never receive null from this
            // getter.
            get
            {
                if (cursors == null)
                {
                    cursors = new ProjectCursors();
                }

                return cursors;
            }
        }

        /// <summary>
        /// Returns recording cursor info for the specified video frame.
        /// </summary>
        /// <param name="editor">using <c>FlashbackEditor</c> object</param>
        /// <param name="frame">Frame number to get cursor info for</param>
        public RecordingCursorInfo ExtractCursorFromMovie(IFlashbackEditor editor, int frame, IAction action = null)
        {
            RecordingCursorInfo rcursor = null;

            // Clamps the frame into 0..MovieFrames-1. With 100 movie frames, a request for frame
            // 150 reads frame 99 and a request for frame -3 reads frame 0.
            frame = MathEx.Constrain(frame, 0, this.MovieFrames - 1);
            // The lock makes the check-then-add on frameToCursor and Cursors one step, so two
            // callers cannot both create an entry for the same frame.
            lock (this)
            {
                // frameToCursor is created here when ReadXElement left it null because the saved
                // element has no "frames" child.
                if (frameToCursor == null)
                {
                    frameToCursor = new Dictionary<int, RecordingCursorInfo>();
                }

                if (frameToCursor.TryGetValue(frame, out RecordingCursorInfo foundCursor))
                {
                    // Cursor already in map, use it
                    rcursor = foundCursor;
                }
                else
                {
                    // Retrieve cursor icon and add to our  cursor map
                    Point hotspot = editor.GetCursorHotspot(frame);
                    try
                    {
                        // Create icon for new cursor
                        ICursorImageInfo cursorImageInfo = CreateCursorImageInfo(editor, frame, hotspot);

                        ICursorImageInfo cursor2;
                        using (var cursor = cursorImageInfo.GetIcon())
                        {
                            // Matches the new icon by its image against the cursors the project
                            // already has. A match reuses the existing entry and its id, so
                            // identical cursors across frames are stored only once.
                            cursor2 = Cursors.FindCursor(cursor?.Image);
                            if (cursor2 == null)
                            {
                                cursor2 = cursorImageInfo;
                                // A new cursor is kept twice: cursor2 holds the original info,
                                // whose Id goes into the frame entry, and the project set receives
                                // a ProjectCursorImageInfo that wraps it.
                                Cursors.Add(new ProjectCursorImageInfo(cursorImageInfo));
                            }
                            else
                            {
                                // Don't need this cursor icon anymore, dispose
                                cursorImageInfo.Dispose();
                            }
                        }

                        // The editor reports the cursor relative to the recording area in physical
                        // pixels.
                        Point cursorPosition = editor.GetCursorPosition(frame);

                        //offset cursor position
                        LogicalRect recordingRect = new LogicalRect(this.GetRecordingRectangle(action));
                        var physical = recordingRect.UnwrapPhysical().Location;
                        var logical = recordingRect.UnwrapLogical().Location;
                        // Adds the physical origin of the recording rectangle to get a physical
                        // screen point, then converts that point to logical coordinates.
                        cursorPosition = ScreenDpi.TransformPhysicalToLogical(new Point(physical.X + cursorPosition.X, physical.Y + cursorPosition.Y));
                        // Subtracting the logical origin makes the stored position relative to the
                        // recording rectangle in logical units. Which rectangle is used depends on
                        // the action passed in, through GetRecordingRectangle.
                        cursorPosition = new Point(cursorPosition.X - logical.X, cursorPosition.Y - logical.Y);

                        rcursor = new RecordingCursorInfo(cursorPosition, cursor2.Id);
                        frameToCursor[frame] = rcursor;
                    }
                    catch (Exception e)
                    {
                        // On failure the error is only logged: the method returns null and nothing
                        // is cached for the frame, so a later call tries the editor again.
                        Loggers.Capture.LogInformation(e, "Blueberry error fetching cursor image info for recording {RecordingGuid} at frame {FrameNumber}", this.Guid, frame);
                    }
                }
            }

            return rcursor;
        }

        private static ICursorImageInfo CreateCursorImageInfo(IFlashbackEditor editor, int frame, Point hotspot)
        {
            // Tries the cursor handle first and falls back to building the image from the frame
            // itself when that returns null. Each new info receives a fresh Guid.
            return new CursorImageInfo(CreateCursorFromHandle(editor, frame) ?? editor.CreateCursorFromFrame(frame), hotspot, Guid.NewGuid());
        }

        /// <summary>
        /// Creates and adds to the project the <see cref="Slide"/>s for doing the recording in Try Mode.
        /// </summary>
        public void CreateTrySlides(IProgress progress, IRecording recording, IScene scene)
        {
            this.CreateSimulation(progress, RecordingMode.Try, recording, scene);
        }

        /// <summary>
        /// Creates and adds to the project the <see cref="Slide"/>s for doing the recording in View Mode.
        /// </summary>
        public void CreateViewSlides(IProgress progress, IRecording recording, IScene scene)
        {
            this.CreateSimulation(progress, RecordingMode.View, recording, scene);
        }

        /// <summary>
        /// Creates and adds to the project the <see cref="Slide"/>s for doing the recording in Test Mode.
        /// </summary>
        public void CreateTestSlides(IProgress progress, IRecording recording, IScene scene)
        {
            this.CreateSimulation(progress, RecordingMode.Test, recording, scene);
        }

        /// <summary>
        /// Creates and adds to the project the <see cref="Slide"/>s for doing the recording in Video Mode.
        /// </summary>
        public void CreateVideoSlides(IProgress progress, IRecording recording, IScene scene, bool showMouse)
        {
            // Builds one slide that holds one flashback video shape for this recording, with the
            // mouse shown or hidden as requested.
            exZoomPanSlideBase slide = new exZoomPanSlideBase(scene.Slides);
            IFlashbackVideoShape videoShape = ShapeFactory.Create<FlashbackVideo>(shape => shape.Initialize(slide, this, showMouse));

            using (new ProgressReportingProxy(progress, this.Story.RecordingEditor, 0, 1, true, true))
            {
                var id = this.Story.RecordingEditor.BeginUsingEditor("Create Video Slides", recording);
                try
                {
                    var editor = this.Story.RecordingEditor.Editor;
                    var size = this.RecordingSize;

                    var projSize = new SizeF(slide.Size.Width, slide.Size.Height);
                    // The video is resized only when it is wider or taller than the slide; a
                    // smaller recording keeps its own size.
                    if (size.Width > projSize.Width || size.Height > projSize.Height)
                    {
                        size = Size.Round(GetProperAspectSize(projSize, size));
                    }

                    Rectangle vidsize = new Rectangle(0, 0, size.Width, size.Height);

                    var projBounds = Rectangle.Round(new RectangleF(0, 0, projSize.Width, projSize.Height));
                    // Positions the video rectangle within the slide bounds using RelativeCenter.
                    var videoLoc = projBounds.RelativeCenter(vidsize);

                    videoShape.Location = videoLoc;
                    videoShape.Play = PlayMovie.Automatically;
                    // The shape gets the editor and the recording's start and end frames, and the
                    // slide length is then set from the shape's duration.
                    videoShape.Initialize(editor, videoShape.Recording.StartFrame, videoShape.Recording.EndFrame);
                    slide.TotalDuration = videoShape.Duration;
                }
                finally
                {
                    this.Story.RecordingEditor.EndUsingEditor(id);
                }
            }
        }

        #region Slide Creation

        private void CreateSimulation(IProgress progress, RecordingMode recordingMode, IRecording recording, IScene scene)
        {
            Guid groupGuid = Guid.NewGuid();
            ISlide lastVisualSlide = null;
            bool firstKeyframe = true;
            int gcCount = 0;
            object id;

            // Training settings are read for the requested mode and passed to every action and to
            // the result slide.
            var trainingSettings = this.Story.GetTrainingSettings(recordingMode);
            string recordingName = recording.Name;
            if (string.IsNullOrEmpty(recordingName))
            {
                progress.SetStatusMessage(Properties.CaptureResources.Resources.LoadingRecording);
            }
            else
            {
                progress.SetStatusMessage(String.Format(Properties.CaptureResources.Resources.LoadingX, recordingName));
            }

            // The proxy reports the editor's progress while it loads the recording, and is
            // disposed once the editor is open.
            using (new ProgressReportingProxy(progress, this.Story.RecordingEditor, 0, 1, true, false))
            {
                id = this.Story.RecordingEditor.BeginUsingEditor("Create Simulation Slides", recording);
            }

            try
            {
                var editor = this.Story.RecordingEditor.Editor;

                InputParser parser = new InputParser(this, editor);
                // Turns the recorded input events into the list of actions; each action then
                // produces zero or more slides.
                parser.Parse(this.InputEvents.Inputs, this.InputEvents.RecordingFrameHandle, this.InputEvents.RecordingControlsHandle,
                    this.BackgroundColorLookup);

                var actions = parser.Actions.AsReadOnly();
                int frameCount = actions.Count;

                if (frameCount > 0)
                {
                    // Creating slides takes up the 20–100 range of the progress bar. With 40
                    // actions each one moves the bar by 2, and its sub-bar by 2 / 100 * 0.8 =
                    // 0.016.
                    float barIncrement = 80f / frameCount;
                    float subBarIncrement = barIncrement / 100;
                    subBarIncrement *= .8f;

                    if ((barIncrement * frameCount) > 100)
                    {
                        barIncrement--;
                    }

                    int progressIndex = 20;
                    for (int imageIndex = 0; imageIndex < frameCount; imageIndex++)
                    {
                        gcCount++;
                        // Forces a garbage collection after every third action to release memory
                        // from the frames that have been processed.
                        if (gcCount % 3 == 0)
                        {
                            GC.Collect();
                        }

                        //Determine our progress
                        progress.SetStatusMessage(String.Format(Properties.CaptureResources.Resources.CreatingSlideXofX, imageIndex + 1, frameCount));
                        if (progress.Cancelled)
                        {
                            // Returning here still runs the finally block that releases the
                            // editor. No result slide is created when the user cancels.
                            return;
                        }

                        IAction action = actions[imageIndex];
                        // A window action in first position is skipped, and so is any action that
                        // reports it cannot be published with this editor.
                        if (!(imageIndex == 0 && action is IWindowAction) && action.CanPublish(editor))
                        {
                            //Jump frame, extract inputEvents, convert to slides, and add to StorylineProject.Slides
                            ISlide[] slides;

                            // The progress index only moves forward. With 40 actions the action at
                            // index 10 starts at 20 + 10 * 2 = 40.
                            using (new ProgressReportingProxy(progress, editor, progressIndex = Math.Max(progressIndex, (int)(20 + (imageIndex * barIncrement))), subBarIncrement, true, false))
                            {
                                // lastVisualSlide is passed to each action but is not changed in
                                // this loop.
                                slides = action.CreateSlide(this, editor, scene, groupGuid, trainingSettings, lastVisualSlide);
                            }

                            if (slides != null)
                            {
                                foreach (IStorylineSlideBase iSlide in slides)
                                {
                                    // Only the first slide produced in the whole run gets the
                                    // Uncover transition of 750 ms. Every later slide gets no
                                    // transition and the default duration.
                                    if (iSlide == null) continue;
                                    //check to see if this will be the first visual slide
                                    if (firstKeyframe)
                                    {
                                        //First visual slide, slide transition
                                        iSlide.Transition = TransitionCreator.CreateTransition(Zaldaren.Design.Transitions.SlideTransition.Uncover);
                                        iSlide.TransitionDuration = TimeSpan.FromMilliseconds(750);
                                        firstKeyframe = false;
                                    }
                                    else
                                    {
                                        //No transitions
                                        iSlide.Transition = TransitionCreator.CreateTransition(Zaldaren.Design.Transitions.SlideTransition.None);
                                        iSlide.ResetTransitionDuration();
                                    }
                                    // Links the slide to this recording's asset, releases the
                                    // slide's resources, and hides the background graphics.
                                    iSlide.UpdateForAsset(AssetGuid);
                                    iSlide.ReleaseResources();
                                    iSlide.HideBackgroundGraphics = true; //Background hidden by default
                                } // End foreach (IStorylineSlide iSlide in slides)

                                // In Try and Test modes, the first slide of each action gets a
                                // layout type: quiz questions if it has question shapes, and test
                                // slides otherwise.
                                if (slides.Length > 0 && (recordingMode == RecordingMode.Try || recordingMode == RecordingMode.Test))
                                {
                                    if (slides[0].HasQuestionShapes)
                                    {
                                        //first slide has question shapes
                                        slides[0].LayoutSlideType = "Quiz Questions";
                                    }
                                    else
                                    {
                                        slides[0].LayoutSlideType = "Test Slides";
                                    }
                                }
                            }
                        }
                    }
                }

                //add the ResultSlide to the project
                ActionShapeHelper.CreateResultSlide(scene, trainingSettings);

                progress.SetStatusMessage(Properties.CaptureResources.Resources.SlideGenerationComplete);
                progress.UpdateProgress(100);
                GC.Collect();
            }
            finally
            {
                this.Story.RecordingEditor.EndUsingEditor(id);
            }
        }

        #endregion

        public Guid AssetGuid
        {
            get { return assetGuid; }
        }

        public IAsset Asset
        {
            // Looks up the asset lazily and keeps the result. While Story or its assets are
            // missing, the getter returns null and tries again on the next read.
            get
            {
                if (this.asset == null)
                {
                    if (this.Story != null && this.Story.Assets != null)
                    {
                        this.asset = this.Story.Assets.FindAsset(this.assetGuid);
                    }
                }

                return this.asset;
            }
            set
            {
                // Compares against the getter, which can trigger the lookup first. Setting null
                // clears assetGuid to Guid.Empty.
                if (this.Asset != value)
                {
                    this.asset = value;
                    this.assetGuid = this.asset != null ? this.asset.Guid : Guid.Empty;
                }
            }
        }

        /// <summary>
        /// Collects the recording's own asset, if it has one, and the assets used by each cursor.
        /// Reading Cursors creates an empty set when none exists.
        /// </summary>
        public List<Guid> GetAssetGuids()
        {
            List<Guid> retVal = new List<Guid>();

            if (this.AssetGuid != Guid.Empty)
            {
                retVal.Add(this.AssetGuid);
            }

            foreach (var item in Cursors)
            {
                retVal.AddRange(item.GetAssetGuids());
            }

            return retVal;
        }

        string IAssetConsumerSlide.ConsumerSlideName
        {
            get { return Properties.CaptureResources.Resources.Recording; }
        }

        public string ConsumerName
        {
            get { return Name; }
        }

        public IndexPath IndexPath => IndexPath.Empty;

        public IAssetConsumerSlide ConsumerSlide
        {
            get { return this; }
        }

        /// <summary>Determines whether this instance is contained within the specified scene.</summary>
        /// <param name="scene">The scene.</param>
        /// <returns>
        ///   <c>true</c> if [is contained within scene] [the specified scene]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsContainedWithinScene(object scene)
        {
            return false;
        }

        /// <summary>Determines whether this instance is contained within the specified slide.</summary>
        /// <param name="slide">The slide.</param>
        /// <returns>
        ///   <c>true</c> if [is contained within slide] [the specified slide]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsContainedWithinSlide(object slide)
        {
            return false;
        }

        /// <summary>
        /// Has no body: this consumer has nothing to navigate to.
        /// </summary>
        void IAssetConsumer.Navigate()
        {

        }

        /// <summary>
        /// Replaces the recording's own asset only when its guid matches the old asset, and always
        /// passes the request on to the cursor set if there is one.
        /// </summary>
        public void ReplaceAsset(IReplacementAssetInfo replacementAssetInfo)
        {
            if (this.assetGuid == replacementAssetInfo.OldAsset.Guid)
            {
                this.Asset = replacementAssetInfo.NewAsset;
            }

            if (cursors != null)
            {
                cursors.ReplaceAsset(replacementAssetInfo);
            }
        }

        /// <summary>
        /// Records this recording as a user of its asset guid, then lets the cursor set add the
        /// references for its own cursor images.
        /// </summary>
        public void AddAssetReference(IAssetUsageCalculator calculator)
        {
            calculator.AddReference(this, this.assetGuid);

            if (cursors != null)
            {
                cursors.AddAssetReference(calculator);
            }
        }

        public void SaveToAsset(string filename)
        {
            // Requires Story and Story.Assets. The new asset is created with its Source cleared,
            // and the Asset setter also updates assetGuid.
            this.Asset = this.Story.Assets.CreateAsset(filename, asset => asset.Source = null);
        }

        public override void SaveToAsset()
        {
            SaveToAsset(this.FbrFilename);
        }

        /// <summary>
        /// Points FbrFilename at the asset's working file. It returns false, and leaves the
        /// filename unchanged, when there is no asset guid, no story, or no asset found.
        /// </summary>
        public override bool LoadFromAsset()
        {
            if (this.assetGuid != Guid.Empty && this.Story != null && this.Asset != null)
            {
                this.FbrFilename = this.Asset.WorkingFilename;
                return true;
            }
            else
            {
                return false;
            }
        }

        #region MISC

        public Rectangle CalcRecordingLocationToFitArea(Size targetAreaSize)
        {
            // Fits a rectangle of the recording's size into the target area, with both rectangles
            // placed at the origin.
            return DrawingHelper.ShrinkRectangleToFit(
                    new Rectangle(0, 0, targetAreaSize.Width, targetAreaSize.Height),
                    new Rectangle(Point.Empty, RecordingSize));
        }

        private static Bitmap CreateCursorFromHandle(IFlashbackEditor editor, int frame)
        {
            // The handle belongs to this method: it is destroyed in the finally block even when
            // the bitmap conversion throws.
            IntPtr hicon = editor.GetCursorAsHandle(frame);
            try
            {
                return IconHelper.IconToAlphaBitmap(hicon);
            }
            finally
            {
                user32.DestroyCursor(hicon);
            }
        }

        /// <summary>
        /// Reads the cache only and does not ask the editor. A frame that has not been extracted
        /// yet, or a null map, gives (0, 0).
        /// </summary>
        public void GetCursorPosition(int frame, out int x, out int y)
        {
            x = 0;
            y = 0;

            if (frameToCursor != null && frameToCursor.TryGetValue(frame, out RecordingCursorInfo rInfo))
            {
                Point curCoord = rInfo.Location;
                x = curCoord.X;
                y = curCoord.Y;
            }
        }

        #endregion

        #region Debug info

        public override string ToString()
        {
            return Name;
        }

        public string GetDebugInfo()
        {
            // Uses an empty string for the original file name when no asset can be resolved.
            return $"{{ name: {Name}, guid: {Guid}, assetGuid: {AssetGuid}, originalFileName: "
                + $"{(Asset == null ? "" : Asset.OriginalFilename)} }}";
        }

        #endregion
    }
}
