// Stand-in for more of CefSharp (see CefSharp.cs): the load events' arguments, downloads, proxy
// authentication and request contexts. With no browser engine nothing is ever downloaded, no
// frame finishes loading and no server asks for credentials, so these types only carry what the
// callers read; a request context keeps the preferences it is given.
using System;
using System.Collections.Generic;

namespace CefSharp
{
    public enum CefErrorCode
    {
        None = 0,
        Failed = -2,
        Aborted = -3,
    }

    public class FrameLoadEndEventArgs : EventArgs
    {
        public FrameLoadEndEventArgs(IBrowser browser, IFrame frame, int httpStatusCode)
        {
            Browser = browser;
            Frame = frame;
            HttpStatusCode = httpStatusCode;
            Url = frame?.Url;
        }

        public IBrowser Browser { get; }

        public IFrame Frame { get; }

        public int HttpStatusCode { get; }

        public string Url { get; }
    }

    /// <summary>A message posted by the page's script (CefSharp.PostMessage).</summary>
    public class JavascriptMessageReceivedEventArgs : EventArgs
    {
        public JavascriptMessageReceivedEventArgs(IBrowser browser, IFrame frame, object message)
        {
            Browser = browser;
            Frame = frame;
            Message = message;
        }

        public IBrowser Browser { get; }

        public IFrame Frame { get; }

        public object Message { get; }
    }

    public class LoadErrorEventArgs : EventArgs
    {
        public LoadErrorEventArgs(IBrowser browser, IFrame frame, CefErrorCode errorCode, string errorText, string failedUrl)
        {
            Browser = browser;
            Frame = frame;
            ErrorCode = errorCode;
            ErrorText = errorText;
            FailedUrl = failedUrl;
        }

        public IBrowser Browser { get; }

        public IFrame Frame { get; }

        public CefErrorCode ErrorCode { get; }

        public string ErrorText { get; }

        public string FailedUrl { get; }
    }

    /// <summary>A download as the browser describes it.</summary>
    public class DownloadItem
    {
        public bool IsValid { get; set; }

        public bool IsComplete { get; set; }

        public string FullPath { get; set; }

        public string SuggestedFileName { get; set; }
    }

    public interface IBeforeDownloadCallback : IDisposable
    {
        bool IsDisposed { get; }

        void Continue(string downloadPath, bool showDialog);
    }

    public interface IDownloadItemCallback : IDisposable
    {
        bool IsDisposed { get; }
    }

    public interface IDownloadHandler
    {
        bool CanDownload(IWebBrowser chromiumWebBrowser, IBrowser browser, string url, string requestMethod);

        bool OnBeforeDownload(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IBeforeDownloadCallback callback);

        void OnDownloadUpdated(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IDownloadItemCallback callback);
    }

    public interface IAuthCallback : IDisposable
    {
        void Continue(string username, string password);

        void Cancel();
    }

    public class RequestContextSettings
    {
        public string AcceptLanguageList { get; set; }
    }

    /// <summary>A browser's own request context: it keeps the preferences set on it.</summary>
    public class RequestContext : IRequestContext, IDisposable
    {
        private readonly Dictionary<string, object> preferences = new Dictionary<string, object>();

        public RequestContext(RequestContextSettings settings)
        {
            Settings = settings;
        }

        public RequestContextSettings Settings { get; }

        public bool SetPreference(string name, object value, out string error)
        {
            preferences[name] = value;
            error = null;
            return true;
        }

        public void Dispose()
        {
            preferences.Clear();
        }
    }
}
