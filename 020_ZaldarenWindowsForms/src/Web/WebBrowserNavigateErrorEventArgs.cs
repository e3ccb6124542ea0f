using System.ComponentModel;

namespace Zaldaren.Windows.Forms.Web;

/// <summary>
/// A navigation of the browser failed: the address, the frame, the status code; setting Cancel
/// stops the browser's own error page.
/// </summary>
public sealed class WebBrowserNavigateErrorEventArgs : CancelEventArgs
{
    public WebBrowserNavigateErrorEventArgs(string url, string frame, int statusCode, bool cancel) : base(cancel)
    {
        Url = url;
        Frame = frame;
        StatusCode = statusCode;
    }

    public string Url { get; }

    public string Frame { get; }

    public int StatusCode { get; }
}
