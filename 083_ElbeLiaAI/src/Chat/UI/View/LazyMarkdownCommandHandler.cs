/*
 * Wraps a markdown command handler so the real handler is resolved from the global Autofac
 * container only when first used. The command name is fixed up front, so the wrapper can be
 * registered without building the handler.
 */
using System;
using Zaldaren.Configuration;
using Zaldaren.Wpf.Controls.MarkdownViewer;

namespace ElbeLia.AI.Chat.UI.View;

internal class LazyMarkdownCommandHandler<THandler> : IMarkdownCommandHandler
    where THandler : class, IMarkdownCommandHandler
{
    /// <summary>
    /// Resolves at most once per wrapper instance, on the first call to CanExecute, TryExecute or
    /// TargetNotFoundMessage.
    /// </summary>
    private readonly Lazy<THandler> handler =
        new Lazy<THandler>(() => Autofac.ResolutionExtensions.Resolve<THandler>(ContainerFactoryBase.Container));

    public string Command { get; }

    protected THandler ResolvedHandler => handler.Value;

    public LazyMarkdownCommandHandler(string command)
    {
        Command = command;
    }

    public bool CanExecute(MarkdownCommandRequest request)
    {
        return handler.Value.CanExecute(request);
    }

    public bool TryExecute(MarkdownCommandRequest request)
    {
        return handler.Value.TryExecute(request);
    }
}

internal sealed class LazyMarkdownLinkTargetCommandHandler<THandler> :
    LazyMarkdownCommandHandler<THandler>,
    IMarkdownLinkTargetCommandHandler
    where THandler : class, IMarkdownLinkTargetCommandHandler
{
    /// <summary>
    /// Reading this message also forces the handler to resolve.
    /// </summary>
    public string TargetNotFoundMessage => ResolvedHandler.TargetNotFoundMessage;

    public LazyMarkdownLinkTargetCommandHandler(string command) : base(command) { }
}
