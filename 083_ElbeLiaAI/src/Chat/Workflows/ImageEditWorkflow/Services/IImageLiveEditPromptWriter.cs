/*
 * Plans and reviews area edits, the same two steps IImageLiveEditWorkflow offers, except that
 * review takes no folder argument.
 */
using ElbeLia.AI.Chat.Workflows.ImageEditWorkflow.Models;
using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.AI.Chat.Workflows.ImageEditWorkflow.Services;

internal interface IImageLiveEditPromptWriter
{
   Task<ImageAreaEditPlan> PlanAreaEditAsync(ImageAreaEditRequest request, CancellationToken cancellationToken);

   Task<ImageAreaReview> ReviewAreaEditAsync(ImageAreaReviewRequest request, CancellationToken cancellationToken);
}
