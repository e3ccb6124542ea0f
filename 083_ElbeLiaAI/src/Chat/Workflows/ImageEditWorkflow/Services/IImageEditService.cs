/*
 * Lists the available image models and runs an edit request with a chosen model and prompt, such
 * as a model returned by GetModelsAsync.
 */
using ElbeLia.AI.Chat.Workflows.ImageEditWorkflow.Models;
using Zaldaren.ThreeSixty.Model;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.AI.Chat.Workflows.ImageEditWorkflow.Services;

internal interface IImageEditService
{
   Task<IReadOnlyList<AiConnectImageModel>> GetModelsAsync(CancellationToken cancellationToken);

   Task<ImageEditWorkflowResult> EditAsync(ImageEditWorkflowRequest request, AiConnectImageModel model, ImageEditPrompt prompt, CancellationToken cancellationToken);
}
