/*
 * Runs a markdown command that reads an "id" attribute, looks up the matching deferred tool call
 * in the registry and hands it to the chat view model to apply. CanExecute and TryExecute use the
 * same two checks: the id must resolve, and the view model must currently accept a prompt.
 */
using Zaldaren;
using ElbeLia.AI.Chat.UI.ViewModel;
using Zaldaren.Wpf.Controls.MarkdownViewer;
using System;

namespace ElbeLia.AI.Chat.UI.View;

internal sealed class DeferredToolCallMarkdownCommandHandler : IMarkdownCommandHandler
{
    public const string CommandName = "deferredToolCall";

    private readonly Lazy<IChatControlViewModel> chatControlViewModel;
    private readonly IDeferredToolCallRegistry registry;

    public string Command => CommandName;

    public DeferredToolCallMarkdownCommandHandler(
        Lazy<IChatControlViewModel> chatControlViewModel,
        IDeferredToolCallRegistry registry)
    {
        this.chatControlViewModel = chatControlViewModel;
        this.registry = registry;
    }

    public bool CanExecute(MarkdownCommandRequest request)
    {
        return TryGetCall(request, out DeferredToolCall call) && chatControlViewModel.Value.CanAcceptPrompt;
    }

    public bool TryExecute(MarkdownCommandRequest request)
    {
        if (!TryGetCall(request, out DeferredToolCall call) || !chatControlViewModel.Value.CanAcceptPrompt)
        {
            return false;
        }

        // The returned task is not awaited, so true means the apply was started, not that it
        // finished.
        chatControlViewModel.Value.ApplyDeferredToolCallAsync(call).Forget();
        return true;
    }

    private bool TryGetCall(MarkdownCommandRequest request, out DeferredToolCall call)
    {
        call = null;
        // A null request, a missing id or a blank one such as "  " fails here, before the registry
        // is asked.
        if (request == null || !request.Attributes.TryGetValue("id", out string id) || string.IsNullOrWhiteSpace(id))
        {
            return false;
        }

        return registry.TryGet(id, out call);
    }
}
