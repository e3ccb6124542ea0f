/*
 * Declares one asynchronous call that turns a QwenImageEditRequest into a QwenImageEditResult,
 * with optional cancellation.
 */
using ElbeLia.AI.Chat.Workflows.QwenImageEdit.Models;
using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.AI.Chat.Workflows.QwenImageEdit;

internal interface IQwenImageEditWorkflow
{
    Task<QwenImageEditResult> EditAsync(QwenImageEditRequest request, CancellationToken cancellationToken = default);
}
