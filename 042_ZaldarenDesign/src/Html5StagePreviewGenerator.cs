/*
 * Publishes a project as an HTML5 stage preview on a single-thread STA scheduler and returns the
 * path of the generated preview frame. It returns an empty string when the worker returns false,
 * is canceled or faults. One cancellation state is kept at a time, and each new request replaces
 * it. Cancel is triggered by slide changes, project loads and disposal of the loaded project, so
 * publishing for outdated content is abandoned. The generator hooks static ProjectFile events and
 * the current project's Disposing event, and Dispose unhooks them.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Design.Publish;
using static Zaldaren.Instances;
using Zaldaren.Player;
using Zaldaren.Threading.TaskSchedulers;
using Zaldaren.Windows.Forms.Publishing;

namespace Zaldaren.Design
{
    internal sealed class Html5StagePreviewGenerator : IDisposable
    {
        private CancellationTokenPlayerTaskState cancellationTokenState;
        private StaTaskScheduler taskScheduler;
        private IProject currentProject;

        internal Html5StagePreviewGenerator()
        {
            // One STA thread, so queued publishes run one after another rather than in parallel.
            taskScheduler = new StaTaskScheduler(1);

            ProjectFile.CurrentSlideChanged += ProjectFile_SlideChange;
            ProjectFileBase<IProject>.Loaded += ProjectFile_ProjectLoaded;
        }

        internal async Task<string> GeneratePreviewAsync(IProject project, IPlayerContentProvider contentProvider, CancellationToken cancellationToken)
        {
            // The earlier request's state is disposed before being replaced, so Cancel afterwards
            // reaches only the newest request.
            if (cancellationTokenState is not null)
                cancellationTokenState.Dispose();

            cancellationTokenState = new CancellationTokenPlayerTaskState(cancellationToken);
            
            // These lines change the passed project's publish settings in place before the worker
            // reads them.
            project.PublishSetting.Language = project.Languages.DisplayLanguage;
            project.PublishSetting.LanguageOutputType = LanguageOutputTypeResolver.ForStagePreview(project);
            // A single-language project with no language output type publishes just its display
            // language.
            if (project.IsMultiLanguageProject == false && project.PublishSetting.LanguageOutputType == LanguageOutputType.None)
            {
                project.PublishSetting.Languages = [project.Languages.DisplayLanguage];
                project.PublishSetting.PrimaryLanguage = project.Languages.PrimaryLanguage;
            }

            var outputFolder = WorkingPublishFolder.GetProjectPreviewScratchPath(project.UniqueKey);
            // The worker publishes the project argument, whose settings were just adjusted, into
            // the folder named by its key.
            var publishWorker = new PublishWorker(project, PlayerWriterType.Preview, PlayerParts.Html5, contentProvider,
                                                  cancellationTokenState, new PlayerWriterFactory(), [], outputFolder);
            // Passing the state's token means a token canceled before the task starts yields a
            // canceled task, which WaitForWorkerAsync turns into false.
            var workerTask = Task.Factory.StartNew(() => publishWorker.PerformPublish(), cancellationTokenState.Token, TaskCreationOptions.None, taskScheduler);
            var publishCompleted = await WaitForWorkerAsync(workerTask).ConfigureAwait(false);
            return publishCompleted
                ? Path.Combine(outputFolder, "preview-frame.html")
                : string.Empty;
        }

        internal void Cancel()
        {
            cancellationTokenState?.Cancel();
        }

        /// <summary>
        /// The when filters make each catch apply only if the task itself ended canceled or
        /// faulted. A cancellation gives false quietly, and a fault is reported to ErrorReporter
        /// before returning false.
        /// </summary>
        internal static async Task<bool> WaitForWorkerAsync(Task<bool> workerTask)
        {
            try
            {
                return await workerTask.ConfigureAwait(false);
            }
            catch (OperationCanceledException) when (workerTask.IsCanceled)
            {
                return false;
            }
            catch (Exception exception) when (workerTask.IsFaulted)
            {
                await ErrorReporter.HandleForegroundExceptionAsync(exception).ConfigureAwait(false);
                return false;
            }
        }

        /// <summary>Callback for the project disposing event.</summary>
        private void Project_Disposing(object sender, EventArgs e)
        {
            Cancel();
            CleanupProjectReferences();
        }

        /// <summary>Callback for the project file loaded event.</summary>
        private void ProjectFile_ProjectLoaded(object sender, EventArgs e)
        {
            // Any preview running for the previous project is canceled before the project
            // references are swapped.
            Cancel();
            CleanupProjectReferences();
            // Hooking Disposing lets the generator cancel and drop its reference when this project
            // goes away.
            currentProject = ProjectFile.Current?.Project;
            if (currentProject is not null)
                currentProject.Disposing += Project_Disposing;
        }

        /// <summary>Callback for the slide change event.</summary>
        private void ProjectFile_SlideChange(object sender, EventArgs e)
        {
            Cancel();
        }

        private void CleanupProjectReferences()
        {
            if (currentProject is null)
                return;

            // Unhooking keeps the disposed or replaced project from calling back into this
            // generator.
            currentProject.Disposing -= Project_Disposing;
            currentProject = null;
        }

        public void Dispose()
        {
            cancellationTokenState?.Dispose();
            cancellationTokenState = null;

            // Disposing the scheduler after the cancellation state ends its worker thread; the
            // fields are nulled so a second Dispose skips both.
            taskScheduler?.Dispose();
            taskScheduler = null;
            CleanupProjectReferences();

            ProjectFile.CurrentSlideChanged -= ProjectFile_SlideChange;
            ProjectFileBase<IProject>.Loaded -= ProjectFile_ProjectLoaded;
        }
    }
}
