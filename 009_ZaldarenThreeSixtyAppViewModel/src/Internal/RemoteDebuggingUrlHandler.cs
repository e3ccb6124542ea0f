using System;
using Serilog;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

/// <summary>
/// The URL handler while the debug preview feature is on: it logs every address it opens, so a
/// developer debugging the app can follow them, and opens it with the program's URL handler.
/// </summary>
internal sealed class RemoteDebuggingUrlHandler : IUrlHandler
{
    private readonly ILogger logger;

    public RemoteDebuggingUrlHandler(ILogger logger)
    {
        this.logger = logger;
    }

    public void Open(Uri uri, bool allowOpenInHostBrowser = true)
    {
        logger.Debug("Opening {Uri} (host browser allowed: {AllowOpenInHostBrowser})", uri, allowOpenInHostBrowser);
        Instances.UrlHandler.Open(uri, allowOpenInHostBrowser);
    }

    public void Open(Func<Uri> uriProviderFunc, bool allowOpenInHostBrowser = true) => Open(uriProviderFunc?.Invoke(), allowOpenInHostBrowser);
}
