using System.Threading.Tasks;
using Zaldaren.Model;

namespace Zaldaren.ErrorReporting
{
    /// <summary>
    /// The error report view of a program with no window: the report is not shown, so the user
    /// gives no consent to send it.
    /// </summary>
    public sealed class BackgroundServiceErrorReportView : IErrorReportView
    {
        public Task<bool> ShowAsync(IErrorReport errorReport) => Task.FromResult(false);
    }
}
