using System.Threading.Tasks;
using CefSharp;

namespace Zaldaren.Windows.Forms.EmbeddedBrowser
{
    public static class JavaScriptEvaluationHelper
    {
        /// <summary>
        /// Up to 10 attempts 100 ms apart, so a page has about one second to become ready before
        /// the call gives up.
        /// </summary>
        private const int RetryDelayMs = 100;
        private const int MaxRetries = 10;

        /// <summary>
        /// Evaluates a JavaScript function.
        /// </summary>
        /// <param name="browser">The web browser.</param>
        /// <param name="methodName">The name of the JavaScript method.</param>
        public static async Task EvaluateFunctionAsync(IWebBrowser browser, string methodName)
        {
            await EvaluateFunctionCoreAsync(browser, methodName).ConfigureAwait(continueOnCapturedContext: false);
        }

        /// <summary>
        /// Evaluates a JavaScript function with parameters.
        /// </summary>
        /// <param name="browser">The web browser.</param>
        /// <param name="methodName">The name of the JavaScript method.</param>
        /// <param name="args">The arguments for the JavaScript method.</param>
        public static async Task EvaluateFunctionAsync(IWebBrowser browser, string methodName, params object[] args)
        {
            await EvaluateFunctionCoreAsync(browser, methodName, args).ConfigureAwait(continueOnCapturedContext: false);
        }

        /// <summary>
        /// Evaluates a JavaScript function with parameters, with the ability to view the result.
        /// </summary>
        /// <param name="browser">The web browser.</param>
        /// <param name="methodName">The name of the JavaScript method.</param>
        /// <param name="args">The arguments for the JavaScript method.</param>
        public static async Task<T> EvaluateFunctionAsync<T>(IWebBrowser browser, string methodName, params object[] args)
        {
            var response = await EvaluateFunctionCoreAsync(browser, methodName, args).ConfigureAwait(continueOnCapturedContext: false);
            // When evaluation fails the result is null, which yields default for both reference
            // and value types.
            return response.Result is null ? default(T) : (T)response.Result;
        }

        private static async Task EvaluateFunctionCoreAsync(IWebBrowser browser, string script)
        {
            // No main frame means there is nothing to run in, so the call ends without retrying.
            if (browser.GetMainFrame() is null)
            {
                return;
            }

            var retryCounter = 0;
            while (retryCounter < MaxRetries)
            {
                // A not-ready frame or a failed evaluation both wait and retry; after the last try
                // this returns without error, so failures are never reported.
                if (CheckCanExecuteJavascriptInMainFrame(browser))
                {
                    var response = await browser.EvaluateScriptAsync(script).ConfigureAwait(continueOnCapturedContext: false);
                    if (response.Success)
                    {
                        //Script evaluation was successful
                        return;
                    }
                }
                await Task.Delay(RetryDelayMs).ConfigureAwait(continueOnCapturedContext: false);
                retryCounter++;
            }
        }

        private static async Task<JavascriptResponse> EvaluateFunctionCoreAsync(IWebBrowser browser, string script, params object[] args)
        {
            if (browser.GetMainFrame() is null)
            {
                return new JavascriptResponse
                {
                    Success = false
                };
            }

            var retryCounter = 0;
            while (retryCounter < MaxRetries)
            {
                if (CheckCanExecuteJavascriptInMainFrame(browser))
                {
                    var response = await browser.EvaluateScriptAsync(script, args).ConfigureAwait(continueOnCapturedContext: false);
                    if (response.Success)
                    {
                        //Function evaluation was successful
                        return response;
                    }
                }
                await Task.Delay(RetryDelayMs).ConfigureAwait(continueOnCapturedContext: false);
                retryCounter++;
            }

            // Callers get an unsuccessful response after all retries rather than an exception.
            return new JavascriptResponse { Success = false };
        }

        private static bool CheckCanExecuteJavascriptInMainFrame(IWebBrowser browser)
        {
            // A missing main frame counts as not ready.
            return browser.CanExecuteJavascriptInMainFrame && (browser.GetMainFrame()?.IsValid ?? false);
        }
    }
}
