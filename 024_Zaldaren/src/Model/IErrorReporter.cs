/*
 * Reports exceptions by several paths: silent, throttled silent and foreground, plus a message for
 * code that should never be reached. It is disposable and raises ErrorInterceptedByTests with an
 * IErrorReport.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Zaldaren.Model;

public interface IErrorReporter : IDisposable
{
    /// <summary>
    /// Leave the last three arguments out. The compiler fills in the caller's line number, member
    /// name and source file path, as it also does for SendThrottledSilentlyAsync.
    /// </summary>
    Task SendReachedUnreachableAsync(string message,
        [CallerLineNumber] int sourceLineNumber = 0, [CallerMemberName] string memberName = "",
        [CallerFilePath] string sourceFilePath = "");

    Task SendSilentlyAsync(Exception exception);

    Task SendThrottledSilentlyAsync(Exception exception,
        [CallerLineNumber] int sourceLineNumber = 0, [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "");

    Task HandleForegroundExceptionAsync(Exception exception);

    /// <summary>
    /// The synchronous counterpart of HandleForegroundExceptionAsync, taking the same Exception.
    /// </summary>
    void HandleForegroundException(Exception exception);

    event EventHandler<IErrorReport> ErrorInterceptedByTests;
}
