/*
 * Creates the view model for an image-edit tool call from a result that may be null. When there is
 * no progress, a fresh ImageToolProgress is passed to the base. The current iteration id and
 * plain-text description come from the args, and null args give null values. The task type string
 * is "image:edit".
 */
using ElbeLia.Ai;
using System;
using System.Reactive.Concurrency;
using Zaldaren.Design.Ai;
using Zaldaren.Design.UI;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Tools.Images;
using ElbeLia.AI.Chat.Tools.Images.Args;
using ElbeLia.AI.Chat.Tools.Images.Results;
using ElbeLia.AI.Utils;
using Microsoft.VisualStudio.Threading;

namespace ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels
{
    internal sealed class EditImageToolViewModel : ImageToolViewModelBase
    {
        private readonly int iterationCountValue;

        protected override string ImageTaskType => "image:edit";
        protected override string ToolName => "EditImageTool";
        /// <summary>
        /// Fixed at construction, so later iterations do not change this value.
        /// </summary>
        protected override int IterationCount => iterationCountValue;

        public EditImageToolViewModel(
            EditImageToolResult toolResult,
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
                  toolResult?.Args?.PlainTextDescription)
        {
            EditImageToolArgs args = toolResult?.Args;
            // The count is looked up from the initial iteration id, not the current one passed to
            // the base, so it covers the whole edit chain started there.
            iterationCountValue = editImageIterationService.GetIterationCount(args?.InitialIterationId);
            // Uses the same details header as the generate tool; null args leave the details body
            // empty.
            SetImageDetails(
                Properties.Resources.GenerateImageToolDetailsHeader,
                args is null ? string.Empty : BuildImageDetailsMarkdown(args.PlainTextDescription, args.CustomStyle, args.Format));
        }
    }
}
