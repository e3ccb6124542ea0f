/*
 * Handles popup requests from the browser by never creating a CEF popup window. Absolute http and
 * https targets are handed to the system's link opener, and any other target is dropped. DoClose
 * returns false only for DevTools pages.
 */
using System;
using CefSharp;

namespace ElbeLia.Internal;

internal sealed class ExternalLinkLifeSpanHandler : ILifeSpanHandler
{
    private const string DevToolsUriPrefix = "devtools://";

    public bool OnBeforePopup(IWebBrowser browserControl, IBrowser browser, IFrame frame, string targetUrl,
        string targetFrameName, WindowOpenDisposition targetDisposition,
        bool userGesture, IPopupFeatures popupFeatures, IWindowInfo windowInfo, IBrowserSettings browserSettings,
        ref bool noJavaScriptAccess, out IWebBrowser newBrowser)
    {
        newBrowser = null;

        //Open new window in user's default browser
        if (Uri.TryCreate(targetUrl, UriKind.Absolute, out var uri) 
            && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
        {
            Zaldaren.CommonUtils.OpenLink(targetUrl);
        }

        // Returning true cancels every popup, including targets that were not opened externally.
        return true;
    }

    public void OnAfterCreated(IWebBrowser browserControl, IBrowser browser)
    {
    }

    public bool DoClose(IWebBrowser browserControl, IBrowser browser)
    {
        return !browser.MainFrame.Url.StartsWith(DevToolsUriPrefix, StringComparison.Ordinal);
    }

    public void OnBeforeClose(IWebBrowser browserControl, IBrowser browser)
    {
    }
}
