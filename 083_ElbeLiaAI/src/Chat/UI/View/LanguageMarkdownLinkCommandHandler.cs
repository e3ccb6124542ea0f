using ElbeLia.AI.Chat.Agents;
using System;
using Zaldaren.Design;
using Zaldaren.Design.UI;
using ElbeLia.AI.Chat.UI.ViewModel;
using ElbeLia.AI.Properties;
using Zaldaren.Wpf.Controls.MarkdownViewer;
using Zaldaren.Translation;

namespace ElbeLia.AI.Chat.UI.View;

/// <summary>
/// Resolves <c>[Label](language:Id)</c> links in chat markdown. Stamps the
/// Storyline UI language to the target <see cref="ILanguage"/>, refreshes the
/// active preview if one is running, and reports whether the target was found
/// (so the markdown viewer can surface a single generic notice on miss).
/// </summary>
internal sealed class LanguageMarkdownLinkCommandHandler : IMarkdownLinkTargetCommandHandler
{
    public const string CommandName = "language";

    private readonly IStorylineContext storylineContext;
    private readonly Lazy<IChatControlViewModel> chatControlViewModel;

    public string Command => CommandName;

    public string TargetNotFoundMessage => Resources.AiChatNavigateLinkTargetNotFound;

    public LanguageMarkdownLinkCommandHandler(
        IStorylineContext storylineContext,
        Lazy<IChatControlViewModel> chatControlViewModel)
    {
        this.storylineContext = storylineContext;
        this.chatControlViewModel = chatControlViewModel;
    }

    public bool CanExecute(MarkdownCommandRequest request)
    {
        return chatControlViewModel.Value.CanAcceptPrompt && !storylineContext.IsPreviewGenerating();
    }

    public bool TryExecute(MarkdownCommandRequest request)
    {
        // Returns true while blocked, so a busy chat or generating preview does not surface the
        // target-not-found notice.
        if (!CanExecute(request))
        {
            return true;
        }

        // False here and on an unknown language means the target was not found, which shows
        // TargetNotFoundMessage.
        if (request == null || !request.Attributes.TryGetValue("id", out string languageId))
        {
            return false;
        }

        IProject project = storylineContext.Project;
        ILanguage language = string.IsNullOrWhiteSpace(languageId)
            ? null
            : project?.Languages?.GetLanguage(languageId);
        if (language == null)
        {
            return false;
        }

        // Commits pending slide edits before the display language changes, so they are not lost in
        // the switch.
        storylineContext.SlideView?.Commit(false, true);
        project.Languages.SetDisplayLanguage(language, DisplayLanguageChangeReason.AuthorSelected);

        // Only a running preview is restarted so it picks up the new language; other views are
        // left as they are.
        if ((StorylineView)storylineContext.View == StorylineView.Preview)
        {
            storylineContext.PreviewView?.RestartPreview();
        }

        chatControlViewModel.Value.FocusAfterLanguageSwitch();
        return true;
    }
}
