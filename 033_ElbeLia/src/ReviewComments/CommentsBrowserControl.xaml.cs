/*
 * Hosts a Chromium browser that shows the review comments app, and binds it to a
 * ReviewCommentsViewModel. The constructor wires a ReviewCommentsHostApi with the browser, the
 * view model, an HTTP client created with the control's proxy provider, the resolved project
 * provider and a message-box callback. The host API loads the JS app once the browser reports
 * initialization and again on refresh. When the main frame fails to load, the view model is
 * flagged and the failure is logged. Focus changes update the main form's comments-focus flag, and
 * downloads go through a save-as dialog.
 */
using Zaldaren;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.UI;
using Zaldaren.Net.Http;
using ElbeLia.Commands;
using ElbeLia.Forms;
using ElbeLia.Internal;
using ElbeLia.Properties;
using Zaldaren.Windows.Forms;
using Autofac;
using CefSharp;
using CefSharp.Wpf;
using Microsoft.Extensions.Logging;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Zaldaren.Diagnostics;
using Zaldaren.Windows.Forms.Forms;
using Button = System.Windows.Controls.Button;

namespace ElbeLia.ReviewComments;

internal partial class CommentsBrowserControl : BrowserControlBase
{
    private readonly ReviewCommentsHostApi hostApi;

    public ReviewCommentsViewModel ReviewCommentsViewModel { get; private set; }

    protected override ChromiumWebBrowser CefWebBrowser => this.CefBrowser;

    public CommentsBrowserControl()
    {
        this.hostApi = new ReviewCommentsHostApi(
            this.CefBrowser,
            this.ReviewCommentsViewModel,
            ContainerFactoryBase.Container.Resolve<IHttpClientFactory>().Create(
                this.ProxyProvider),
            projectProvider: ContainerFactoryBase.Container.Resolve<IProjectProvider>(),
            showMessageBoxBox: this.ShowMessageBox);
    }

    protected override void Initialize()
    {
        this.ReviewCommentsViewModel = new ReviewCommentsViewModel();

        // Setting the DataContext before InitializeComponent lets the elements it creates inherit
        // the view model.
        DataContext = ReviewCommentsViewModel;
        InitializeComponent();
    }

    protected override void ConfigureCefBrowser()
    {
        base.ConfigureCefBrowser();
        // Replaces the base handler so that every download asks for a save location.
        this.CefBrowser.DownloadHandler = new SaveAsDownloadHandler();
    }

    public override void OnLostFocus()
    {
        base.OnLostFocus();

        // The flag is only updated when the current main form is an exMainForm.
        if (MainFormBase.Current is exMainForm main)
        {
            main.CommentsPanelHasFocus = false;
        }
    }

    public override void OnGotFocus()
    {
        base.OnGotFocus();

        if (MainFormBase.Current is exMainForm main)
        {
            main.CommentsPanelHasFocus = true;
        }
    }

    public void SelectAll()
    {
        this.CefBrowser.SelectAll();
    }

    private void CefBrowser_OnIsBrowserInitializedChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        // Loads the JS app through the host API whenever the initialized state changes.
        this.hostApi.LoadJsApp();        
    }

    private void CefBrowser_OnFrameLoadEnd(object sender, FrameLoadEndEventArgs e)
    {
        // Only the main frame counts. A status of 404, or any code below 200, marks the view model
        // as failed, while subframe errors are ignored.
        if (e.Frame.IsMain && (e.HttpStatusCode < 200 || e.HttpStatusCode >= 400))
        {
            ReviewCommentsViewModel.OnLoadingError();
            Loggers.ReviewComments.LogError("Page Failed To Load - Code: {StatusCode} Url: {Url}", e.HttpStatusCode, e.Url);
        }
    }

    private void CefBrowser_OnLoadError(object sender, LoadErrorEventArgs e)
    {
        Loggers.ReviewComments.LogError(
            "CEF OnLoadError - Text: {EErrorText} ErrorCode: {EErrorCode} FailedUrl: {EFailedUrl}",
            e.ErrorText, e.ErrorCode, e.FailedUrl);
    }

    private void RefreshBrowserClick(object sender, RoutedEventArgs e)
    {
        // Opens the dev tools and then reloads the JS app through the host API.
        ShowDevTools(this.CefBrowser);
        this.hostApi.LoadJsApp();
    }

    private void CefBrowser_OnMouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
    {
        base.OnMouseDoubleClick(e);
        ShowDevTools(this.CefBrowser);
    }

    private sealed class SaveAsDownloadHandler : IDownloadHandler
    {
        public bool CanDownload(IWebBrowser chromiumWebBrowser, IBrowser browser, string url, string requestMethod) => true;

        public bool OnBeforeDownload(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IBeforeDownloadCallback callback)
        {
            // The callback is used only while it is not disposed. The using block disposes it
            // after continuing with the suggested file name and a dialog, and true is returned
            // only in that case.
            if (!callback.IsDisposed)
            {
                using (callback)
                {
                    callback.Continue(downloadItem.SuggestedFileName, showDialog: true);
                }

                return true;
            }

            return false;
        }

        public void OnDownloadUpdated(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IDownloadItemCallback callback)
        {
            // Once the download is valid and complete, the folder that contains the saved file is
            // opened.
            if (downloadItem.IsValid && downloadItem.IsComplete)
            {
                CommonUtils.OpenFolder(System.IO.Path.GetDirectoryName(downloadItem.FullPath));
            }
        }
    }
}
