/*
 * Disposable source of unhandled-exception events, split into foreground and background events.
 */
namespace Zaldaren.ErrorReporting
{
    using System;

    public interface IApplicationExceptions : IDisposable
    {
        event EventHandler<UnhandledExceptionEventArgs> ForegroundException; 
        event EventHandler<UnhandledExceptionEventArgs> BackgroundException;
    }
}
