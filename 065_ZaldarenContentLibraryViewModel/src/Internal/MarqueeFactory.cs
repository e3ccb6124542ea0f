/*
 * Maps each connection status to a marquee: disconnected and down each get their own type, and
 * connected gets NullMarquee. Any other value throws ArgumentOutOfRangeException.
 */
using System;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.ViewModel.Internal;

internal sealed class MarqueeFactory : IMarqueeFactory
{
    public IMarquee Create(ConnectionStatus connectionStatus)
    {
        switch (connectionStatus)
        {
            case ConnectionStatus.Disconnected:
                return new DisconnectedMarquee();

            case ConnectionStatus.Down:
                return new UnavailableMarquee();

            case ConnectionStatus.Connected:
                return new NullMarquee();

            default:
                throw new ArgumentOutOfRangeException(nameof(connectionStatus));
        }
    }
}
