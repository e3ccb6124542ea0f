/*
 * Hosts a Chromium browser that previews an equation through a JavaScript app. Initialize creates
 * the render view model and the XAML parts, and the constructor then hands the browser and view
 * model to a host API. The JS app loads when the browser's initialization state changes, and
 * Update copies equation data into the view model on the UI thread.
 */
using Autofac;
using CefSharp;
using CefSharp.Wpf;
using ElbeLia.Internal;
using ElbeLia.MathEquations.ViewModel;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Windows.Forms;
using Zaldaren.Wpf;
using System.Windows;
using System.Windows.Input;
using System;

namespace ElbeLia.MathEquations.View;

internal partial class MathEquationRenderControl : BrowserControlBase
{
    private readonly MathEquationRenderHostApi hostApi;

    public MathEquationRenderControlViewModel ViewModel { get; private set; } = null!;

    public void Update(EquationData equationData)
    {
        // Invoke runs synchronously on the control's UI thread, so callers on other threads can
        // update the bound view model and return only after the values are set.
        Dispatcher.Invoke(() =>
        {
            ViewModel.MarkupLanguage = equationData.MarkupLanguage;
            ViewModel.Markup = equationData.Markup;
            ViewModel.DefaultColor = equationData.DefaultColor;
        });
    }

    public MathEquationRenderHostApi HostApi => hostApi;

    protected override ChromiumWebBrowser CefWebBrowser => CefBrowser;

    public MathEquationRenderControl()
    {
        var container = ContainerFactoryBase.Container;
        // The host API receives CefBrowser and ViewModel, which only Initialize assigns, so both
        // must be set before this body runs.
        this.hostApi = new MathEquationRenderHostApi(CefBrowser, ViewModel, container.Resolve<IProjectProvider>(),
            ShowMessageBox);
    }

    private void CefBrowser_OnIsBrowserInitializedChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        hostApi.LoadJsApp();
    }

    private void CefBrowser_OnFrameLoadEnd(object? sender, FrameLoadEndEventArgs e)
    {
    }

    private void CefBrowser_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        base.OnMouseDoubleClick(e);
        ShowDevTools(CefBrowser, true, IntPtr.Zero); // hidden feature for dev tools
    }

    protected override void Initialize()
    {
        this.ViewModel = new ();
        DataContext = ViewModel;
        InitializeComponent();
    }
}
