/*
 * Wraps one scene change outcome, passing every argument straight to the base with the scene id in
 * the id position, and turns off anchored shape title formatting.
 */
using ElbeLia.AI.Analytics;

namespace ElbeLia.AI.Chat.Tools.Scenes;

internal sealed class SceneModificationResultItem : ToolGroupedResultItem
{
    public override bool UsesAnchoredShapeTitleFormatting => false;

    public SceneModificationResultItem(
        bool isSuccess,
        string sceneId,
        string title,
        string description,
        ResponseType responseType,
        string errorMessage = null)
        : base(isSuccess, sceneId, title, description, responseType, errorMessage)
    {
    }
}
