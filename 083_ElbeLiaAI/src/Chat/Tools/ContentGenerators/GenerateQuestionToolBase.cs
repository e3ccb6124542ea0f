/*
 * Shared base that fixes the response type to Generation for every question tool deriving from it.
 */
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.Tools.ToolResults;

namespace ElbeLia.AI.Chat.Tools.ContentGenerators;

internal abstract class GenerateQuestionToolBase<T> : SyncToolBase<T> {
    public override ResponseType ResponseType => ResponseType.Generation;
}
