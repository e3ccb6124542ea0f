/*
 * Handles the "reply" command by adding a local exchange to the chat. The request content becomes
 * the user message and the "text" attribute becomes the reply, both trimmed. Both CanExecute and
 * TryExecute require both texts to be non-blank and the view model to accept a prompt.
 */
using System;
using Zaldaren.Wpf.Controls.MarkdownViewer;
using Zaldaren;

namespace ElbeLia.AI.Chat.UI.View;

// Change together:
// - Markdown-rendered AI chat local reply commands.
// - Must stay synchronized with local reply rendering and availability rules.
internal sealed class ReplyMarkdownCommandHandler : IMarkdownCommandHandler
{
    public const string CommandName = "reply";

    private readonly Lazy<ViewModel.IChatControlViewModel> chatControlViewModel;

    public ReplyMarkdownCommandHandler(Lazy<ViewModel.IChatControlViewModel> chatControlViewModel)
    {
        this.chatControlViewModel = chatControlViewModel;
    }

    public string Command => CommandName;

    public bool CanExecute(MarkdownCommandRequest request)
    {
        return TryGetMessages(request, out _, out _) && chatControlViewModel.Value.CanAcceptPrompt;
    }

    public bool TryExecute(MarkdownCommandRequest request)
    {
        if (!TryGetMessages(request, out string userMessage, out string reply) || !chatControlViewModel.Value.CanAcceptPrompt)
        {
            return false;
        }

        // Started without awaiting, so true is returned before the reply is actually added.
        chatControlViewModel.Value.AddLocalReplyAsync(userMessage, reply).Forget();
        return true;
    }

    private static bool TryGetMessages(MarkdownCommandRequest request, out string userMessage, out string reply)
    {
        userMessage = null;
        reply = null;

        if (request is null)
        {
            return false;
        }

        // userMessage is set before validation, so a false return can still leave it filled when
        // only the reply text is missing.
        userMessage = request.Content?.Trim();
        if (string.IsNullOrWhiteSpace(userMessage)
            || !request.Attributes.TryGetValue("text", out string replyText)
            || string.IsNullOrWhiteSpace(replyText))
        {
            return false;
        }

        // Only the reply is trimmed here; untrimmed attribute text never reaches
        // AddLocalReplyAsync.
        reply = replyText.Trim();
        return true;
    }
}
