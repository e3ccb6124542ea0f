using Zaldaren.Model;

namespace Zaldaren.ErrorReporting
{
    /// <summary>
    /// The abort question in a program with no window: nobody can answer Yes, so it is never
    /// consent.
    /// </summary>
    public sealed class BackgroundServiceErrorReportAbortDialog : IErrorReportAbortDialog
    {
        public bool Show(string text, string caption) => false;
    }
}
