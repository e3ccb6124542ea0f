/*
 * Handles the "prompt" command by placing text in the chat prompt box and also submitting it when
 * the "submit" attribute is truthy. The text comes from ResolvePromptText, and CanExecute's checks
 * guard TryExecute.
 */
using System;
using Zaldaren.Wpf.Controls.MarkdownViewer;
using Zaldaren;

namespace ElbeLia.AI.Chat.UI.View;

// Change together:
// - Markdown-rendered AI chat prompt commands.
// - Must stay synchronized with chat prompt input and auto-acceptance behavior.
internal sealed class PromptMarkdownCommandHandler : IMarkdownCommandHandler
{
    public const string CommandName = "prompt";

    private readonly Lazy<ViewModel.IChatControlViewModel> chatControlViewModel;

    public PromptMarkdownCommandHandler(Lazy<ViewModel.IChatControlViewModel> chatControlViewModel)
    {
        this.chatControlViewModel = chatControlViewModel;
    }

    public string Command => CommandName;

    public bool CanExecute(MarkdownCommandRequest request)
    {
        // Text that is blank after trimming is never executable.
        if (string.IsNullOrWhiteSpace(ResolvePromptText(request)))
        {
            return false;
        }

        // Without submit, text alone is enough; with submit, the view model must also be able to
        // accept a prompt.
        return !request.IsTruthyAttribute("submit")
            || chatControlViewModel.Value.CanAcceptPrompt;
    }

    public bool TryExecute(MarkdownCommandRequest request)
    {
        // Repeats CanExecute so a direct call gets the same checks.
        if (!CanExecute(request))
        {
            return false;
        }

        chatControlViewModel.Value.SetUserPromptText(
            ResolvePromptText(request),
            request.IsTruthyAttribute("submit"));
        return true;
    }

    private static string ResolvePromptText(MarkdownCommandRequest request)
    {
        if (request is null)
        {
            return null;
        }

        // A non-blank attribute wins over the content. For example, text="  Hi " gives "Hi" even
        // when content is present.
        if (request.Attributes.TryGetValue("text", out string attributeText) && !string.IsNullOrWhiteSpace(attributeText))
        {
            return attributeText.Trim();
        }

        return request.Content?.Trim();
    }
}
