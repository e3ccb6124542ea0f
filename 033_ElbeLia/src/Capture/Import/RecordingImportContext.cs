/*
 * Tracks one recording import into the current story so that the import can either be kept or
 * undone. Begin runs on the UI thread. It prepares the story and target scene, opens an undo group
 * and a batch operation, and snapshots the GUIDs of the recordings, scenes, master slides and
 * target-scene slides. The Created* properties compare the current lists against those snapshots.
 * Commit closes the batch and undo group and refreshes the UI. Abort rolls the work back, then
 * either closes a freshly created project or deletes the content found by the GUID difference. A
 * flag on each of the two makes repeat calls do nothing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Zaldaren.Capture.Recording;
using Zaldaren;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Diagnostics;
using Zaldaren.Enums;
using ElbeLia.Capture.Interfaces;
using ElbeLia.Capture.Recording;
using ElbeLia.Properties;
using CaptureResources = ElbeLia.Properties.CaptureResources;
using Zaldaren.Undo;
using Zaldaren.Win32;
using Zaldaren.Windows.Forms.Forms;
using Microsoft.Extensions.Logging;

namespace ElbeLia.Capture.Import
{
    public sealed class RecordingImportContext : IRecordingImportContext
    {
        /// <summary>
        /// Open undo group from SaveHistory. It stays null when the project has no undo manager,
        /// and CommitHistory or AbortHistory set it back to null after closing it.
        /// </summary>
        private IUndoGroup undoGroup;
        /// <summary>
        /// These four lists hold GUIDs captured by Begin. Anything whose GUID is missing from its
        /// list counts as created by this import.
        /// </summary>
        private readonly List<Guid> recordingsBeforeImport = new();
        private readonly List<Guid> scenesBeforeImport = new();
        private readonly List<Guid> masterSlidesBeforeImport = new();
        private readonly List<Guid> slidesBeforeImport = new();
        /// <summary>
        /// These two flags make Commit and Abort run their steps at most once each.
        /// </summary>
        private bool committed;
        private bool aborted;

        /// <summary>
        /// Builds a context with no scene settings and starts its batch at once. If no story is
        /// open, it creates a default-size project and marks the context as a new story. The target
        /// scene is then the story's current scene.
        /// </summary>
        public static RecordingImportContext CreateContextToSaveToProject(ScreenRecorder recorder, string recordingName)
        {
            var context = new RecordingImportContext(recorder, null);
            context.BeginBatchOperation();
            if (NeedToCreateStory())
            {
                context.IsNewStory = true;
                ProgramState.MainForm.NewProject(Workspace.DefaultProjectSize);
            }

            context.Scene = ProgramState.Story.Scene;
            context.RecordingName = recordingName;
            return context;
        }

        public RecordingImportContext(ScreenRecorder screenRecorder, CreateSceneSettings createSceneSettings)
        {
            ScreenRecorder = screenRecorder;
            CreateSceneSettings = createSceneSettings;
        }


        public RecordingImportContext(IRecording recording, CreateSceneSettings createSceneSettings)
        {
            Recording = recording;
            CreateSceneSettings = createSceneSettings;
        }

        public bool Cancel { get; set; }
        public ITrainingSettings TrainingSettings { get; set; }
        public RecordingMode RecordingMode { get; set; }
        public string RecordingName { get; set; }
        public IRecording Recording { get; private set; }
        public Size RecordingSize { get; private set; }
        public bool IsNewStory { get; private set; }
        public IScene Scene { get; private set; }
        public Story Story => ProgramState.Story;

        public ISlide StartInsertingSlidesAfter { get; private set; }

        /// <summary>
        /// The order of these steps matters. Recordings, scenes and master slides are snapshotted
        /// before CreateSceneContext, so a scene it creates counts as created and Abort removes it.
        /// The slide snapshot comes after it, because it needs Scene to be set.
        /// </summary>
        public void Begin()
        {
            // When called off the UI thread the whole method re-enters itself on the UI thread.
            if (ProgramState.MainForm.InvokeRequired)
            {
                ProgramState.MainForm.Invoke(new EmptyParamHandler(Begin));
            }
            else
            {
                CreateStoryContext();
                LoadThemedCursors();
                SaveHistory();
                SaveTrainingSettings();
                BeginBatchOperation();
                CacheRecordingsBeforeImport();
                CacheSceneListBeforeImport();
                CacheMasterSlideListBeforeImport();
                CreateSceneContext();
                CacheSlideListBeforeImport();
            }
        }

        private void LoadThemedCursors() => Story.EnsureCursorContext();

        /// <summary>
        /// The group records the scene list, plus the existing target scene when one is given.
        /// Rolling the group back then restores their earlier state.
        /// </summary>
        private void SaveHistory()
        {
            if (ProjectFile.Current != null && ProjectFile.Current.Project != null && ProjectFile.Current.Project.UndoManager != null)
            {
                undoGroup = ProjectFile.Current.Project.UndoManager.BeginUndoGrouping(CaptureResources.Resources.GenerateCaptureSlides);
                undoGroup.Add(ProjectFile.Current.Project.Scenes);
                if (CreateSceneSettings.Scene != null)
                {
                    undoGroup.Add(CreateSceneSettings.Scene);
                }
            }
        }

        /// <summary>
        /// Commit and dispose the group, then clear the field so a later call does nothing.
        /// </summary>
        private void CommitHistory()
        {
            if (undoGroup != null)
            {
                undoGroup.Commit();
                undoGroup.Dispose();
                undoGroup = null;
            }
        }

        private void AbortHistory()
        {
            if (undoGroup != null)
            {
                undoGroup.Rollback();
                undoGroup.Dispose();
                undoGroup = null;
            }
        }

        private void CacheRecordingsBeforeImport()
        {
            if (ProgramState.Story != null && ProgramState.Story.Recordings != null)
            {
                recordingsBeforeImport.AddRange(ProgramState.Story.Recordings.Select(item => item.Guid));
            }
        }

        private void CacheSceneListBeforeImport()
        {
            if (ProgramState.Story != null && ProgramState.Story.Scenes != null)
            {
                scenesBeforeImport.AddRange(ProgramState.Story.Scenes.Select(item => item.Guid));
            }
        }

        private void CacheMasterSlideListBeforeImport()
        {
            if (ProgramState.Story != null && ProgramState.Story.DefaultTheme != null && ProgramState.Story.DefaultTheme.MasterSlides != null)
            {
                masterSlidesBeforeImport.AddRange(ProgramState.Story.DefaultTheme.MasterSlides.Select(item => item.Guid));
            }
        }

        private void CacheSlideListBeforeImport()
        {
            if (Scene != null)
            {
                slidesBeforeImport.AddRange(Scene.Slides.Select(item => item.Guid));
            }
        }


        private void SaveTrainingSettings()
        {
            switch (RecordingMode)
            {
                case RecordingMode.View:
                    ProgramState.Story.ViewSettings = TrainingSettings;
                    break;
                case RecordingMode.Try:
                    ProgramState.Story.TrySettings = TrainingSettings;
                    break;
                case RecordingMode.Test:
                    ProgramState.Story.TestSettings = TrainingSettings;
                    break;
            }
        }

        /// <summary>
        /// Example: the scene held slides A and B at Begin and now holds A, B, C and D, so this
        /// returns C and D. Each read builds a new list.
        /// </summary>
        public List<ISlideBase> CreatedSlides
        {
            get
            {
                var result = new List<ISlideBase>();
                if (Scene != null)
                {
                    result.AddRange(Scene.Slides.Where(item => slidesBeforeImport.Contains(item.Guid) == false));
                }

                return result;
            }
        }

        public List<IRecordingBase> CreatedRecordings
        {
            get
            {
                var result = new List<IRecordingBase>();
                if (ProgramState.Story != null && ProgramState.Story.Recordings != null)
                {
                    result.AddRange(ProgramState.Story.Recordings.Where(item => recordingsBeforeImport.Contains(item.Guid) == false));
                }

                return result;
            }
        }

        public List<IScene> CreatedScenes
        {
            get
            {
                var result = new List<IScene>();
                if (ProgramState.Story != null && ProgramState.Story.Scenes != null)
                {
                    result.AddRange(ProgramState.Story.Scenes.Where(item => scenesBeforeImport.Contains(item.Guid) == false));
                }

                return result;
            }
        }

        public List<IMasterSlide> CreatedMasterSlides
        {
            get
            {
                var result = new List<IMasterSlide>();
                if (ProgramState.Story != null && ProgramState.Story.DefaultTheme != null && ProgramState.Story.DefaultTheme.MasterSlides != null)
                {
                    result.AddRange(ProgramState.Story.DefaultTheme.MasterSlides.Where(item => masterSlidesBeforeImport.Contains(item.Guid) == false));
                }

                return result;
            }
        }

        /// <summary>
        /// Marshals to the UI thread the same way Begin does. The flag is set before the steps run,
        /// so a failure part way through is logged and never retried.
        /// </summary>
        public void Commit()
        {
            if (ProgramState.MainForm.InvokeRequired)
            {
                ProgramState.MainForm.Invoke(new EmptyParamHandler(Commit));
            }
            else
            {
                try
                {
                    if (committed == false)
                    {
                        committed = true;
                        // Ending the batch first resumes theme and command events. Only after that
                        // is the undo group committed and the current slide, view and stage
                        // updated.
                        EndBatchOperation();
                        CommitHistory();
                        SetCurrentSlide();
                        SetCurrentView();
                        Command.NotifyCurrentProjectChanged();
                        RefreshStage();
                    }
                }
                catch(Exception ex)
                {
                    Loggers.Capture.LogError(ex, "Failed to commit recording import (IsNewStory: {IsNewStory}): {ExceptionMessage}", IsNewStory, ex.Message);
                }
            }
        }

        /// <summary>
        /// Abort runs on the calling thread. Any exception is logged and not rethrown.
        /// </summary>
        public void Abort()
        {
            try
            {
                if (aborted == false)
                {
                    aborted = true;
                    Cancel = true;
                    // The batch is ended before rollback so that the rollback happens with events
                    // resumed.
                    EndBatchOperation();
                    AbortHistory();
                    if (IsNewStory)
                    {
                        // A story created for this import is discarded whole by unbinding the main
                        // form and closing the project file. An existing story keeps its other
                        // content and loses only what the import added.
                        MainFormBase.Current?.UnBind();
                        ProjectFile.Current.Close();
                        ProjectFile.Current = null;
                    }
                    else
                    {
                        DeleteCreatedContent();
                    }
                }
            }
            catch(Exception ex)
            {
                Loggers.Capture.LogError(ex, "Failed to abort recording import (IsNewStory: {IsNewStory}): {ExceptionMessage}", IsNewStory, ex.Message);
            }
        }

        /// <summary>
        /// Opens a fresh batch, because Abort already ended the first one. The finally block ends
        /// this batch even if a deletion throws.
        /// </summary>
        private void DeleteCreatedContent()
        {
            try
            {
                BeginBatchOperation();
                DeleteCreatedSlides();
                DeleteCreatedScenes();
                DeleteCreatedMasterSlides();
                DeleteCreatedRecordings();
            }
            finally
            {
                EndBatchOperation();
            }
        }

        private void DeleteCreatedRecordings()
        {
            if (ProgramState.Story != null && ProgramState.Story.Recordings != null)
            {
                var recordingsToDelete = CreatedRecordings;
                // RemoveAll uses the snapshot-derived list as the predicate, so only items added
                // since Begin are removed.
                ProgramState.Story.Recordings.RemoveAll(recordingsToDelete.Contains);
            }
        }

        private void DeleteCreatedMasterSlides()
        {
            if (ProgramState.Story != null && ProgramState.Story.DefaultTheme != null && ProgramState.Story.DefaultTheme.MasterSlides != null)
            {
                var masterSlidesToDelete = CreatedMasterSlides;
                ProgramState.Story.DefaultTheme.MasterSlides.RemoveAll(masterSlidesToDelete.Contains);
            }
        }

        private void DeleteCreatedScenes()
        {
            if (Scene != null && Scene.Scenes != null)
            {
                var scenesToDelete = CreatedScenes;                
                // Created scenes are found in the story's scene list but removed from the target
                // scene's nested Scenes collection.
                Scene.Scenes.RemoveAll(scenesToDelete.Contains);
            }
        }

        private void DeleteCreatedSlides()
        {
            if (Scene != null)
            {
                var slidesToDelete = CreatedSlides;
                Scene.Slides.RemoveAll(slidesToDelete.Contains);
            }
        }

        private delegate void EmptyParamHandler();

        private ScreenRecorder ScreenRecorder { get; set; }
        private CreateSceneSettings CreateSceneSettings { get; set; }
        private ScreenRecordingBatchOperation BatchOperation { get; set; }

        /// <summary>
        /// Each call replaces BatchOperation with a new operation on the current story.
        /// </summary>
        private void BeginBatchOperation() => BatchOperation = new ScreenRecordingBatchOperation("Insert Recording", ProgramState.Story);

        /// <summary>
        /// Disposing ends the batch and resumes the suspended events. Clearing the field turns
        /// later calls into no-ops.
        /// </summary>
        private void EndBatchOperation()
        {
            if(BatchOperation is not null)
            {
                BatchOperation.Dispose();
                BatchOperation = null;
            }
        }


        /// <summary>
        /// A story is created only when none is open. Its size comes from the recorder's logical
        /// rectangle, else from the existing recording, else from the workspace default.
        /// </summary>
        private void CreateStoryContext()
        {
            if (NeedToCreateStory())
            {
                var newStorySize = Workspace.DefaultProjectSize;
                if (ScreenRecorder != null)
                {
                    newStorySize = ScreenRecorder.RecordingRect.UnwrapLogical().Size;
                }
                else if (Recording != null)
                {
                    newStorySize = Recording.RecordingSize;
                }

                // Below Windows 8.1 the size is divided by the DPI scale and rounded up. For
                // example, a width of 1920 at scale 1.5 becomes 1280, and 1001 becomes 668.
                if (OS.IsWin81OrAbove == false)
                {
                    newStorySize.Width = (int) Math.Ceiling(newStorySize.Width / ScreenDpi.GetDpiXScaleFactor());
                    newStorySize.Height = (int) Math.Ceiling(newStorySize.Height / ScreenDpi.GetDpiYScaleFactor());
                }
                CreateStory(newStorySize);
                CleanStory();
            }
        }

        /// <summary>
        /// Only a context built from a ScreenRecorder creates a recording here. A context that
        /// already holds a recording just copies its size.
        /// </summary>
        public void CreateRecordingContext()
        {
            if (Recording == null)
            {
                if (ScreenRecorder != null)
                {
                    Recording = new OldRecording();
                    try
                    {
                        // Progress from the recording is forwarded to this context's Progress
                        // event only while Create runs. The finally block unhooks the handler even
                        // if Create throws.
                        Recording.Progress += Recording_Progress;
                        Recording.Create(Story, ScreenRecorder, RecordingName);
                        Story.Recordings.Add(Recording);
                        RecordingSize = Recording.RecordingSize;
                        // A null or empty name is stored as an empty string.
                        Recording.Name = string.IsNullOrEmpty(RecordingName) ? "" : RecordingName;
                        Recording.NameId = Recording.GetNextNameId();
                    }
                    finally
                    {
                        Recording.Progress -= Recording_Progress;
                    }
                }
            }
            else
            {
                RecordingSize = Recording.RecordingSize;
            }
        }

        private void Recording_Progress(ProgressCancelEventArgs args)
        {
            OnProgress(args);
        }

        public event ProgressCancelEventHandler Progress;

        private void OnProgress(ProgressCancelEventArgs args)
        {
            if (Progress != null)
                Progress(args);
        }

        private static bool NeedToCreateStory()
        {
            return ProgramState.Story == null;
        }

        /// <summary>
        /// Throws if the main form fails to create the project. Otherwise it empties the new
        /// project's scene list.
        /// </summary>
        private void CreateStory(Size newStorySize)
        {
            IsNewStory = true;
            if (ProgramState.MainForm.NewProject(newStorySize) == false)
                throw new Exception("Failed to create a new Project");
            ProjectProvider.Current.Scenes.Clear();
        }

        private void CleanStory()
        {
            ProgramState.CurrentScene.Slides.Clear();
        }


        /// <summary>
        /// With InsertInNewScene, a new scene is added to the story and named. Otherwise the
        /// existing scene and the slide to insert after come from the settings.
        /// </summary>
        private void CreateSceneContext()
        {
            if (NeedToCreateScene())
            {
                CreateScene();
            }
            else
            {
                Scene = CreateSceneSettings.Scene;
                StartInsertingSlidesAfter = CreateSceneSettings.InsertInExistingSceneAfter;
            }
        }

        private void CreateScene()
        {
            Scene = Story.Scenes.New();
            Scene.Name = CreateSceneSettings.NewSceneName;
        }

        private bool NeedToCreateScene()
        {
            return CreateSceneSettings.InsertInNewScene;
        }

        /// <summary>
        /// Selects the target scene's first slide, if it has any.
        /// </summary>
        private void SetCurrentSlide()
        {
            var slidesReadOnlyCollection = Scene?.Slides?.AsReadOnly();
            if (slidesReadOnlyCollection != null && slidesReadOnlyCollection.Count > 0)
            {
                ProgramState.CurrentSlide = slidesReadOnlyCollection[0];
            }
        }

        private void SetCurrentView()
        {
            if (IsNewStory)
            {
                ProgramState.MainForm.View = Views.Slide;
            }
        }

        /// <summary>
        /// Rebinds the storyboard and slide list to the story, but only when the main form and both
        /// panels exist.
        /// </summary>
        private static void RefreshStage()
        {
            if (ProgramState.MainForm != null && ProgramState.MainForm.StoryBoard != null && ProgramState.MainForm.SlidesListSidePanel != null)
            {
                ProgramState.MainForm.StoryBoard.Bind(ProgramState.Story);
                ProgramState.MainForm.SlidesListSidePanel.Story = ProgramState.Story;
            }
        }

        public bool ShowMouseInVideoExport { get; set; }

        /// <summary>
        /// The size comes from the recorder's physical rectangle, else from the recording, else it
        /// is 0 by 0. Common keys are always present, and further keys are added per recording
        /// mode.
        /// </summary>
        public IDictionary<string, object> CreateScreenRecordAnalyticsProperties(bool cancelled)
        {
            var recordingSize = ScreenRecorder?.RecordingRect.UnwrapPhysical().Size ?? Recording?.RecordingSize ?? new Size();
            var result = new Dictionary<string, object>
            {
                { "screen-recording-canceled", cancelled },
                { "screen-recording-resolution-height", recordingSize.Height },
                { "screen-recording-resolution-width", recordingSize.Width },
                { "screen-recording-duration-seconds", DurationInSeconds() },
                { "screen-recording-insert-mode-string", RecordingMode.AnalyticsString() },
                { "screen-recording-target-scene", GetTargetScene() },
                { "screen-recording-slide-count", CreatedSlides?.Count ?? -1 }
            };

            // Video, Test, Try and View each add their own keys from the training settings. None
            // and any other mode add nothing.
            switch (RecordingMode)
            {
                case RecordingMode.Video:
                    result.Add("show-mouse-cursor", ShowMouseInVideoExport);
                    break;
                case RecordingMode.Test:
                    result.Add("show-correct-feedback", TrainingSettings?.ShowCorrectFeedback);
                    result.Add("show-incorrect-feedback", TrainingSettings?.ShowIncorrectFeedback);
                    result.Add("create-result-slide", TrainingSettings?.CreateResultSlide);
                    result.Add("try-again-feedback", TrainingSettings?.ShowTryAgainFeedback);
                    break;
                case RecordingMode.Try:
                    result.Add("captions-language", TrainingSettings?.Language?.Code);
                    result.Add("show-correct-feedback", TrainingSettings?.ShowCorrectFeedback);
                    result.Add("show-hand-cursor", TrainingSettings?.ShowHandCursorWhenHovering);
                    result.Add("show-hint-captions", TrainingSettings?.ShowHintCaptions.AnalyticsString());
                    break;
                case RecordingMode.View:
                    result.Add("captions-language", TrainingSettings?.Language?.Code);
                    result.Add("add-captions", TrainingSettings?.ShowHintCaptions == HintCaptionSetting.AlwaysShow);
                    result.Add("show-mouse-cursor", TrainingSettings?.ShowMouse);
                    result.Add("indicate-clicks", TrainingSettings?.AddClickHighlightBoxes);
                    break;
                case RecordingMode.None:
                default:
                    break;
            }

            return result;
        }

        /// <summary>
        /// A null value means no scene settings were given, as in CreateContextToSaveToProject.
        /// </summary>
        private string GetTargetScene()
        {
            if(CreateSceneSettings is null)
            {
                return "unknown";
            }
            if(CreateSceneSettings.InsertInNewScene == false)
            {
                return "existing-scene";
            }
            return "new-scene";
        }

        /// <summary>
        /// Returns -1 when there is no recording. Otherwise it divides the frame span by the frame
        /// rate: 300 frames at 30 fps give 10, and 45 frames at 30 fps give 1.5, because the span
        /// is cast to float before the division.
        /// </summary>
        private float DurationInSeconds()
        {
            if(Recording is null)
            {
                return -1;
            }

            return (float)(Recording.EndFrame - Recording.StartFrame) / Recording.MovieFramesPerSecond;
        }
    }

    /// <summary>
    /// Batch operation on the project that suspends theme and command events for its lifetime.
    /// </summary>
    internal sealed class ScreenRecordingBatchOperation : BatchOperation
    {
        public ScreenRecordingBatchOperation(string name, IProject project) : base(name, project, true)
        {
            ThemesProvider.Current.SuspendEvents();
            Command.SuspendEvents();
        }

        /// <summary>
        /// Resumes both event sources and then raises a single custom-themes-changed notification,
        /// so listeners see one change for the whole batch.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            ThemesProvider.Current.ResumeEvents();
            Command.ResumeEvents();
            ThemesProvider.Current.NotifyCustomThemesChanged();
            base.DisposeManagedResources();
        }
    }
}
