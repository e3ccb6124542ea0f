/*
 * Holds the shared flow for turning AI result JSON into slides and placing them in the project.
 * DoWorkAsync picks the slide to insert after, then CreateContentAsync switches to the main
 * thread, calls the AddHistory hook and builds slides through the abstract CreateContentCore
 * inside a batch operation. Non-empty results go to AddContentAsync, which waits until undo
 * registration is enabled and no undo group is open. It then opens an undo group and calls
 * AddContentCore, which chooses a scene through GetTargetScene and moves the slides there. An
 * analytics event with the slide count follows, and GetResult describes where the slides landed.
 */
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Diagnostics;
using Zaldaren.Drawing.Imaging;
using static Zaldaren.Instances;
using Zaldaren.Model.AI;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Autofac;
using Microsoft.Extensions.Logging;
using Microsoft.VisualStudio.Threading;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ElbeLia.Ai.Import.Operations;

internal abstract class ImportAiDataOperationBase : IAiImportOperation
{
    /// <summary>
    /// Set only while WaitForUndoReadyAsync is waiting; the message subscription completes it once
    /// undo is ready, and the wait clears it afterwards.
    /// </summary>
    private TaskCompletionSource<bool> undoReadyTcs;
    private readonly string resultType;
    private readonly JoinableTaskFactory jtf;

    protected abstract string ContentTypeName { get; }
    protected abstract string NewSceneDefaultName { get; }
    protected abstract string AiGeneratedContentType { get; }
    private string DescriptionFormatStringSingle => Resources.AiImportResultDescriptionSingleSlideFormatString;

    private string DescriptionFormatStringMultiple => Resources.AiImportResultDescriptionMultipleSlidesFormatString;

    protected string AiResultJson { get; }

    protected AiImportContext Context { get; }

    protected ImportAiDataOperationBase(string aiResultJson, string contextJson, string resultType)
    {
        AiResultJson = aiResultJson;
        Context = AiImportContext.FromJson(contextJson);
        this.resultType = resultType;
        this.jtf = ContainerFactoryBase.Container.Resolve<JoinableTaskFactory>();

        // The source is completed only when the current undo manager is not grouping and has
        // registration enabled; that completion is what ends the polling in WaitForUndoReadyAsync.
        Zaldaren.ApplicationDispatcher.Messages.Observe(new[] { typeof(IsUndoRegistrationEnabledChanged), typeof(AfterCloseUndoGroup) }).Subscribe(_ =>
        {
            if (undoReadyTcs is not null && ProjectProvider.Current.UndoManager is { IsGrouping: false } undoManager && undoManager.IsUndoRegistrationEnabled)
            {
                undoReadyTcs.TrySetResult(true);
            }
        });
    }

    public async Task<AiImportOperationResult> DoWorkAsync()
    {
        // Measured before content creation starts, so the duration spans from the export time to
        // the start of this import, not the import itself.
        TimeSpan importDuration = DateTime.Now - Context.ExportTime;
        // Because of ConfigureAwait(false), analytics and result building may continue off the
        // main thread.
        List<ISlide> insertedSlides = (await CreateContentAsync(Context, GetInsertAfterSlide(Context)).ConfigureAwait(false)).ToList();

        TrackAnalytics(importDuration, insertedSlides.Count);

        return GetResult(insertedSlides);
    }

    /// <summary>
    /// Resolution order: the scene of the slide open in slide view, then a scene chosen by the
    /// export option, then the current scene, then the first scene.
    /// </summary>
    protected virtual IScene GetTargetScene(AiImportContext context)
    {
        ISlide slideViewSlide = GetSlideViewSlide(context);
        if (slideViewSlide is not null)
        {
            return slideViewSlide.Scene;
        }

        // For "Project" a new scene is created; for scene options the last listed guid must match
        // a scene; for slide options the last guid is looked up as a slide. Example:
        // "SelectedSlides" with guids [g1, g2] targets g2's scene. An unknown option or a null
        // context gives null and falls through.
        IScene targetScene = context?.ExportOption switch
        {
            "Project" => GetNewScene(),
            "Scene" or "SelectedScenes" => ProjectProvider.Current?.GetAllScenes().FirstOrDefault(scene => scene.Guid == context.Guids.LastOrDefault()),
            "Slide" or "SelectedSlides" or "SpecificSlides" => SlideFromGuid(context.Guids.LastOrDefault())?.Scene,
            _ => null
        };

        return targetScene ?? ProjectProvider.CurrentScene ?? ProjectProvider.Current?.Scenes.FirstOrDefault();
    }

    protected virtual bool AddContentCore(AiImportContext context, IList<ISlide> newSlides, ISlide insertAfterSlide, IUndoGroup undoGroup)
    {
        IScene targetScene = GetTargetScene(context);

        if (targetScene is null)
        {
            MessageBoxEx.ShowError(ElbeLia.Properties.Resources.AiImportErrorMessage);
            return false;
        }

        // First() needs a non-empty list, which CreateContentCore's caller checks. If the first
        // new slide is already in the target scene, nothing is moved and the add counts as done.
        if (targetScene.Slides.Contains(newSlides.First()))
        {
            return true;
        }

        // The collection is added to the undo group before MoveSlides changes it, and the batch
        // operation spans both the move and the modified notice.
        undoGroup.Add(targetScene.Slides);
        using BatchOperation transaction = new(Resources.AddAiContentTransactionName, ProjectProvider.Current);

        MoveSlides(newSlides, targetScene, insertAfterSlide);
        ProgramState.MainForm.StoryBoard.NotifyProjectModified();

        return true;
    }

    protected virtual AiImportOperationResult GetResult(IList<ISlide> insertedSlides)
    {
        if (!insertedSlides.Any())
        {
            return new AiImportOperationResult(false, ContentTypeName, Resources.AiImportResultNoSlides, string.Empty);
        }

        // Scene and slide numbers are made one-based for display. Example: slides at indexes 3 to
        // 5 in scene index 0 are reported as scene 1, slides 4 to 6.
        int scene = insertedSlides.First().Scene.Index + 1;
        int firstIndex = insertedSlides.First().Index + 1;
        int lastIndex = insertedSlides.Last().Index + 1;

        string addedAt = insertedSlides.Count > 1
            ? string.Format(DescriptionFormatStringMultiple, scene, firstIndex, lastIndex)
            : string.Format(DescriptionFormatStringSingle, scene, firstIndex);

        // The reported key is always that of the first inserted slide.
        return new AiImportOperationResult(true, ContentTypeName, addedAt, insertedSlides.First().UniqueKey);
    }

    protected IScene GetNewScene()
    {
        if (ProjectProvider.Current is null)
        {
            return null;
        }

        string name = GetNewSceneName(ProjectProvider.Current.Scenes);
        IScene scene = ProjectProvider.CurrentScene;
        // Events are suspended while the scene is created and renamed. The previous current scene
        // is restored before they resume, even if creation throws.
        ProjectFile.Current.SuspendEvents();
        try
        {
            IScene newScene = ProjectProvider.Current.Scenes.New();
            newScene.Name = name;
            return newScene;
        }
        finally
        {
            // don't steal focus
            ProjectProvider.CurrentScene = scene;
            ProjectFile.Current.ResumeEvents();
        }
    }

    protected string GetNewSceneName(IScenes scenes)
    {
        string name = NewSceneDefaultName;
        int suffix = 1;
        // Appends the first free numeric suffix. Example: with "Quiz" and "Quiz 1" taken, it tries
        // "Quiz 1", then returns "Quiz 2".
        while (scenes.Any(scene => scene.Name == name))
        {
            name = $"{NewSceneDefaultName} {suffix}";
            suffix++;
        }

        return name;
    }

    protected ISlide GetSlideViewSlide(AiImportContext context)
    {
        // Returns null in project view, when no current slide id is given, or when the id matches
        // no slide. A null context or a missing id is looked up as Guid.Empty.
        if (context?.StorylineState.View == "Project" ||
            SlideFromGuid(context?.StorylineState.CurrentSlideId ?? Guid.Empty) is not { } slideViewSlide)
        {
            return null;
        }

        return slideViewSlide;
    }

    protected static void MoveSlides(IList<ISlide> newSlides, IScene targetScene, ISlide insertAfterSlide)
    {
        // Slides are first appended to the end of the scene. With an insert-after slide they then
        // get consecutive indexes right after it; for example, after index 2, three slides go to
        // 3, 4 and 5.
        foreach (ISlide newSlide in newSlides)
        {
            targetScene.Slides.Add(newSlide);
        }

        if (insertAfterSlide is null)
        {
            return;
        }

        int insertIndex = insertAfterSlide.Index + 1;
        foreach (ISlide newSlide in newSlides)
        {
            newSlide.Index = insertIndex;
            insertIndex++;
        }
    }

    protected ISlide SlideFromGuid(Guid guid)
    {
        // Searches every slide of every scene and returns the first with a matching guid. It
        // returns null when no project is open or none matches.
        return ProjectProvider.Current?.GetAllScenes().SelectMany(scene => scene.Slides).FirstOrDefault(slide => slide.Guid == guid);
    }

    protected virtual void AddHistory()
    {
        // Don't add history by default. Some parts of AI import will use BeginUndoGrouping().
    }

    private async Task WaitForUndoReadyAsync()
    {
        // If registration is off or a group is open, a fresh source is created and polled every
        // 100 ms until the subscription completes it; no timeout applies.
        if (!ProjectProvider.Current.UndoManager.IsUndoRegistrationEnabled || ProjectProvider.Current.UndoManager.IsGrouping)
        {
            undoReadyTcs = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            while (!undoReadyTcs.Task.IsCompleted)
            {
                await Task.Delay(100).ConfigureAwait(false);
            }
            undoReadyTcs = null;
        }
    }

    protected abstract void AddAnalyticsProperties(IDictionary<string, object> properties);

    protected abstract IEnumerable<ISlide> CreateContentCore(AiImportContext context);

    private void TrackAnalytics(TimeSpan importDuration, int slideCount)
    {
        // These base properties go with every operation; subclasses append their own through
        // AddAnalyticsProperties before the event is sent.
        Dictionary<string, object> eventProperties = new Dictionary<string, object>
        {
            {"project-id", ProjectFile.Current.Project.Guid.ToString()},
            {"ai-operation-duration-seconds", importDuration.TotalSeconds},
            {"ai-operation-type", resultType},
            {"ai-export-option", Context.ExportOption},
            {"ai-generated-slide-count", slideCount}
        };

        if (Context.ExportOption == "SelectedSlides")
        {
            eventProperties.Add("ai-selected-slide-count", Context.StorylineState.SelectedSlideCount);
        }
        AddAnalyticsProperties(eventProperties);

        Analytics.Track("ai-operation-completed", eventProperties);
    }

    private ISlide GetInsertAfterSlide(AiImportContext context)
    {
        if (GetSlideViewSlide(context) is { } slideViewSlide)
        {
            return slideViewSlide;
        }

        // Without a slide-view slide, only slide-based export options give an insert point, the
        // slide with the last listed guid; scene and project options append at the end.
        return context?.ExportOption is "Slide" or "SelectedSlides" or "SpecificSlides" ? SlideFromGuid(context.Guids.LastOrDefault()) : null;
    }

    private async Task<IEnumerable<ISlide>> CreateContentAsync(AiImportContext context, ISlide insertAfterSlide)
    {
        IList<ISlide> newSlides;
        try
        {
            // Ensure we're on the main thread so that undo transaction can capture state
            await jtf.SwitchToMainThreadAsync();
            // AddHistory runs on the main thread before any slide is created, so an override sees
            // the state before it changes.
            AddHistory();

            using (new BatchOperation(Resources.AddAiContentTransactionName, ProjectProvider.Current))
            {
                // ToList forces CreateContentCore to run inside the batch operation; a lazy
                // sequence would otherwise run after the batch ends.
                newSlides = CreateContentCore(context).ToList();
                foreach (ISlide slide in newSlides)
                {
                    // The content-type tag is added only when the importer has not set one, and
                    // every slide's selection is cleared.
                    if (!slide.AdditionalProperties.Contains("AiGeneratedContentType"))
                    {
                        slide.AdditionalProperties.Add("AiGeneratedContentType", AiGeneratedContentType);
                    }
                    slide.Shapes.Layers.ClearSelection(SelectionReason.ClearAll);
                }
            }

            // An empty result skips scene placement and undo grouping entirely.
            if (!newSlides.Any())
            {
                return newSlides;
            }

            // Only track analytics events on success (i.e., not users cancelled dialogs)
            if (await AddContentAsync(context, newSlides, insertAfterSlide).ConfigureAwait(true))
            {
                return newSlides;
            }
        }
        catch (Exception e)
        {
            ErrorReporter.SendSilentlyAsync(e).Forget();
            Loggers.AiPanel.LogError(e, "Error deserializing AI Quiz JSON: \n{AiResultJson}\n", AiResultJson ?? string.Empty);
            MessageBoxEx.ShowError(Resources.AiImportErrorMessage);
        }

        return Array.Empty<ISlide>();
    }

    private async Task<bool> AddContentAsync(AiImportContext context, IList<ISlide> newSlides, ISlide insertAfterSlide)
    {
        // The wait runs before the switch to the main thread, so the undo group is opened only
        // after undo is ready.
        await WaitForUndoReadyAsync().ConfigureAwait(false);

        // Ensure we're on the main thread so that undo transaction can capture state
        await jtf.SwitchToMainThreadAsync();
        IUndoGroup undoGroup = ProjectProvider.Current.UndoManager.BeginUndoGrouping(Resources.AddAiContentTransactionName);
        try
        {
            return AddContentCore(context, newSlides, insertAfterSlide, undoGroup);
        }
        finally
        {
            // The group is disposed whether AddContentCore returns true, returns false or throws.
            undoGroup?.Dispose();
        }
    }
}
