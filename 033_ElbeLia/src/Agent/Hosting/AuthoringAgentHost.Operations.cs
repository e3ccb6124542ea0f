/*
 * Takes agent operation requests, checks that the automation feature is available, and routes each
 * request by its trimmed operation id to a handler that drives editor commands and reports an
 * AgentOperationResult. The two public entry points check the feature flag, record activity, and
 * then pass the work to their core methods. Editor snapshots are built on the UI thread under a
 * ten-second deadline. DispatchAsync rejects most ids while a project open is pending or when no
 * project is loaded. project.open is queued on the main form and tracked in the shared projectOpen
 * status, and payloads are parsed as Newtonsoft JObjects, with failures reported as short codes.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.UI.SlideLayers;
using Zaldaren.Diagnostics;
using ElbeLia.Ai.ContentGeneration;
using ElbeLia.Commands;
using ElbeLia.Triggers.Internal.ViewModel.Automation;
using Microsoft.Extensions.Logging;
using Microsoft.VisualStudio.Threading;
using Newtonsoft.Json.Linq;
using Task = System.Threading.Tasks.Task;

namespace ElbeLia.Agent.Hosting;

/// <summary>
/// Hosting entry point for <see cref="IAuthoringAgentHost"/>: maps contract operation ids to
/// existing Design/Storyline commands and runs them on the UI thread.
/// Availability uses <see cref="Zaldaren.Configuration.Features.AuthoringAgentAutomation"/>.
/// </summary>
public sealed partial class AuthoringAgentHost : IAuthoringAgentHost
{
    /// <summary>
    /// Only stores the dependencies. The trigger automation service is wrapped in Lazy, so it is
    /// not created until its Value is first read.
    /// </summary>
    public AuthoringAgentHost(
        JoinableTaskFactory joinableTaskFactory,
        IProjectProvider projectProvider,
        StorylineStateProvider storylineStateProvider,
        ISlideLayerController slideLayerController,
        ISlideLayerSelection slideLayerSelection,
        ISlideLayersClipboard slideLayersClipboard,
        Lazy<ITriggerAutomationService> triggerAutomationService)
    {
        this.joinableTaskFactory = joinableTaskFactory;
        this.projectProvider = projectProvider;
        this.storylineStateProvider = storylineStateProvider;
        this.slideLayerController = slideLayerController;
        this.slideLayerSelection = slideLayerSelection;
        this.slideLayersClipboard = slideLayersClipboard;
        this.triggerAutomationService = triggerAutomationService;
    }

    /// <summary>
    /// The method is not async, so a null request throws ArgumentNullException straight to the
    /// caller instead of returning a faulted task.
    /// </summary>
    public Task<AgentOperationResult> ExecuteOperationAsync(AgentOperationRequest request, CancellationToken cancellationToken = default)
    {
        if (request is null)
        {
            throw new ArgumentNullException(nameof(request));
        }

        // When the feature is off, the caller gets a completed NotAvailable result that carries
        // the operation id, and no activity is recorded.
        if (!Features.AuthoringAgentAutomation.IsAvailable())
        {
            return Task.FromResult(AgentOperationResult.NotAvailable(request.OperationId));
        }

        AuthoringAgentAutomationActivity.RecordActivity();
        return ExecuteCoreAsync(request, cancellationToken);
    }

    /// <summary>
    /// Uses the same gate as ExecuteOperationAsync, but reports unavailability through the
    /// snapshot's FailureCode instead of a NotAvailable result.
    /// </summary>
    public Task<SnapshotResponse> GetEditorSnapshotAsync(CancellationToken cancellationToken = default)
    {
        if (!Features.AuthoringAgentAutomation.IsAvailable())
        {
            return Task.FromResult(new SnapshotResponse { FailureCode = "feature_unavailable" });
        }

        AuthoringAgentAutomationActivity.RecordActivity();
        return SnapshotCoreAsync(cancellationToken);
    }

    /// <summary>
    /// Combines the caller's token with a ten-second deadline, so a UI thread that never runs the
    /// snapshot delegate ends the wait instead of hanging it. Cancellation is reported as a code,
    /// and other exceptions are logged and reported as snapshot_failed with their type name and
    /// message, so this method does not throw to its caller.
    /// </summary>
    private async Task<SnapshotResponse> SnapshotCoreAsync(CancellationToken cancellationToken)
    {
        var sw = Stopwatch.StartNew();
        // The linked source cancels when either the caller's token is canceled or the timer fires.
        // The using declaration disposes it only after the awaited call has finished.
        using var deadlineCts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
        deadlineCts.CancelAfter(TimeSpan.FromSeconds(10));

        try
        {
            // BuildSnapshot runs synchronously inside the delegate, on the UI thread, and its
            // result is wrapped in a completed task.
            var snap = await AuthoringAgentUiFlush
                .RunOnUiThreadWithoutPostFlushAsync(joinableTaskFactory, () => Task.FromResult(BuildSnapshot()), deadlineCts.Token)
                .ConfigureAwait(false);
            Logger.LogInformation("AuthoringAgent snapshot completed in {ElapsedMs} ms", sw.ElapsedMilliseconds);
            return new SnapshotResponse { Snapshot = snap };
        }
        catch (OperationCanceledException)
        {
            // The caller's own token tells the two cancel sources apart. If the caller did not
            // cancel but ten seconds passed, the linked deadline fired and the code is
            // ui_unresponsive. If the caller canceled, the code is canceled.
            return new SnapshotResponse
            {
                FailureCode = cancellationToken.IsCancellationRequested ? "canceled" : "ui_unresponsive",
            };
        }
        catch (Exception ex)
        {
            Logger.LogError(ex, "AuthoringAgent snapshot failed after {ElapsedMs} ms", sw.ElapsedMilliseconds);
            return new SnapshotResponse { FailureCode = "snapshot_failed", ExceptionTypeName = ex.GetType().FullName, ExceptionMessage = ex.Message };
        }
    }

    /// <summary>
    /// Op ids that skip the post-operation flush.
    /// </summary>
    private static bool ShouldSkipPostOperationFlush(string operationIdTrimmed)
        => operationIdTrimmed switch
        {
            "authoring.noop" or "authoring.getEditorSnapshot"
                or "publish.wizard.selectTarget"
                or "authoring.formatShape.close" or "project.open"
                or "authoring.answerMissingFontsDialog" or "publish.wizard.open" or "publish.wizard.dismissSuccess"
                or "authoring.searchCommands" or "triggers.wizard.openEdit" or "triggers.wizard.snapshot"
                or "publish.wizard.snapshot" or "publish.wizard.publish"
                or "triggers.wizard.update" or "triggers.wizard.commit" or "triggers.wizard.cancel" or "publish.wizard.cancel"
                or "publish.web"
                or "authoring.answerUnsavedChangesPrompt" or "authoring.answerMetroMessageBox" or "authoring.formatShape.snapshot"
                or "triggers.wizard.openCreate"
                => true,
            _ => false
        };

    /// <summary>Synchronous dispatcher over the short operation-id switch.</summary>
    private Task<AgentOperationResult> DispatchAsync(AgentOperationRequest request, CancellationToken cancellationToken, string projectPath)
    {
        // A request whose token is already canceled throws OperationCanceledException here, before
        // any gate or handler runs.
        cancellationToken.ThrowIfCancellationRequested();
        // Trimming lets " authoring.noop " match the authoring.noop case. A null id becomes an
        // empty string, which passes through the gates below and then matches no case.
        var operationId = request.OperationId?.Trim() ?? string.Empty;

        // While a deferred project.open is Accepted or Running, only ids that
        // CanRunDuringProjectOpen allows get through. A null projectOpen yields a null Status,
        // which does not match, so nothing is blocked before the first open.
        if (projectOpen?.Status is "Accepted" or "Running" && !CanRunDuringProjectOpen(operationId))
        {
            return Task.FromResult(AgentFailure("project_open_in_progress"));
        }

        // Uses the static BaseCommand.HasProject, not projectProvider, as the project test for
        // every id that CanRunWithoutProject does not exempt.
        if (!BaseCommand.HasProject && !CanRunWithoutProject(operationId))
        {
            return Task.FromResult(AgentFailure("no_project"));
        }

        // Every handler runs synchronously on the current thread, and its result is wrapped in a
        // completed task. Some ids share a handler: publish.web and publish.wizard.open, and
        // authoring.stageClick and stage.clickDrawing. ShouldSkipPostOperationFlush keeps a
        // separate hand-written list of ids, so a new id added here must also be added there if it
        // should skip the flush. projectPath is used only by project.open.
        return operationId switch
        {
            "authoring.noop" => Task.FromResult(new AgentOperationResult { Succeeded = true }),
            "authoring.getEditorSnapshot" => Task.FromResult(new AgentOperationResult { Succeeded = true, Snapshot = BuildSnapshot() }),
            "authoring.insertRectangle" => Task.FromResult(InsertDrawingShapeByRegistrationName("NewRectangle", default(System.Drawing.Point?))),
            "authoring.insertDrawingShape" => Task.FromResult(InsertDrawingShape(request)),
            "authoring.insertTextBox" => Task.FromResult(InsertTextBox(request)),
            "authoring.setShapePlainText" => Task.FromResult(SetShapePlainText(request)),
            "authoring.invokeStageContextMenu" => Task.FromResult(InvokeStageContextMenu(request)),
            "authoring.contextMenu.snapshot" => Task.FromResult(ExecuteContextMenuSnapshot(request)),
            "project.open" => Task.FromResult(OpenProject(projectPath)),
            "project.save" => Task.FromResult(SaveProject()),
            "project.new" => Task.FromResult(NewProject()),
            "authoring.searchCommands" => Task.FromResult(SearchRegisteredCommands(request)),
            "authoring.invokeCommand" => Task.FromResult(InvokeRegisteredCommand(request)),
            "authoring.gallery.snapshot" => Task.FromResult(GallerySnapshot(request)),
            "authoring.gallery.select" => Task.FromResult(GallerySelect(request)),
            "authoring.selectSlide" => Task.FromResult(SelectSlide(request)),
            "authoring.enterSlideEditingView" => Task.FromResult(EnterSlideEditingView()),
            "authoring.selectNotesTab" => Task.FromResult(SelectNotesTab()),
            "authoring.setShapeEntranceAnimation" => Task.FromResult(SetShapeEntranceAnimation(request)),
            "authoring.shapeStates.snapshot" => Task.FromResult(ShapeStatesSnapshot(request)),
            "authoring.shapeStates.add" => Task.FromResult(ShapeStatesAdd(request)),
            "authoring.shapeStates.select" => Task.FromResult(ShapeStatesSelect(request)),
            "authoring.shapeStates.done" => Task.FromResult(ShapeStatesDone()),
            "authoring.shapeStates.setInitial" => Task.FromResult(ShapeStatesSetInitial(request)),
            "authoring.applyShapeFormatterAppearance" => Task.FromResult(ApplyShapeFormatterAppearance(request)),
            "triggers.snapshot" => Task.FromResult(TriggersSnapshot(request)),
            "triggers.select" => Task.FromResult(TriggersSelect(request)),
            "triggers.delete" => Task.FromResult(TriggersDelete(request)),
            "triggers.wizard.openCreate" => Task.FromResult(ScheduleTriggerWizardOpenCreate()),
            "triggers.wizard.openEdit" => Task.FromResult(ScheduleTriggerWizardOpenEdit(request)),
            "triggers.wizard.snapshot" => Task.FromResult(TriggerWizardSnapshot()),
            "triggers.wizard.update" => Task.FromResult(TriggerWizardUpdate(request)),
            "triggers.wizard.commit" => Task.FromResult(TriggerWizardCommit()),
            "triggers.wizard.cancel" => Task.FromResult(TriggerWizardCancel()),
            "authoring.formatShape.open" => Task.FromResult(ScheduleFormatShapeOpen(request)),
            "authoring.formatShape.snapshot" => Task.FromResult(BuildFormatShapeSnapshot()),
            "authoring.formatShape.applySolidFill" => Task.FromResult(FormatShapeApplySolidFill(request)),
            "authoring.formatShape.close" => Task.FromResult(FormatShapeCloseOperation()),
            "timeline.snapshot" => Task.FromResult(new AgentOperationResult { Succeeded = true, TimelineSnapshot = BuildTimelineSnapshot(request) }),
            "timeline.setPlayhead" => Task.FromResult(TimelineSetPlayhead(request)),
            "timeline.zoomIn" => Task.FromResult(TimelineZoomIn()),
            "timeline.zoomOut" => Task.FromResult(TimelineZoomOut()),
            "timeline.zoomToFit" => Task.FromResult(TimelineZoomToFit(request)),
            "timeline.selectItems" => Task.FromResult(TimelineSelectItems(request)),
            "slideLayers.snapshot" => Task.FromResult(new AgentOperationResult { Succeeded = true, SlideLayersSnapshot = BuildSlideLayersSnapshot() }),
            "guides.snapshot" => Task.FromResult(GuidesSnapshot()),
            "guides.setDisplay" => Task.FromResult(GuidesSetDisplay(request)),
            "guides.create" => Task.FromResult(GuidesCreate(request)),
            "guides.select" => Task.FromResult(GuidesSelect(request)),
            "guides.clear" => Task.FromResult(GuidesClear(request)),
            "slideLayers.selectLayers" => Task.FromResult(SlideLayersSelectLayers(request)),
            "slideLayers.setVisibility" => Task.FromResult(SlideLayersSetVisibility(request)),
            "slideLayers.move" => Task.FromResult(SlideLayersMove(request)),
            "slideLayers.setDim" => Task.FromResult(SlideLayersSetDim(request)),
            "slideLayers.activateClipboard" => Task.FromResult(SlideLayersActivateClipboard()),
            "authoring.clipboard.copy" => Task.FromResult(ClipboardCopy(request)),
            "authoring.clipboard.paste" => Task.FromResult(ClipboardPaste(request)),
            "publish.wizard.open" => Task.FromResult(SchedulePublishDialogOpen()),
            "publish.wizard.dismissSuccess" => Task.FromResult(PublishWizardDismissSuccess()),
            "publish.web" => Task.FromResult(SchedulePublishDialogOpen()),
            "publish.wizard.snapshot" => Task.FromResult(PublishWizardSnapshot()),
            "publish.wizard.selectTarget" => Task.FromResult(PublishWizardSelectTarget(request)),
            "publish.wizard.publish" => Task.FromResult(PublishWizardPublish()),
            "publish.wizard.cancel" => Task.FromResult(PublishWizardCancel()),
            "authoring.answerUnsavedChangesPrompt" => Task.FromResult(AnswerUnsavedChangesPrompt(request)),
            "authoring.answerMissingFontsDialog" => Task.FromResult(AnswerMissingFontsDialog(request)),
            "authoring.answerMetroMessageBox" => Task.FromResult(AnswerMetroMessageBox(request)),
            "stage.escapeDrawing" => Task.FromResult(StageEscapeDrawing()),
            "stage.abortDrawing" => Task.FromResult(StageAbortDrawing()),
            "stage.finishDrawing" => Task.FromResult(StageFinishDrawing()),
            "authoring.stageClick" or "stage.clickDrawing" => Task.FromResult(StageClickDrawing(request)),
            "preview.openSlide" => Task.FromResult(InvokePreviewRegistration("RibbonPreviewSlide")),
            "preview.openProject" => Task.FromResult(InvokePreviewRegistration("Preview")),
            "preview.snapshot" => Task.FromResult(ExecutePreviewSnapshotOperation()),
            "preview.close" => Task.FromResult(InvokePreviewRegistration("RibbonClosePreview")),
            _ => Task.FromResult(new AgentOperationResult { Succeeded = false, FailureCode = "unknown_operation" }),
        };
    }

    /// <summary>
    /// Schedules the open and returns at once instead of opening inline. The checks run in order:
    /// loading, then the main form, then an open already in progress, and each one fails with its
    /// own code. The status record is created before scheduling, so the dispatch gate blocks other
    /// ids from the moment this method returns.
    /// </summary>
    private AgentOperationResult OpenProject(string path)
    {
        if (ProjectFileBase<IProject>.Loading)
        {
            return AgentFailure("project_loading");
        }

        var main = BaseCommand.MainForm;

        // A missing or disposed main form gives nothing to post the open to, so the request is
        // refused before any status record is created.
        if (main is null or { IsDisposed: true })
        {
            return AgentFailure("no_main_form");
        }

        // This repeats the dispatch gate, so a second project.open sent while the first is
        // Accepted or Running is refused instead of replacing its status record.
        if (projectOpen?.Status is "Accepted" or "Running")
        {
            return AgentFailure("project_open_in_progress");
        }

        // Each accepted open replaces the previous record with a fresh request id, so only the
        // latest open's status is held.
        projectOpen = new ProjectOpenStatusDto
        {
            RequestId = Guid.NewGuid().ToString(),
            Path = path,
            Status = "Accepted",
        };

        try
        {
            // BeginInvoke queues RunOpenProject on the main form's message loop, so the open runs
            // after this method and the dispatch have returned.
            main.BeginInvoke(new Action(() => RunOpenProject(path)));
        }
        catch (InvalidOperationException ex)
        {
            // If scheduling fails, the record is marked Failed, which lifts the in-progress gate
            // for later requests.
            projectOpen.Status = "Failed";
            projectOpen.FailureCode = "open_schedule_failed";
            Logger.LogWarning(ex, "AuthoringAgent could not schedule project.open");
            return AgentFailure(projectOpen.FailureCode);
        }

        // ModalExecuteDeferred marks the work as still pending. The snapshot is taken before the
        // queued open runs, so it shows the editor state from before the open.
        return new AgentOperationResult { Succeeded = true, ModalExecuteDeferred = true, Snapshot = BuildSnapshot() };
    }

    /// <summary>
    /// Success is returned as soon as SaveCommand.Execute returns. This method does not check
    /// whether the save actually wrote the project.
    /// </summary>
    private static AgentOperationResult SaveProject()
    {
        if (ProjectFileBase<IProject>.Loading)
        {
            return AgentFailure("project_loading");
        }

        if (!BaseCommand.HasProject)
        {
            return AgentFailure("no_project");
        }

        Command.GetCommand<SaveCommand>().Execute();
        return new AgentOperationResult { Succeeded = true };
    }

    /// <summary>
    /// Judges the outcome by the project identity before and after NewCommand runs. If no project
    /// existed before, any non-null current project counts as success. If the current project is
    /// null afterwards, the result is new_project_failed.
    /// </summary>
    private static AgentOperationResult NewProject()
    {
        if (ProjectFileBase<IProject>.Loading)
        {
            return AgentFailure("project_loading");
        }

        // An aborted New leaves the current project's identity unchanged.
        var before = ProjectFile.Current?.Guid;
        Command.GetCommand<ElbeLia.Commands.NewCommand>().Execute();

        var after = ProjectFile.Current;
        if (after is null)
        {
            return AgentFailure("new_project_failed");
        }

        if (before.HasValue && after.Guid == before.Value)
        {
            return AgentFailure("new_project_aborted");
        }

        return new AgentOperationResult { Succeeded = true };
    }

    /// <summary>
    /// Keys are tried in the order path, Path, filePath, and the first non-null value wins. For
    /// example, {"Path":" a.story "} yields "a.story". Non-object JSON, and values the string cast
    /// rejects, are caught and reported as invalid_payload_json. A value that is present but blank
    /// is reported as path_required.
    /// </summary>
    private static bool TryGetPathFromPayload(string payloadJson, out string path, out string failureCode)
    {
        path = null;
        failureCode = null;
        if (string.IsNullOrWhiteSpace(payloadJson))
        {
            failureCode = "missing_payload";
            return false;
        }

        try
        {
            var obj = JObject.Parse(payloadJson);
            path = (string)obj["path"] ?? (string)obj["Path"] ?? (string)obj["filePath"];
        }
        catch (Exception ex)
        {
            Logger.LogWarning(ex, "AuthoringAgent invalid PayloadJson");
            failureCode = "invalid_payload_json";
            return false;
        }

        if (string.IsNullOrWhiteSpace(path))
        {
            failureCode = "path_required";
            return false;
        }

        path = path.Trim();
        return true;
    }

    /// <summary>
    /// Failures built here carry only a code and no exception details.
    /// </summary>
    private static AgentOperationResult AgentFailure(string failureCode) => new() { Succeeded = false, FailureCode = failureCode };

    /// <summary>
    /// Looks for the slide id under slideId, SlideId, slideGuid and SlideGuid, in that order. An
    /// explicit JSON null counts as missing. Any other token is turned into text and parsed as a
    /// Guid, so a number or malformed text is reported as slide_id_invalid.
    /// </summary>
    private AgentOperationResult SelectSlide(AgentOperationRequest request)
    {
        if (string.IsNullOrWhiteSpace(request.PayloadJson))
        {
            return AgentFailure("missing_payload");
        }

        JObject root;
        try
        {
            root = JObject.Parse(request.PayloadJson);
        }
        catch (Exception ex)
        {
            Logger.LogWarning(ex, "AuthoringAgent selectSlide invalid PayloadJson");
            return AgentFailure("invalid_payload_json");
        }

        var idToken = root["slideId"] ?? root["SlideId"] ?? root["slideGuid"] ?? root["SlideGuid"];
        if (idToken is null or { Type: JTokenType.Null })
        {
            return AgentFailure("slide_id_required");
        }

        if (!Guid.TryParse(idToken.ToString(), out var slideGuid))
        {
            return AgentFailure("slide_id_invalid");
        }

        // The project comes from projectProvider here, so the check can still fail after the
        // BaseCommand.HasProject gate in DispatchAsync has passed.
        var project = projectProvider.Project;
        if (project is null)
        {
            return AgentFailure("no_project");
        }

        // An id that parses but matches no slide in the current project fails with
        // slide_not_found, and navigation is not attempted.
        var slide = project.GetSlide(slideGuid);
        if (slide is null)
        {
            return AgentFailure("slide_not_found");
        }

        ProjectNavigator.ShowSlide(slide, true, false);
        return new AgentOperationResult { Succeeded = true };
    }

    /// <summary>
    /// Picks a slide in three steps: the current slide, then the current scene's slide, then the
    /// first selected scene, in state order, that resolves to a slide. No slide from any step gives
    /// no_slide_context.
    /// </summary>
    private AgentOperationResult EnterSlideEditingView()
    {
        var project = projectProvider.Project;
        if (project is null)
        {
            return AgentFailure("no_project");
        }

        // Prefer the current slide or the current scene's slide; fall back to any selected scene's slide.
        var slide = projectProvider.CurrentSlide ?? ResolveSlideFromScene(projectProvider.CurrentScene);
        if (slide is null)
        {
            // The storyline state is read only when the current slide and scene give no slide. A
            // null selection list skips the loop.
            var selectedSceneIds = storylineStateProvider.GetStorylineState().SelectedSceneIds;
            if (selectedSceneIds is not null)
            {
                foreach (var sceneId in selectedSceneIds)
                {
                    slide = ResolveSlideFromScene(project.GetScene(sceneId));
                    if (slide is not null)
                    {
                        break;
                    }
                }
            }
        }

        if (slide is null)
        {
            return AgentFailure("no_slide_context");
        }

        ProjectNavigator.ShowSlide(slide, true, false);
        return new AgentOperationResult { Succeeded = true };
    }

    private AgentOperationResult SelectNotesTab()
    {
        // Precondition: there is an open slide with a live editor in the standard slide view.
        if (projectProvider.Project is null)
        {
            return AgentFailure("no_project");
        }

        // A missing slide view and a view with no slide are reported as different codes, so a
        // caller can tell an editor that is not ready from one with no active slide.
        var slideView = BaseCommand.SlideView;
        if (slideView is null)
        {
            return AgentFailure("editor_not_ready");
        }

        if (slideView.Slide is null)
        {
            return AgentFailure("no_active_slide");
        }

        try
        {
            // Exceptions from the view are caught and returned with their type, message and copied
            // Data, so the failure reaches the caller as a result instead of escaping the
            // dispatch.
            slideView.SelectNotesTab();
            return new AgentOperationResult { Succeeded = true };
        }
        catch (Exception ex)
        {
            Logger.LogError(ex, "AuthoringAgent selectNotesTab failed");
            return new AgentOperationResult
            {
                Succeeded = false,
                FailureCode = "select_notes_tab_failed",
                ExceptionTypeName = ex.GetType().FullName,
                ExceptionMessage = ex.Message,
                ExceptionData = CopyExceptionData(ex),
            };
        }
    }

    /// <summary>
    /// A null scene, a null slide list or an empty slide list gives null. Otherwise the scene's
    /// Primary slide is returned if set, else its first slide. Primary is consulted only when the
    /// scene has at least one slide.
    /// </summary>
    private static ISlide ResolveSlideFromScene(IScene scene)
    {
        if (scene?.Slides is null || scene.Slides.Count == 0)
        {
            return null;
        }

        return scene.Primary ?? scene.Slides.FirstOrDefault();
    }
}
