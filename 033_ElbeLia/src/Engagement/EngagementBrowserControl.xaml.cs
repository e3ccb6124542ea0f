/*
 * Hosts a Chromium browser for engagement pages and connects it to an EngagementHostApi. On each
 * Loaded event the control takes its DataContext as the view model and builds a fresh host API
 * from the browser, that view model, an IProjectProvider resolved from the container and the
 * message-box callback. Once the browser reports that it is initialized, the API loads the page.
 * Main-frame HTTP failures and load errors are both reported to the view model, and a double-click
 * opens developer tools.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Input;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Diagnostics;
using ElbeLia.Commands;
using ElbeLia.Forms;
using ElbeLia.Internal;
using Zaldaren.Windows.Forms.Forms;
using Autofac;
using CefSharp;
using CefSharp.Wpf;

namespace ElbeLia.Engagement
{
    internal partial class EngagementBrowserControl : BrowserControlBase, IDisposable
    {
        /// <summary>
        /// Replaced on every Loaded event and disposed by Dispose; null until the control has
        /// loaded once.
        /// </summary>
        private EngagementHostApi hostApi;

        public EngagementBrowserControl()
        {
            Loaded += (_, _) =>
            {
                ViewModel = (EngagementViewModel)DataContext;
                // Loaded can fire more than once, so the previous API is disposed before the new
                // one takes its place.
                hostApi?.Dispose();
                hostApi = new EngagementHostApi(
                    CefBrowser,
                    ViewModel,
                    Zaldaren.Configuration.ContainerFactoryBase.Container.Resolve<IProjectProvider>(),
                    ShowMessageBox);
            };
        }

        public EngagementViewModel ViewModel { get; private set; }

        public EngagementHostApi HostApi => hostApi;

        protected override ChromiumWebBrowser CefWebBrowser => CefBrowser;

        public void Dispose()
        {
            hostApi?.Dispose();
        }

        protected override void Initialize()
        {
            InitializeComponent();
        }

        private void CefBrowser_OnIsBrowserInitializedChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // hostApi is only set in the Loaded handler, so this relies on Loaded having run
            // first.
            hostApi.LoadJsApp();
        }

        private void CefBrowser_OnFrameLoadEnd(object sender, FrameLoadEndEventArgs e)
        {
            // Example: a 404 or 500 on the main frame counts as an error; a 302, or any status
            // from a subframe, does not.
            if (e.Frame.IsMain && (e.HttpStatusCode < 200 || e.HttpStatusCode >= 400))
            {
                ViewModel.OnLoadingError();
            }
        }

        private void CefBrowser_OnLoadError(object sender, LoadErrorEventArgs e)
        {
            ViewModel.OnLoadingError();
        }

        private void CefBrowser_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            ShowDevTools(CefBrowser);
        }
    }
}
