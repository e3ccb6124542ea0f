using System;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Extensions.Logging;

namespace Zaldaren.ErrorReporting
{
    /// <summary>
    /// Logs unhandled exceptions during start-up, before the container's error reporter exists.
    /// AttachHandlers hands back the handlers it attached so RemoveHandlers can take exactly those
    /// off again.
    /// </summary>
    public static class InterimErrorReporter
    {
        public static void AttachHandlers(
            Microsoft.Extensions.Logging.ILogger logger,
            out UnhandledExceptionEventHandler unhandledExceptionHandler,
            out ThreadExceptionEventHandler threadExceptionHandler)
        {
            AttachHandlers(exception => logger.LogCritical(exception, "Unhandled exception during start-up"), out unhandledExceptionHandler, out threadExceptionHandler);
        }

        public static void AttachHandlers(
            Serilog.ILogger logger,
            out UnhandledExceptionEventHandler unhandledExceptionHandler,
            out ThreadExceptionEventHandler threadExceptionHandler)
        {
            AttachHandlers(exception => logger.Fatal(exception, "Unhandled exception during start-up"), out unhandledExceptionHandler, out threadExceptionHandler);
        }

        public static void RemoveHandlers(
            UnhandledExceptionEventHandler unhandledExceptionHandler,
            ThreadExceptionEventHandler threadExceptionHandler)
        {
            AppDomain.CurrentDomain.UnhandledException -= unhandledExceptionHandler;
            Application.ThreadException -= threadExceptionHandler;
        }

        private static void AttachHandlers(
            Action<Exception> log,
            out UnhandledExceptionEventHandler unhandledExceptionHandler,
            out ThreadExceptionEventHandler threadExceptionHandler)
        {
            unhandledExceptionHandler = (_, args) => log(args.ExceptionObject as Exception);
            threadExceptionHandler = (_, args) => log(args.Exception);
            AppDomain.CurrentDomain.UnhandledException += unhandledExceptionHandler;
            Application.ThreadException += threadExceptionHandler;
        }
    }
}
