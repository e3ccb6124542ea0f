/*
 * View model for a legacy image edit tool result, which feeds the shared image tool base with
 * progress, the current iteration and the description taken from the result's arguments. A null
 * result or null arguments are tolerated: a new progress object, a null iteration id and a null
 * description are passed to the base, and the image details body is left empty.
 */
using ElbeLia.AI.Chat.Tools.Images;
using ElbeLia.Ai;
using System.Reactive.Concurrency;

using Zaldaren.Design.Ai;
using Zaldaren.Design.UI;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Tools;
using ElbeLia.AI.Chat.Tools.Args.Images;
using ElbeLia.AI.Chat.Tools.ToolResults;
using ElbeLia.AI.Utils;

using Microsoft.VisualStudio.Threading;

namespace ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels;

internal sealed class LegacyImageEditToolViewModel : ImageToolViewModelBase
{
    /// <summary>
    /// This is set once in the constructor, so IterationCount keeps that value for the life of the
    /// view model even if the service's count changes later.
    /// </summary>
    private readonly int iterationCountValue;

    protected override string ImageTaskType => "image:edit";
    protected override int IterationCount => iterationCountValue;

    public LegacyImageEditToolViewModel(LegacyImageEditToolResult toolResult,
                                        IStorylineContext storylineContext,
                                        IAiConnectionHelper aiConnectionHelper,
                                        AiConnectImagesHelper aiConnectImagesHelper,
                                        AiAnalyticsHelper aiAnalyticsHelper,
                                        IScheduler scheduler,
                                        EditImageIterationService editImageIterationService,
                                        ProjectModelHelper projectModelHelper,
                                        IAiGeneratedImageStageService aiGeneratedImageStageService,
                                        JoinableTaskFactory joinableTaskFactory)
        : base(toolResult?.Progress ?? new ImageToolProgress(),
               storylineContext,
               aiConnectionHelper,
               aiConnectImagesHelper,
               aiAnalyticsHelper,
               scheduler,
               editImageIterationService,
               projectModelHelper,
               aiGeneratedImageStageService,
               joinableTaskFactory,
               toolResult?.Args?.CurrentIterationId,
               toolResult?.Args?.PlainTextDescription)
    {
        LegacyImageEditArgs? args = toolResult?.Args;
        // The count is looked up from InitialIterationId, while the base receives
        // CurrentIterationId. A null id is passed straight through to the service.
        iterationCountValue = editImageIterationService.GetIterationCount(args?.InitialIterationId);
        // When args is null the details header is still set, paired with an empty markdown body.
        SetImageDetails(Properties.Resources.GenerateImageToolDetailsHeader,
                        args == null ? string.Empty : BuildImageDetailsMarkdown(args.PlainTextDescription, args.CustomStyle, args.Format));
    }
}
