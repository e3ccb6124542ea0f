/*
 * Contract for running script in a hosted page and binding .NET objects into it; evaluations
 * return tasks.
 */
using System;
using System.Threading.Tasks;

namespace Zaldaren.Windows.Forms.EmbeddedBrowser
{
    public interface IJavaScriptHost
    {
        IObservable<bool> PageLoaded { get; }

        void DisableCamelCaseJavaScriptNames();

        /// <summary>
        /// Leaving out async binds with false.
        /// </summary>
        void RegisterJsObject(string name, object objectToBind, bool async = false);

        void ExecuteScript(string script);

        void ExecuteFunction(string script, params object[] args);

        Task EvaluateFunctionAsync(string methodName, params object[] args);

        /// <summary>
        /// This form yields the result typed as T.
        /// </summary>
        Task<T> EvaluateFunctionAsync<T>(string methodName, params object[] args);
    }
}
