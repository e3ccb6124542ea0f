/*
 * Contracts for inline tag handlers that build a flow-document Inline from a match, and for
 * command handlers selected by a command name.
 */
namespace Zaldaren.Wpf.Controls.MarkdownViewer;

public interface IMarkdownInlineElementHandler
{
    string TagName { get; }

    System.Windows.Documents.Inline CreateInline(MarkdownInlineElementMatch match);
}

public interface IMarkdownCommandHandler
{
    string Command { get; }

    bool CanExecute(MarkdownCommandRequest request);

    bool TryExecute(MarkdownCommandRequest request);
}

public interface IMarkdownLinkTargetCommandHandler : IMarkdownCommandHandler
{
    string TargetNotFoundMessage { get; }
}
