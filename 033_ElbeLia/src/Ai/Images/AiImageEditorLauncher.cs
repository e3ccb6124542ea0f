/*
 * Opens the AI image edit dialog over an image, keeping at most one dialog per launcher. Open
 * builds a live editor, an output adapter on a fresh stage service, a view model and the dialog,
 * then shows it centered on the main window. While it is open, project closed or loaded messages,
 * and disposing of the current project file, dispose the output and force the dialog shut. When
 * the dialog closes, Release disposes those subscriptions and the output and clears the
 * open-dialog field so the next Open creates a new one; a failure during setup runs the same
 * cleanup and rethrows.
 */
namespace ElbeLia.Ai.Images;

using System;
using System.Linq;
using System.Reactive.Linq;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

using AI.Chat.Tools.Images;
using AI.Chat.Workflows.ImageEditWorkflow;
using AI.Chat.Workflows.ImageEditWorkflow.Helpers;
using AI.Chat.Workflows.ImageEditWorkflow.Services;
using AI.Utils;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.UI;
using Zaldaren.Windows.Forms;
using Microsoft.VisualStudio.Threading;
using Serilog;
using View;
using ViewModel;

/// <summary>Opens Storyline's AI image editor over the current project picture stage.</summary>
internal sealed class AiImageEditorLauncher : IAiImageEditorLauncher
{
    private readonly IStorylineContext storylineContext;
    private readonly Func<IImageLiveEditWorkflow> liveEditWorkflowFactory;
    private readonly Func<AiConnectImagesHelper> imagesHelperFactory;
    private readonly Func<IAiGeneratedImageStageService> stageServiceFactory;
    private readonly IImageEditRequestSaving requestSaving;
    private readonly IMessageBoxExService messageBoxService;
    private readonly Zaldaren.ApplicationDispatcher.IMessageDispatcher messageDispatcher;
    private readonly JoinableTaskFactory joinableTaskFactory;
    private readonly ILogger logger;
    private readonly IFeatureFlagService featureFlagService;
    /// <summary>
    /// Non-null while a dialog is shown; it makes Open activate the existing window instead of
    /// opening a second one.
    /// </summary>
    private AiImageEditDialog? openDialog;

    /// <summary>Creates a launcher from Storyline's request object graph.</summary>
    public AiImageEditorLauncher(
        IStorylineContext storylineContext,
        Func<IImageLiveEditWorkflow> liveEditWorkflowFactory,
        Func<AiConnectImagesHelper> imagesHelperFactory,
        Func<IAiGeneratedImageStageService> stageServiceFactory,
        IImageEditRequestSaving requestSaving,
        IMessageBoxExService messageBoxService,
        Zaldaren.ApplicationDispatcher.IMessageDispatcher messageDispatcher,
        JoinableTaskFactory joinableTaskFactory,
        ILogger logger,
        IFeatureFlagService featureFlagService)
    {
        this.storylineContext = storylineContext;
        this.liveEditWorkflowFactory = liveEditWorkflowFactory;
        this.imagesHelperFactory = imagesHelperFactory;
        this.stageServiceFactory = stageServiceFactory;
        this.requestSaving = requestSaving;
        this.messageBoxService = messageBoxService;
        this.messageDispatcher = messageDispatcher;
        this.joinableTaskFactory = joinableTaskFactory;
        this.logger = logger;
        this.featureFlagService = featureFlagService;
    }

    /// <inheritdoc />
    public bool IsAvailable => Features.AiImageEditor.IsAvailable() || Features.AiImageEditorDev.IsAvailable();

    /// <inheritdoc />
    public event EventHandler? AvailabilityChanged
    {
        // Handlers are attached straight to FlagsChanged, so they run on any flag change, not only
        // for the two image editor features.
        add => featureFlagService.FlagsChanged += value;
        remove => featureFlagService.FlagsChanged -= value;
    }

    /// <inheritdoc />
    public void Open(BitmapSource image)
    {
        // A repeat call brings the open dialog forward and ignores the new image.
        if (openDialog is not null)
        {
            openDialog.Activate();
            return;
        }

        // A null image or unavailable feature returns silently with nothing created.
        if (image is null || !IsAvailable)
        {
            return;
        }

        string runName = ImageEditRequestFiles.CreateRunName();
        // The project id is passed as null when no project is loaded.
        var liveEditor = new AiImageLiveEditor(
            liveEditWorkflowFactory(),
            imagesHelperFactory(),
            storylineContext.Project?.Guid.ToString(),
            runName,
            joinableTaskFactory,
            logger);
        // Declared before the try so the catch can release whatever was created before a failure.
        AiImageEditOutput? output = null;
        IDisposable[] projectSubscriptions = [];
        try
        {
            output = new AiImageEditOutput(stageServiceFactory(), storylineContext, joinableTaskFactory);
            var viewModel = new AiImageEditDialogViewModel(image, liveEditor, output, requestSaving, joinableTaskFactory, logger);
            var dialog = new AiImageEditDialog(messageBoxService, viewModel);
            var projectOutput = output;
            // Disposes the output before closing so pending exports are canceled; the later Closed
            // handler disposes it again, which Dispose ignores.
            void CloseForProjectTransition()
            {
                projectOutput.Dispose();
                dialog.ForceClose();
            }

            // Closed and Loaded react to any project, while Disposing only reacts when it concerns
            // the current project file.
            projectSubscriptions = [
                messageDispatcher.GetObservable<ProjectFileBase<IProject>.Messages.Closed>()
                    .Subscribe(_ => CloseForProjectTransition()),
                messageDispatcher.GetObservable<ProjectFileBase<IProject>.Messages.Loaded>()
                    .Subscribe(_ => CloseForProjectTransition()),
                messageDispatcher.GetObservable<ProjectFileBase<IProject>.Messages.Disposing>()
                    .Where(message => ReferenceEquals(message.ProjectFile, storylineContext.CurrentProjectFile))
                    .Subscribe(_ => CloseForProjectTransition())];
            // Copies captured by the Closed handler hold the exact output and subscriptions built
            // by this call.
            AiImageEditOutput? closedOutput = output;
            IDisposable[] closedSubscriptions = projectSubscriptions;
            dialog.Closed += (_, _) => Release(closedOutput, closedSubscriptions);
            // Set before showing so a nested Open during ShowCentered finds the dialog and only
            // activates it.
            openDialog = dialog;
            dialog.ShowCentered(storylineContext.MainFormHandle);
        }
        catch
        {
            // Undoes partial setup, including subscriptions already made, then rethrows the
            // original exception.
            Release(output, projectSubscriptions);
            throw;
        }
    }

    /// <summary>
    /// Disposes the subscriptions first so no project message can act on a closing dialog, then the
    /// output, and finally clears openDialog to allow a new dialog.
    /// </summary>
    private void Release(AiImageEditOutput? output, IDisposable[] projectSubscriptions)
    {
        foreach (IDisposable subscription in projectSubscriptions)
        {
            subscription.Dispose();
        }
        output?.Dispose();
        openDialog = null;
    }
}
