using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Zaldaren.Configuration;
using Zaldaren.Diagnostics;
using Zaldaren.Model;
using Serilog;

namespace Zaldaren.ErrorReporting
{
    /// <summary>
    /// Makes a report of each exception, logs it and hands it to the error reporting client. A
    /// failed send is logged, never thrown. In a development build every report is tagged "dev".
    /// </summary>
    internal sealed class ErrorReporter : IErrorReporter
    {
        private readonly IErrorReportingClient errorReportingClient;
        private readonly IIdentification identification;
        private readonly ILogger logger;
        private readonly bool isDev;
        private readonly HashSet<string> throttledCallSites = new();

        public ErrorReporter(IErrorReportingClient errorReportingClient, IIdentification identification, ILogger logger, bool isDev)
        {
            this.errorReportingClient = errorReportingClient;
            this.identification = identification;
            this.logger = logger;
            this.isDev = isDev;
        }

        public event EventHandler<IErrorReport> ErrorInterceptedByTests;

        public Task SendReachedUnreachableAsync(string message, int sourceLineNumber = 0, string memberName = "", string sourceFilePath = "")
        {
            return SendSilentlyAsync(new InvalidOperationException(
                $"Reached unreachable code: {message} ({memberName} in {sourceFilePath}, line {sourceLineNumber})"));
        }

        public Task SendSilentlyAsync(Exception exception)
        {
            return SendAsync(exception, ErrorReportTag.Silent);
        }

        /// <summary>
        /// Only the first exception from each call site is sent.
        /// </summary>
        public Task SendThrottledSilentlyAsync(Exception exception, int sourceLineNumber = 0, string memberName = "", string sourceFilePath = "")
        {
            lock (throttledCallSites)
            {
                if (!throttledCallSites.Add($"{sourceFilePath}:{sourceLineNumber}:{memberName}"))
                {
                    return Task.CompletedTask;
                }
            }

            return SendSilentlyAsync(exception);
        }

        public Task HandleForegroundExceptionAsync(Exception exception)
        {
            return SendAsync(exception, ErrorReportTag.UserReport);
        }

        public void HandleForegroundException(Exception exception)
        {
            HandleForegroundExceptionAsync(exception).GetAwaiter().GetResult();
        }

        public void Dispose()
        {
        }

        private async Task SendAsync(Exception exception, ErrorReportTag tag)
        {
            if (isDev)
            {
                exception.AddTag("dev");
            }

            var errorReport = new ErrorReport(exception, identification);
            errorReport.AddTag(tag);

            logger.Error(exception, "Error report {ErrorId} ({Tags})", errorReport.ErrorId, string.Join(", ", errorReport.Tags));
            ErrorInterceptedByTests?.Invoke(this, errorReport);
            try
            {
                await errorReportingClient.SendAsync(errorReport).ConfigureAwait(false);
            }
            catch (Exception sendException)
            {
                logger.Error(sendException, "Error report {ErrorId} could not be sent", errorReport.ErrorId);
            }
        }
    }
}
