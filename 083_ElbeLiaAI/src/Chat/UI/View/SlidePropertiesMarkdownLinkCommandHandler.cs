using ElbeLia.AI.Chat.Tools.Slides;
using ElbeLia.AI.Properties;
using Zaldaren.Wpf.Controls.MarkdownViewer;

namespace ElbeLia.AI.Chat.UI.View;

// Change together:
// - Markdown-rendered slide-properties deep links in AI chat output.
// - Must stay synchronized with SlidePropertiesNavigation and property-card row IDs.
internal sealed class SlidePropertiesMarkdownLinkCommandHandler : IMarkdownLinkTargetCommandHandler
{
    public const string CommandName = "slideProperties";

    public string Command => CommandName;

    public string TargetNotFoundMessage => Resources.AiChatSlidePropertiesLinkTargetNotFound;

    public bool CanExecute(MarkdownCommandRequest request)
    {
        return true;
    }

    /// <summary>
    /// Only the id is validated here; whether it resolves is left to SlidePropertiesNavigation, and
    /// false shows the not-found message.
    /// </summary>
    public bool TryExecute(MarkdownCommandRequest request)
    {
        if (request is null
            || !request.Attributes.TryGetValue("id", out string id)
            || string.IsNullOrWhiteSpace(id))
        {
            return false;
        }

        return SlidePropertiesNavigation.TryNavigate(id);
    }
}
