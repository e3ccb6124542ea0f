/*
 * Contract for editing a marked image area in steps: plan the edit, perform it with that plan, and
 * review the result, each cancellable.
 */
using System.Drawing;
using ElbeLia.AI.Chat.Workflows.ImageEditWorkflow.Models;
using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.AI.Chat.Workflows.ImageEditWorkflow;

internal interface IImageLiveEditWorkflow
{
   Task<ImageAreaEditPlan> PlanAreaEditAsync(ImageAreaEditRequest request, CancellationToken cancellationToken);

   /// <summary>
   /// Takes the plan from PlanAreaEditAsync, the image, mask and outlined images as data URI
   /// strings, and the image size and run labeling values.
   /// </summary>
   Task<ImageEditWorkflowResult> EditAreaAsync(
      ImageAreaEditRequest request,
      ImageAreaEditPlan plan,
      string imageDataUri,
      string maskDataUri,
      string outlinedDataUri,
      Size imageSize,
      string resourceId,
      string? runName,
      string label,
      int count,
      bool canBeSaved,
      CancellationToken cancellationToken);

   Task<ImageAreaReview> ReviewAreaEditAsync(ImageAreaReviewRequest request, string folder, CancellationToken cancellationToken);
}
