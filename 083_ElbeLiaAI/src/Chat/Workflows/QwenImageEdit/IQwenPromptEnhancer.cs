/*
 * Declares one asynchronous call that builds a QwenImageEditPrompt from a
 * QwenPromptEnhancerRequest, with optional cancellation.
 */
using ElbeLia.AI.Chat.Workflows.QwenImageEdit.Models;
using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.AI.Chat.Workflows.QwenImageEdit;

internal interface IQwenPromptEnhancer
{
    Task<QwenImageEditPrompt> EnhanceAsync(QwenPromptEnhancerRequest request, CancellationToken cancellationToken = default);
}
