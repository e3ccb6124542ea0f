/*
 * Brackets an import into the current story as one undoable transaction. The constructor opens an
 * undo group, creates a story when none is open, starts a batch operation, snapshots the Guids of
 * existing recordings, scenes, master slides and target-scene slides, picks or creates the target
 * scene and suspends the main form. Commit ends the batch, selects the first imported-scene slide,
 * refreshes the views and commits the undo group. Abort ends the batch and either closes a newly
 * created project or deletes everything absent from the snapshots, then rolls the undo group back.
 * Disposal only resumes the main form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Capture.Recording;
using Zaldaren.Design;
using ElbeLia.Import.Common.Interfaces;
using Zaldaren.Design.Commands;
using ElbeLia.Properties;
using Zaldaren.Design.TextStyles;
using Zaldaren.Design.UI;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms.Forms;
using Zaldaren.Collections.Generic;
using Zaldaren;


namespace ElbeLia.Import.Common;

public class ImportContext : DisposableBase, IImportTransaction
{
    private IUndoGroup undoGroup;

    /// <summary>
    /// Guid snapshots taken at construction; the Created properties treat any item whose Guid is
    /// not in its snapshot as created by the import.
    /// </summary>
    private readonly List<Guid> recordingsBeforeImport = [];
    private readonly List<Guid> scenesBeforeImport = [];
    private readonly List<Guid> masterSlidesBeforeImport = [];
    private readonly List<Guid> slidesBeforeImport = [];
    /// <summary>
    /// Guards Suspend and Resume so the main form is suspended and resumed at most once per
    /// context.
    /// </summary>
    private bool suspended;

    public ImportContext( ImportOptions options ) 
    {
        Options = options;
        // InitializeHistory runs only when a story is already open, so a story created by
        // CreateStoryContext gets no undo group. Snapshots follow story creation, so a new story's
        // initial content counts as existing. The slide snapshot must follow CreateSceneContext
        // because it reads ImportedScene.
        InitializeHistory();
        CreateStoryContext();
        BeginBatchOperation();
        CacheRecordingsBeforeImport();
        CacheSceneListBeforeImport();
        CacheMasterSlideListBeforeImport();
        CreateSceneContext();
        CacheSlideListBeforeImport();
        Suspend();
    }

    private void Suspend()
    {
        if (suspended)
        {
            return;
        }

        if (ProgramState.MainForm is not null)
        {
            ProgramState.MainForm.Suspend();
        }
        suspended = true;
    }

    private void Resume()
    {
        if (!suspended)
        {
            return;
        }

        if (ProgramState.MainForm is not null)
        {
            ProgramState.MainForm.Resume();
        }
        suspended = false;
    }

    private void CacheRecordingsBeforeImport()
    {
        if (ProgramState.Story is not null && ProgramState.Story.Recordings is not null)
        {
            recordingsBeforeImport.AddRange(ProgramState.Story.Recordings.Select(item => item.Guid));
        }
    }

    private void CacheSceneListBeforeImport()
    {
        if (ProgramState.Story is not null && ProgramState.Story.Scenes is not null)
        {
            scenesBeforeImport.AddRange(ProgramState.Story.Scenes.Select(item => item.Guid));
        }
    }

    private void CacheMasterSlideListBeforeImport()
    {
        if (ProgramState.Story is not null && ProgramState.Story.DefaultTheme is not null && ProgramState.Story.DefaultTheme.MasterSlides is not null)
        {
            masterSlidesBeforeImport.AddRange(ProgramState.Story.DefaultTheme.MasterSlides.Select(item => item.Guid));
        }
    }

    private void CacheSlideListBeforeImport()
    {
        if (ImportedScene is not null)
        {
            slidesBeforeImport.AddRange(ImportedScene.Slides.Select(item => item.Guid));
        }
    }

    public bool IsNewStory { get; private set; }

    public bool KeepSourceScenes { get; private set; }

    public IScene ImportedScene { get; set; }

    public ISlide StartInsertingSlidesAfter { get; private set; }

    public ImportResizeOptions ResizeOptions
    {
        get
        {
            if (Options is not null)
            {
                return Options.ResizeOptions;
            }
            return null;
        }
    }

    public object Tag { get; set; }

    public bool Cancel { get; set; }

    /// <summary>
    /// Non-null only when the options asked for a new scene, and then it is the scene
    /// CreateSceneContext appended.
    /// </summary>
    public IScene PrimaryCreatedScene
    {
        get
        {
            if (NeedToCreateScene())
            {
                return ImportedScene;
            }
            return null;
        }
    }

    /// <summary>
    /// Filled only when slides went into an existing scene; for a new scene the whole scene is the
    /// created item and this list stays empty. Example: existing slides A and B plus imported C
    /// give [C].
    /// </summary>
    public List<ISlide> CreatedSlides
    {
        get
        {
            List<ISlide> slides = [];
            if (PrimaryCreatedScene is null && ImportedScene is not null)
            {
                slides.AddRange(ImportedScene.Slides.Where(item => !slidesBeforeImport.Contains(item.Guid)));
            }
            return slides;
        }
    }

    /// <summary>
    /// Like the other Created lists, this is recomputed on every read by comparing current Guids
    /// with the snapshot, so it reflects the story at call time.
    /// </summary>
    public List<IRecordingBase> CreatedRecordings
    {
        get
        {
            List<IRecordingBase> list = [];
            if (ProgramState.Story is not null && ProgramState.Story.Recordings is not null)
            {
                list.AddRange(ProgramState.Story.Recordings.Where(item => !recordingsBeforeImport.Contains(item.Guid)));
            }
            return list;
        }
    }

    public List<IScene> CreatedScenes
    {
        get
        {
            List<IScene> scenes = [];
            if (ProgramState.Story is not null && ProgramState.Story.Scenes is not null)
            {
                scenes.AddRange(ProgramState.Story.Scenes.Where(item => !scenesBeforeImport.Contains(item.Guid)));
            }
            return scenes;
        }
    }

    public List<IMasterSlide> CreatedMasterSlides
    {
        get 
        {
            List<IMasterSlide> masterSlides = [];
            if (ProgramState.Story is not null && ProgramState.Story.DefaultTheme is not null && ProgramState.Story.DefaultTheme.MasterSlides is not null)
            {
                masterSlides.AddRange(ProgramState.Story.DefaultTheme.MasterSlides.Where(item => !masterSlidesBeforeImport.Contains(item.Guid)));
            }
            return masterSlides;
        }
    }

    /// <summary>
    /// Name given to the batch operation; subclasses can override it.
    /// </summary>
    protected virtual string BatchOperationName => "Import";

    /// <summary>
    /// PreCommit runs while the batch operation is still open, so subclass work stays inside it.
    /// The undo group is committed only after slide, view and stage updates, and missing fonts are
    /// checked last on the current project.
    /// </summary>
    public virtual void Commit()
    {
        PreCommit();
        EndBatchOperation();
        SetCurrentSlide();
        SetCurrentView();
        Command.NotifyCurrentProjectChanged();
        RefreshStage();
        CommitHistory();
        Zaldaren.Design.Instances.CommandList.GetCommand("CheckMissingFonts").Execute(ProjectFile.Current.Project);
    }

    /// <summary>
    /// A story created by this context has no undo group, so there the project is closed and
    /// cleared and RollbackHistory does nothing. For an existing story, created content is removed
    /// and the undo group rolled back.
    /// </summary>
    public void Abort()
    {
        EndBatchOperation();
        if (IsNewStory)
        {
            ProjectFile.Current.Close();
            ProjectFile.Current = null;
        }
        else
        {
            DeleteCreatedContent();
        }
        RollbackHistory();
    }

    /// <summary>
    /// Hook for subclasses, called first in Commit before the batch operation ends.
    /// </summary>
    protected virtual void PreCommit()
    {
    }

    protected ImportOptions Options { get; set; }

    private ImportBatchOperation BatchOperation { get; set; }

    private void BeginBatchOperation()
    {
        BatchOperation = new ImportBatchOperation(BatchOperationName, ProgramState.Story);
    }

    /// <summary>
    /// Disposing the batch resumes the theme and command events it suspended; clearing the property
    /// makes a repeated call do nothing.
    /// </summary>
    private void EndBatchOperation()
    {
        if (BatchOperation is not null)
        {
            BatchOperation.Dispose();
        }
        BatchOperation = null;
    }

    private void CreateStoryContext()
    {
        if (NeedToCreateStory())
        {
            CreateStory();
            CleanStory();
        }
    }

    /// <summary>
    /// Registers the scene list, master slides, text styles and, when an existing target scene is
    /// given, its slide list with the undo group so rollback can restore them. Options must be set
    /// before this runs, because CreateSceneSettings is read without a null check.
    /// </summary>
    private void InitializeHistory()
    {
        if (ProgramState.Story is not null)
        {
            undoGroup = ProgramState.Story.UndoManager.BeginUndoGrouping(Resources.NewSlide,null);
            undoGroup.Add(ProgramState.Story.Scenes);
            undoGroup.Add(ProgramState.Story.DefaultTheme.MasterSlides);
            TextStylesHelper.AddAllTextStylesToUndoGroup(ProgramState.Story, undoGroup);
            if (Options.CreateSceneSettings.Scene is not null)
            {
                undoGroup.Add(Options.CreateSceneSettings.Scene.Slides);
            }
        }
    }

    /// <summary>
    /// Both this and RollbackHistory clear the group after use, so only the first of Commit or
    /// Abort acts on it.
    /// </summary>
    private void CommitHistory()
    {
        if (undoGroup is not null)
        {
            undoGroup.Commit();
            undoGroup.Dispose();
            undoGroup = null;
        }
    }

    private void RollbackHistory()
    {
        if (undoGroup is not null)
        {
            undoGroup.Rollback();
            undoGroup.Dispose();
            undoGroup = null;
        }
    }

    public static bool NeedToCreateStory()
    {
        return ProgramState.Story is null;
    }

    /// <summary>
    /// IsNewStory is set before the attempt. The main form is asked for a new project sized by the
    /// resize options, and an exception is thrown if it refuses. The new project's scenes are then
    /// cleared.
    /// </summary>
    private void CreateStory()
    {
        IsNewStory = true;
        if (!ProgramState.MainForm.NewProject(Options.ResizeOptions.CreateSize))
        {
            throw new Exception(Resources.FailedToCreateProject);
        }
        ProjectProvider.Current.Scenes.Clear();
    }

    private void CleanStory()
    {
        ProgramState.CurrentScene.Slides.Clear();
    }

    /// <summary>
    /// A new scene is appended to the story and named from the settings; otherwise the existing
    /// scene, insertion point and KeepSourceScenes flag are taken from the settings and the
    /// new-scene name is ignored.
    /// </summary>
    private void CreateSceneContext()
    {
        if (NeedToCreateScene())
        {
            ImportedScene = ProgramState.Story.Scenes.New();
            ImportedScene.Name = Options.CreateSceneSettings.NewSceneName;
        }
        else
        {
            KeepSourceScenes = Options.CreateSceneSettings.KeepSourceScenes;
            ImportedScene = Options.CreateSceneSettings.Scene;
            StartInsertingSlidesAfter = Options.CreateSceneSettings.InsertInExistingSceneAfter;
        }
    }

    /// <summary>
    /// Removal runs in a fresh batch operation, since Abort already closed the first one; the
    /// finally closes it even if a removal throws. Slides go first, then scenes, master slides and
    /// recordings.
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
        if (ProgramState.Story is not null && ProgramState.Story.Recordings is not null)
        {
            // The created list is built once before RemoveAll, so the predicate tests against a
            // fixed list rather than recomputing it per item.
            List<IRecordingBase> createdRecordings = CreatedRecordings;
            ProgramState.Story.Recordings.RemoveAll(createdRecordings.Contains);
        }
    }

    private void DeleteCreatedMasterSlides()
    {
        if (ProgramState.Story is not null && ProgramState.Story.DefaultTheme is not null && ProgramState.Story.DefaultTheme.MasterSlides is not null)
        {
            List<IMasterSlide> createdMasterSlides = CreatedMasterSlides;
            ProgramState.Story.DefaultTheme.MasterSlides.RemoveAll(createdMasterSlides.Contains);
        }
    }

    /// <summary>
    /// Removes, from the target scene's own Scenes collection, every scene that CreatedScenes
    /// reports as new in the story.
    /// </summary>
    private void DeleteCreatedScenes()
    {
        if (ImportedScene is not null && ImportedScene.Scenes is not null)
        {
            List<IScene> createdScenes = CreatedScenes;
            ImportedScene.Scenes.RemoveAll(createdScenes.Contains);
        }
    }

    private void DeleteCreatedSlides()
    {
        if (ImportedScene is not null)
        {
            List<ISlide> createdSlides = CreatedSlides;
            ImportedScene.Slides.RemoveAll(createdSlides.Contains);
        }
    }

    private bool NeedToCreateScene()
    {
        return Options.CreateSceneSettings.InsertInNewScene;
    }

    /// <summary>
    /// Selects the first slide of the target scene; a missing or empty scene leaves the current
    /// slide unchanged.
    /// </summary>
    protected virtual void SetCurrentSlide()
    {
        IScene importedScene = ImportedScene;
        IReadOnlyList<ISlide> slideList;
        if (importedScene == null)
        {
            slideList = null;
        }
        else 
        {
            slideList = importedScene.Slides.AsReadOnly();
        }
        IReadOnlyList<ISlide> slideList2 = slideList;
        if (slideList2 is not null && slideList2.Count > 0)
        {
            ProgramState.CurrentSlide = slideList2[0];
        }
    }

    /// <summary>
    /// Only a story created by this context switches the main form to the story view.
    /// </summary>
    private void SetCurrentView()
    {
        if (IsNewStory && ProgramState.MainForm is not null)
        {
            ProgramState.MainForm.View = ViewType.Story;
        }
    }

    /// <summary>
    /// Reassigns the current story to the slides list side panel when a main form exists.
    /// </summary>
    private static void RefreshStage()
    {
        if (ProgramState.MainForm is not null)
        {
            ProgramState.MainForm.SlidesListSidePanel.Story = ProgramState.Story;
        }
    }

    /// <summary>
    /// Resume does nothing if Suspend never took effect, so disposing after a failed construction
    /// does not resume a form that was never suspended.
    /// </summary>
    protected override void DisposeManagedResources()
    {
        Resume();
    }

    protected override void DisposeUnmanagedResources()
    {
    }

}
