/*
 * Registering the chat's markdown extensions with the static MarkdownViewer happens in the
 * constructor: hex colour literals, inline audio, link commands and a block of action commands.
 */
using Zaldaren.Wpf.Controls.MarkdownViewer;
using ElbeLia.AI.Chat.UI.View;

namespace ElbeLia.AI.Chat.UI;

internal sealed class ChatMarkdownDefaults
{
	public ChatMarkdownDefaults()
	{
		//Register custom handlers
		MarkdownViewer.RegisterLiteralInlineHandler(new ColorCodeLiteralHandler
		{
			Formats = ColorCodeFormats.Hex
		});
		MarkdownViewer.RegisterInlineElementHandler(new ChatAudioInlineElementHandler());

		// The prompt handler is one object shared by the link handler and the actions block, so
		// both send "prompt" commands to the same handler.
		var promptHandler = new LazyMarkdownCommandHandler<PromptMarkdownCommandHandler>("prompt");
		var deferredToolCallHandler = new LazyMarkdownCommandHandler<DeferredToolCallMarkdownCommandHandler>("deferredToolCall");
		var replyHandler = new LazyMarkdownCommandHandler<ReplyMarkdownCommandHandler>("reply");

		MarkdownViewer.RegisterInlineElementHandler(new MarkdownLinkInlineElementHandler(
		[
			promptHandler,
			new LazyMarkdownLinkTargetCommandHandler<NavigateMarkdownLinkCommandHandler>("navigate"),
			new LazyMarkdownLinkTargetCommandHandler<SlidePropertiesMarkdownLinkCommandHandler>("slideProperties"),
			new LazyMarkdownLinkTargetCommandHandler<LanguageMarkdownLinkCommandHandler>("language")
		]));

		MarkdownViewer.RegisterBlockElementHandler(new MarkdownActionsBlockElementHandler([promptHandler, deferredToolCallHandler, replyHandler]));
	}
}
