/*
 * Hosts the AI panel's embedded Chromium browser in WPF and wires it to an AiHostApi. The host API
 * is built in the constructor from container-resolved providers. Browser initialization and the
 * refresh button load the JS app. Failed main-frame loads flag a loading error on the view model,
 * and Escape closes dialog mode.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using Zaldaren.Common;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Diagnostics;
using static Zaldaren.Instances;
using ElbeLia.Ai.ContentGeneration;
using ElbeLia.Internal;
using Autofac;
using CefSharp;
using CefSharp.Wpf;
using Microsoft.Extensions.Logging;
using System;

namespace ElbeLia.Ai.SidePanel;

/// <summary>Interaction logic for AiBrowserControl.xaml</summary>
internal partial class AiBrowserControl : BrowserControlBase, IDisposable
{
    public AiPanelViewModel ViewModel { get; private set; } = null!;

    /// <summary>
    /// Hides the base HostApi so callers get the AI-specific API type.
    /// </summary>
    public new AiHostApi HostApi { get; }

    protected override ChromiumWebBrowser CefWebBrowser => CefBrowser;

    public AiBrowserControl(AiCollapsibleControl collapsibleControl)
    {
        // Escape anywhere inside the control closes dialog mode through the host API.
        PreviewKeyDown += HandleEscape;
        HostApi = new AiHostApi(
            CefBrowser,
            ViewModel,
            ContainerFactoryBase.Container!.Resolve<IProjectProvider>(),
            ContainerFactoryBase.Container!.Resolve<ISelectedScenesProvider>(),
            ContainerFactoryBase.Container!.Resolve<ISelectedSlidesProvider>(),
            ContainerFactoryBase.Container!.Resolve<StorylineStateProvider>(),
            collapsibleControl,
            ShowMessageBox
        );
    }

    public void Dispose()
    {
        HostApi.Dispose();
    }

    protected override void Initialize()
    {
        ViewModel = new AiPanelViewModel();
        DataContext = ViewModel;

        InitializeComponent();
    }

    private void HandleEscape(object sender, KeyEventArgs e)
    {
        if (e.Key == Key.Escape)
        {
            HostApi.CloseDialogMode();
        }
    }

    private void CefBrowser_OnIsBrowserInitializedChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        // The JS app is loaded in response to the browser's initialization state changing, rather
        // than from the constructor.
        HostApi.LoadJsApp();
    }

    private void CefBrowser_OnFrameLoadEnd(object sender, FrameLoadEndEventArgs e)
    {
        // Only the main frame counts, and any status below 200 or at 400 and above fails. Example:
        // 404 fails, 302 passes, and a sub-frame 500 is ignored.
        bool isFailedToLoad = e.Frame.IsMain && e.HttpStatusCode is < 200 or >= 400;
        if (isFailedToLoad)
        {
            ViewModel.OnLoadingError();
            Loggers.AiPanel.LogError("Page Failed To Load - Code: {StatusCode} Url: {Url}", e.HttpStatusCode, e.Url);
        }
    }

    // The site failed to load.
    private void CefBrowser_OnLoadError(object sender, LoadErrorEventArgs e)
    {
        Loggers.AiPanel.LogError("CEF OnLoadError - Text: {EErrorText} ErrorCode: {EErrorCode} FailedUrl: {EFailedUrl}",
            e.ErrorText, e.ErrorCode, e.FailedUrl);
    }

    private void RefreshBrowserClick(object sender, RoutedEventArgs e)
    {
        // Opens the developer tools as well as reloading the page.
        ShowDevTools(CefBrowser);
        HostApi.LoadJsApp();
    }

    private void CefBrowser_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        base.OnMouseDoubleClick(e);
        ShowDevTools(CefBrowser);
    }
}
