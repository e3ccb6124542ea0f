/*
 * Creates the view model for an image-generation tool call, with the task type "image:generate".
 * Beyond the base behavior, it adds two buttons that share one command, which reopens the image
 * session through the image provider. One button goes first in Buttons and shows while generation
 * is running. The other goes in RightButtons and shows once image bytes exist. ApplyProgressState
 * keeps both visibilities in step with progress.
 */
using ElbeLia.Ai;
using Wpf = Zaldaren.Wpf;
using System;
using System.Linq;
using System.Reactive.Concurrency;
using System.Threading.Tasks;
using Zaldaren.Design.Ai;
using Zaldaren.Design.UI;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Tools.Images;
using ElbeLia.AI.Chat.Tools.Images.Args;
using ElbeLia.AI.Chat.Tools.Images.Results;
using ElbeLia.AI.Utils;
using Zaldaren.Wpf;
using Microsoft.VisualStudio.Threading;

namespace ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels
{
    internal sealed class GenerateImageToolViewModel : ImageToolViewModelBase
    {
        private readonly ToolButtonViewModel openDialogButton;
        private readonly ToolButtonViewModel openDialogToolButton;

        protected override string ImageTaskType => "image:generate";
        protected override string ToolName => "GenerateImageTool";

        public GenerateImageToolViewModel(
            GenerateImageToolResult toolResult,
            IStorylineContext storylineContext,
            IAiConnectionHelper aiConnectionHelper,
            AiConnectImagesHelper aiConnectImagesHelper,
            AiAnalyticsHelper aiAnalyticsHelper,
            IScheduler scheduler,
            EditImageIterationService editImageIterationService,
            ProjectModelHelper projectModelHelper,
            IAiGeneratedImageStageService aiGeneratedImageStageService,
            IAiImageEditorLauncher editorLauncher,
            JoinableTaskFactory joinableTaskFactory,
            IChatManager chatManager,
            Lazy<IChatControlViewModel> chatControlViewModel)
            : base(
                  toolResult?.Progress ?? new ImageToolProgress(),
                  storylineContext,
                  aiConnectionHelper,
                  aiConnectImagesHelper,
                  aiAnalyticsHelper,
                  scheduler,
                  editImageIterationService,
                  projectModelHelper,
                  aiGeneratedImageStageService,
                  editorLauncher,
                  joinableTaskFactory,
                  chatManager,
                  chatControlViewModel,
                  toolResult?.Args?.CurrentIterationId,
                  toolResult?.Args?.Description)
        {
            GenerateImageToolArgs args = toolResult?.Args;
            SetImageDetails(
                Properties.Resources.GenerateImageToolDetailsHeader,
                args is null ? string.Empty : BuildImageDetailsMarkdown(args.Description, args.CustomStyle, args.Format));

            // Each button gets its own AsyncCommand instance, so a run started from one does not
            // disable the other.
            openDialogButton = new ToolButtonViewModel(new AsyncCommand(OpenDialogAsync), string.Empty, Properties.Resources.OpenImageGenButtonToolTip, Wpf.Icons.IconType.Search)
            {
                ToolButtonStyle = true
            };
            // Inserted at index 0 so it comes before any buttons the base already added.
            Buttons.Insert(0, openDialogButton);

            // Hidden until ApplyProgressState finds image bytes.
            openDialogToolButton = new ToolButtonViewModel(new AsyncCommand(OpenDialogAsync), string.Empty, Properties.Resources.OpenImageGenButtonToolTip, Wpf.Icons.IconType.Search)
            {
                ToolButtonStyle = true,
                Visible = false
            };
            RightButtons.Add(openDialogToolButton);
        }

        private async Task OpenDialogAsync()
        {
            // With no session there is nothing to reopen, so the command does nothing.
            if (session is null)
            {
                return;
            }

            var first = session.PrefetchedImages.FirstOrDefault();
            if (first is not null)
            {
                // Copies the current media-library flag onto the first prefetched image, so the
                // reopened session shows that state.
                first.AddedToMediaLibrary = AddedToMediaLibrary;
            }

            // ConfigureAwait(true) resumes on the captured context, since the lines after it set
            // bound view-model properties.
            var images = await aiImageProvider.GenerateImagesFromSessionAsync(session).ConfigureAwait(true);
            foreach (var result in images ?? Array.Empty<ImageResult>())
            {
                // The returned images are not kept here; each one is disposed, and a null list is
                // treated as empty.
                result.Image?.Dispose();
            }

            // The cancelled notice appears only when the session was cancelled and no image exists
            // yet; a cancel after an image arrived leaves it hidden.
            if (session.CancellationTokenSource?.IsCancellationRequested == true && HasImage == false)
            {
                ShowCancelledMessage = true;
            }

            // refresh media library status
            UpdateMediaLibraryStatus();
        }
        
        protected override void ApplyProgressState()
        {
            base.ApplyProgressState();

            // The null checks cover calls that arrive before the constructor has assigned these
            // buttons.
            if (openDialogButton is not null)
            {
                openDialogButton.Visible = Generating;
            }

            if (openDialogToolButton is not null)
            {
                openDialogToolButton.Visible = imageBytes != null;
            }
        }
    }
}
