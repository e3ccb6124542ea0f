/*
 * Immutable record of one generated text with its prompt and tone keys, the prompt text, and a
 * retry count that defaults to zero.
 */
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.Ai.Writer.ViewModel
{
    internal record GeneratedContentItem(
        string Content,
        AiConnectPromptKeys? PromptKey,
        AiConnectToneKeys? ToneKey,
        string PromptText,
        int RetryAttempt = 0);
}
