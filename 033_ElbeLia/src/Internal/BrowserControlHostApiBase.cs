using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Diagnostics;
using Zaldaren.ThreeSixty.Model;
using Autofac;
using CefSharp;
using CefSharp.JavascriptBinding;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System.Globalization;
using System.Reactive.Linq;
using Task = System.Threading.Tasks.Task;

namespace ElbeLia.Internal
{
    /// <summary>
    /// This class provides the interface for our C# code to bind <c>host</c> and Javascript code to bind <c>window.host</c>.
    /// There is a two-way binding for the Player API. <br />
    /// The C# calls into the JavaScript code with these convention based method calls<br />
    /// <c>On{MethodName}</c> eg: <c>OnSelectLayer</c>
    /// And the JavaScript calls back into C# code, with an API based on <br />
    /// <c>GetObject(&quot;host&quot;).MethodName(...)</c> or <br />
    /// <c>CefSharp.BindObjectAsync(&quot;host&quot;).MethodName(...)</c> (see the <see href="https://cefsharp.github.io/api/102.0.0.80/html/M_CefSharp_WebBrowserExtensions_GetObject.htm">CefSharp GetObject docs </see> for more details)
    /// </summary>
    internal abstract class BrowserControlHostApiBase : IDisposable
    {
        private const string JavaScriptBindingName = "host";
        private const string StageUrlFormat   = "https://components-stage.example/{0}/index.html";
        private const string StageUrlEuFormat = "https://components-stage-eu.example/{0}/index.html";
        private const string ProdUrlFormat    = "https://components.example/{0}/index.html";
        private const string ProdUrlEuFormat  = "https://components-eu.example/{0}/index.html";

        private readonly IWebBrowser browser;
        private readonly BrowserControlViewModelBase viewModel;
        private readonly Func<string, string, string, string, string[], string> showMessageBox;
        private readonly IDisposable sessionSubscription;
        private readonly IDisposable subscriptionRegionSubscription;
        #pragma warning disable CA1805
        private bool jsAppHasBeenLoadedAtLeastOnce = false;
        #pragma warning restore CA1805
        protected SubscriptionRegion subscriptionRegion;

        protected abstract string StorylineComponentsDestination { get; }

        protected abstract ILogger Logger { get; }

        protected IProjectProvider ProjectProvider { get; }

        protected IRefreshTokenDataProvider RefreshTokenDataProviderProvider { get; }

        private TaskCompletionSource<bool> jsAppLoadedTaskCompletionSource = new();

        protected string LoggingTypeName => GetType().Name;

        #region constructors and other dispose

        private protected BrowserControlHostApiBase(
			IWebBrowser webBrowser, 
            BrowserControlViewModelBase viewModel, 
            IProjectProvider projectProvider, 
            Func<string, string, string, string, string[], string> showMessageBoxBox)
		{
            ProjectProvider = projectProvider;
            this.viewModel = viewModel;
            browser = webBrowser;
            showMessageBox = showMessageBoxBox;
            // Camel-case conversion makes C# methods appear to JavaScript as, for example,
            // host.getAuthenticationData.
            browser.JavascriptObjectRepository.NameConverter = new CamelCaseJavascriptNameConverter();
            browser.JavascriptObjectRepository.Register(JavaScriptBindingName, this);

            RefreshTokenDataProviderProvider = ContainerFactoryBase.Container.Resolve<IRefreshTokenDataProvider>();

            sessionSubscription = ContainerFactoryBase.Container.Resolve<IObservable<ISession>>()
                .Select(session => session.UserId).DistinctUntilChanged().Skip(1) // discard the first as only interested when the user id changes on subsequent login 
                .Subscribe(_ =>
                {
                    // Reloading is suppressed until LoadJsApp has run once, which leaves the first
                    // load to the owner.
                    if (jsAppHasBeenLoadedAtLeastOnce)
                    {
                        LoadJsApp();
                    }
                });

            subscriptionRegionSubscription = ContainerFactoryBase.Container.Resolve<IObservable<SubscriptionRegion>>()
                .Subscribe(region =>
                {
                    // The region is stored even before the first load, so GetUrl picks it up then.
                    subscriptionRegion = region;
                    if (jsAppHasBeenLoadedAtLeastOnce)
                    {
                        LoadJsApp();
                    }
                });
        }

        public virtual void Dispose()
        {
            sessionSubscription?.Dispose();
            subscriptionRegionSubscription?.Dispose();
            DisposeSubscriptions();
        }

        #endregion

        #region init code
        public async Task WaitUntilJsAppLoadedAsync(int timeout)
        {
            // Once the task completes, later calls return at once; after a reload or disconnect
            // they wait on the new task.
            var isLoadedBeforeCalled = jsAppLoadedTaskCompletionSource.Task.IsCompleted;

            if (isLoadedBeforeCalled)
            {
                return;
            }

            // Either finishing ends the wait; a timeout is not reported, so callers should check
            // IsJsAppLoaded afterwards.
            await Task.WhenAny(jsAppLoadedTaskCompletionSource.Task, Task.Delay(timeout)).ConfigureAwait(true);
        }

        internal bool IsJsAppLoaded => jsAppLoadedTaskCompletionSource.Task.IsCompleted;

        #endregion

        public string GetLanguageCode()
        {
            return CultureInfo.CurrentCulture.Name;    
        }

        /// <summary>
        /// Gets the authentication data as a serialized json object.
        /// If attempting to serialize as anonymous object, pass this into <see cref="Newtonsoft.Json.JsonConvert.DeserializeAnonymousType{T}(string, T)"/>.
        /// </summary>
        /// <returns>JSON serialized to <see cref="string"/>. </returns>
        public string GetAuthenticationData()
        {
            Logger.LogEnter(LoggingTypeName);
            try
            {
                // The cast assumes the token data is a Dictionary<string, object>; any other type
                // throws InvalidCastException.
                return JsonConvert.SerializeObject((Dictionary<string, object>)RefreshTokenDataProviderProvider.RefreshTokenData);
            }
            finally
            {
                Logger.LogExit(LoggingTypeName);
            }
        }

        public AuthenticationObject GetAuthenticationObject()
        {
            Logger.LogEnter(LoggingTypeName);
            try
            {
                return new AuthenticationObject((Dictionary<string, object>)RefreshTokenDataProviderProvider.RefreshTokenData);
            }
            finally
            {
                Logger.LogExit(LoggingTypeName);
            }
        }

        public string ShowMessageBox(string message, string caption, string buttons, string messageIcon, object[] buttonLabels)
        {
            // Labels that are not strings become null entries, so the array length stays the same.
            return showMessageBox(message, caption, buttons, messageIcon, buttonLabels.Select(obj => obj as string).ToArray());
        }

        public virtual void JsAppIsReady()
        {
            // TrySetResult lets the page report ready more than once without throwing.
            jsAppLoadedTaskCompletionSource.TrySetResult(true);

            if (viewModel.IsBrowserVisible == false)
            {
                viewModel.ShowBrowser();
            }
        }

        public virtual void JsAppDisconnected()
        {
            // A new, uncompleted task makes later waits block until the page reports ready again.
            jsAppLoadedTaskCompletionSource = new TaskCompletionSource<bool>();
            viewModel.OnJsAppDisconnected();
        }

        internal void LoadJsApp()
        {
            Logger.LogEnter(LoggingTypeName);

            // Nothing happens before the browser is initialized, and in that case the load-once
            // flag stays false.
            if (browser.IsBrowserInitialized)
            {
                // The task is replaced before Load, so a ready signal from the old page cannot
                // complete the wait for the new one.
                jsAppLoadedTaskCompletionSource = new TaskCompletionSource<bool>();
                IncrementBrowserPageLoadCount();
                DisposeSubscriptions();

                viewModel.ShowLoadingMessage();
                browser.Load(GetUrl());
                jsAppHasBeenLoadedAtLeastOnce = true;
            }
            Logger.LogExit(LoggingTypeName);
        }

        protected abstract void IncrementBrowserPageLoadCount();

        /// <summary>
        /// Executes a script with just a method name and then parameters.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Executes javascript via CEF's <see href="https://cefsharp.github.io/api/110.0.0/html/Overload_CefSharp_WebBrowserExtensions_ExecuteScriptAsync.htm">ExecuteScriptAsync</see>
        /// </para>
        /// <para>
        /// e.g. You call this<br />
        /// <c>ExecuteScriptAsync("notifyLoadedFromCSharp", "select-layer");</c><br />
        /// then your javascript should look like this:
        /// <code>
        /// window.notifyLoadedFromCSharp = function () {
        ///     /* do stuff */
        /// };
        /// </code>
        /// </para>
        /// </remarks>
        /// <param name="methodName"></param>
        /// <param name="args"></param>
        protected void ExecuteScriptAsync(string methodName, params object[] args)
        {
            if (!CheckCanExecuteJavascriptInMainFrame())
                return;

            browser.ExecuteScriptAsync(methodName, args);
        }

        /// <summary>
        /// Executes an IIFE string<br />
        /// i.e. a function single line string execution.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Executes javascript via CEF's <see href="https://cefsharp.github.io/api/110.0.0/html/M_CefSharp_WebBrowserExtensions_ExecuteScriptAsync.htm">ExecuteScriptAsync</see>
        /// </para>
        /// <para>
        /// Example <c>ExecuteScriptAsync("(function () { /* do stuff */ })()");</c>
        /// </para>
        /// </remarks>
        /// <param name="script"></param>
        protected void ExecuteScriptAsync(string script)
        {
            if (!CheckCanExecuteJavascriptInMainFrame())
                return;

            browser.ExecuteScriptAsync(script);
        }

        private bool CheckCanExecuteJavascriptInMainFrame()
        {
            // Both checks are needed: the first says a V8 context exists, and the second that the
            // main frame has not been detached.
            return browser.CanExecuteJavascriptInMainFrame && browser.GetMainFrame().IsValid;
        }

        /// <summary>
        /// Gets the debug URL.
        /// </summary>
        /// <returns></returns>
        protected virtual string GetDebugUrl()
        {
            return string.Empty;
        }

        protected virtual void DisposeSubscriptions()
        {
        }

        protected virtual string GetUrl()
        {
            object isStage;
            ((Dictionary<string, object>)RefreshTokenDataProviderProvider.RefreshTokenData).TryGetValue("is_stage", out isStage);
            // Global uses the base hosts and any other region uses the EU hosts. Example: Global,
            // not stage, destination "x" gives the production URL with "x" as the path segment.
            return string.Format(subscriptionRegion == SubscriptionRegion.Global ? 
                        (isStage is bool && (bool)isStage ? StageUrlFormat : ProdUrlFormat) : 
                        (isStage is bool && (bool)isStage ? StageUrlEuFormat : ProdUrlEuFormat), 
                    StorylineComponentsDestination);
        }

        public sealed class AuthenticationObject
        {
            public string ClientId { get; private set; }
            public string Url { get; private set; }
            public string RefreshToken { get; private set; }

            /// <summary>
            /// Missing keys leave the matching property null; present values are converted with
            /// ToString.
            /// </summary>
            public AuthenticationObject(IDictionary<string, object> dict)
            {
                object value;

                if (dict.TryGetValue("client_id", out value))
                {
                    ClientId = value.ToString();
                }

                if (dict.TryGetValue("refresh_token", out value))
                {
                    RefreshToken = value.ToString();
                }

                if (dict.TryGetValue("token_url", out value))
                {
                    Url = value.ToString();
                }
            }
        }
    }
}
