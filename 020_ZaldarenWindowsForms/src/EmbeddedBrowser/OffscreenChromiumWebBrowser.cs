/*
 * Off-screen Chromium browser that offers JavaScript binding and execution, plus a stream that
 * signals when a page has finished loading. The constructor installs a telemetry request handler
 * and builds PageLoaded from LoadingStateChanged. The script methods delegate to CefSharp
 * extension methods and to JavaScriptEvaluationHelper.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using CefSharp;
using CefSharp.JavascriptBinding;
using CefSharp.OffScreen;
using Microsoft.VisualStudio.Threading;

namespace Zaldaren.Windows.Forms.EmbeddedBrowser;

/// <summary>
/// Chromium/Cef Web Browser.
/// </summary>
/// <seealso cref="CefSharp.OffScreen.ChromiumWebBrowser" />
public sealed class OffscreenChromiumWebBrowser : CefSharp.OffScreen.ChromiumWebBrowser, IJavaScriptHost
{
    /// <summary>
    /// Select only ever emits true, so DistinctUntilChanged passes just the first finished load per
    /// subscription. False appears only if the event stream completes with no such load.
    /// Subscribing attaches the event handler, and disposing the subscription detaches it.
    /// </summary>
    public System.IObservable<bool> PageLoaded { get; }

    /// <summary>
    /// Initializes a new instance of the <see cref="OffscreenChromiumWebBrowser"/> class.
    /// </summary>
    public OffscreenChromiumWebBrowser()
        : base("", automaticallyCreateBrowser: true)
    {
        RequestHandler = new ChromiumRendererTelemetryHandler("OffscreenChromiumWebBrowser");
        PageLoaded = Observable
            .FromEventPattern<LoadingStateChangedEventArgs>(
                handler => LoadingStateChanged += handler,
                handler => LoadingStateChanged -= handler)
            .Where((pattern) =>
                {
                    try
                    {
                        // A load counts as finished only when the browser has stopped loading and
                        // has a document; reading Browser after disposal can throw, which is
                        // treated as not loaded.
                        return !IsDisposed && !pattern.EventArgs.Browser.IsLoading && pattern.EventArgs.Browser.HasDocument;
                    }
                    catch (ObjectDisposedException)
                    {
                        return false;
                    }
                })
            .Select(value => true)
            .DefaultIfEmpty(false)
            .DistinctUntilChanged()
            .ObserveOn(new SynchronizationContext());
    }
    
    /// <summary>
    /// Disable bindings of CamelCase
    /// </summary>
    public void DisableCamelCaseJavaScriptNames()
    {
        // With a null NameConverter, bound .NET member names reach JavaScript unchanged.
        JavascriptObjectRepository.NameConverter = null;
    }

    public void RegisterJsObject(string name, object objectToBind, bool async = false)
    {
        JavascriptObjectRepository.Register(name, objectToBind, async);
    }
    public void ExecuteScript(string script)
    {
        // Fire-and-forget: neither a result nor a script error comes back to the caller.
        this.ExecuteScriptAsync(script);
    }

    public void ExecuteFunction(string script, params object[] args)
    {
        this.ExecuteScriptAsync(script, args);
    }

    public async Task EvaluateFunctionAsync(string methodName, params object[] args)
    {
        await JavaScriptEvaluationHelper.EvaluateFunctionAsync(this, methodName, args);
    }

    public async Task<T> EvaluateFunctionAsync<T>(string methodName, params object[] args)
    {
        return await JavaScriptEvaluationHelper.EvaluateFunctionAsync<T>(this, methodName, args);
    }
}
