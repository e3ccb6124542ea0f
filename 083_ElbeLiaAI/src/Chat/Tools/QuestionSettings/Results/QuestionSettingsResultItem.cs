/*
 * A per-slide result row that adds incompatibility and change flags. It displays as a success only
 * when it succeeded with no incompatibilities, so a partly applied slide shows as a failure.
 */
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.Tools;

namespace ElbeLia.AI.Chat.Tools.QuestionSettings.Results;

internal class QuestionSettingsResultItem(
    bool isSuccess,
    string title,
    string? description,
    ResponseType responseType,
    string? errorMessage = null,
    bool hasIncompatibilities = false,
    bool hadActualChanges = false)
    : ToolGroupedResultItem(isSuccess, shapeId: null, title, description, responseType, errorMessage)
{
    public bool HasIncompatibilities { get; } = hasIncompatibilities;

    public bool HadActualChanges { get; } = hadActualChanges;

    public override GroupedResultDisplayStatus DisplayStatus =>
        IsSuccess && !HasIncompatibilities
            ? GroupedResultDisplayStatus.Success
            : GroupedResultDisplayStatus.Failure;
}
