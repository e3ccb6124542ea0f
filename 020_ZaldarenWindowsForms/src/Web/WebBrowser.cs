using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms.Web;

/// <summary>
/// The toolkit's web browser control: the WinForms browser with the navigation error event of
/// the underlying browser's event interface. An embedded browser is part of a window the user
/// sees; one that is not embedded runs unseen and shows no script error dialogs.
/// </summary>
public class WebBrowser : System.Windows.Forms.WebBrowser
{
    private AxHost.ConnectionPointCookie cookie;
    private NavigateErrorSink sink;

    public WebBrowser(bool embedded)
    {
        ScriptErrorsSuppressed = !embedded;
    }

    public event EventHandler<WebBrowserNavigateErrorEventArgs> NavigateError;

    protected virtual void OnNavigateError(WebBrowserNavigateErrorEventArgs e) => NavigateError?.Invoke(this, e);

    protected override void CreateSink()
    {
        base.CreateSink();
        sink = new NavigateErrorSink(this);
        cookie = new AxHost.ConnectionPointCookie(ActiveXInstance, sink, typeof(DWebBrowserEvents2));
    }

    protected override void DetachSink()
    {
        cookie?.Disconnect();
        cookie = null;
        sink = null;
        base.DetachSink();
    }

    [ComImport]
    [Guid("34A715A0-6587-11D0-924A-0020AFC7AC4D")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    private interface DWebBrowserEvents2
    {
        [DispId(271)]
        void NavigateError([In, MarshalAs(UnmanagedType.IDispatch)] object pDisp, [In] ref object url,
            [In] ref object frame, [In] ref object statusCode, [In, Out] ref bool cancel);
    }

    [ClassInterface(ClassInterfaceType.None)]
    private sealed class NavigateErrorSink : StandardOleMarshalObject, DWebBrowserEvents2
    {
        private readonly WebBrowser browser;

        public NavigateErrorSink(WebBrowser browser) => this.browser = browser;

        public void NavigateError(object pDisp, ref object url, ref object frame, ref object statusCode, ref bool cancel)
        {
            var e = new WebBrowserNavigateErrorEventArgs((string)url, (string)frame, Convert.ToInt32(statusCode), cancel);
            browser.OnNavigateError(e);
            cancel = e.Cancel;
        }
    }
}
