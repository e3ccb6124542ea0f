/*
 * Opens a Uri given directly or through a provider function, optionally allowing the host browser.
 */
using System;

namespace Zaldaren
{
    public interface IUrlHandler
    {
        void Open(Uri uri, bool allowOpenInHostBrowser = true);

        void Open(Func<Uri> uriProviderFunc, bool allowOpenInHostBrowser = true);
    }
}
