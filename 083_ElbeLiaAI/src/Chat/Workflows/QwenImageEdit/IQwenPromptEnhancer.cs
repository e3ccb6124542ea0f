using ElbeLia.AI.Chat.Workflows.QwenImageEdit.Models;

namespace ElbeLia.AI.Chat.Workflows.QwenImageEdit;

internal interface IQwenPromptEnhancer
{
    /// <summary>
    /// Rewrites the request into the prompt the edit workflow uses.
    /// </summary>
    Task<QwenImageEditPrompt> EnhanceAsync(QwenPromptEnhancerRequest request, CancellationToken cancellationToken = default);
}
