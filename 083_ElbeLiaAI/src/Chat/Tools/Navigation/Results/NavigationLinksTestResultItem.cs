/*
 * Wraps one master's title and link markdown as a successful conversation-type grouped item, with
 * anchored-shape title formatting turned off.
 */
using ElbeLia.AI.Analytics;

namespace ElbeLia.AI.Chat.Tools.Navigation.Results;

internal sealed class NavigationLinksTestResultItem : ToolGroupedResultItem
{
    public override bool UsesAnchoredShapeTitleFormatting => false;

    public NavigationLinksTestResultItem(string title, string descriptionMarkdown)
        : base(
            true,
            null,
            title,
            descriptionMarkdown,
            ResponseType.Conversation,
            null)
    {
    }
}
