using ElbeLia.AI.Chat.Workflows.ImageEditWorkflow.Models;

namespace ElbeLia.AI.Chat.Workflows.ImageEditWorkflow.Services;

internal interface IImageLiveEditPromptWriter
{
   Task<ImageAreaEditPlan> PlanAreaEditAsync(ImageAreaEditRequest request, CancellationToken cancellationToken);

   Task<ImageAreaReview> ReviewAreaEditAsync(ImageAreaReviewRequest request, CancellationToken cancellationToken);
}
