using System;

namespace Zaldaren
{
    /// <summary>
    /// Opens web addresses in the system's browser (see <see cref="CommonUtils.OpenLink"/>). The
    /// program has no browser of its own, so a caller's permission to use the host browser changes
    /// nothing here; an address that is null opens nothing.
    /// </summary>
    public sealed class UrlHandler : IUrlHandler
    {
        public void Open(Uri uri, bool allowOpenInHostBrowser = true)
        {
            if (uri != null)
            {
                CommonUtils.OpenLink(uri.AbsoluteUri);
            }
        }

        public void Open(Func<Uri> uriProviderFunc, bool allowOpenInHostBrowser = true) => Open(uriProviderFunc?.Invoke(), allowOpenInHostBrowser);
    }
}
