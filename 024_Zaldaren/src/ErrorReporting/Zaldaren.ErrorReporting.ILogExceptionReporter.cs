/*
 * Prepare turns a Serilog LogEvent into a function that returns a Task; CanSend is a separate
 * flag.
 */
namespace Zaldaren.ErrorReporting
{
    using Serilog.Events;
    using System;
    using System.Threading.Tasks;

    internal interface ILogExceptionReporter
    {
        bool CanSend { get; }
        Func<Task> Prepare(LogEvent logEvent);
    }
}
