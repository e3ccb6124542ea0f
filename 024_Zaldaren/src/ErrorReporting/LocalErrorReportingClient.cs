using System.IO;
using System.Threading.Tasks;
using Zaldaren.Diagnostics;
using Zaldaren.Model;

namespace Zaldaren.ErrorReporting
{
    /// <summary>
    /// Keeps each report in the logs directory, as "ErrorReports\{error id}.txt" in the serializer's
    /// text; no report service is reached from here. A synchronous client writes before SendAsync
    /// returns, otherwise the write runs on the thread pool.
    /// </summary>
    internal sealed class LocalErrorReportingClient : IErrorReportingClient
    {
        private const string ReportsFolderName = "ErrorReports";

        private readonly ILogsDirectory logsDirectory;
        private readonly IErrorReportSerializer serializer;
        private readonly bool sendSynchronous;

        public LocalErrorReportingClient(ILogsDirectory logsDirectory, IErrorReportSerializer serializer, bool sendSynchronous)
        {
            this.logsDirectory = logsDirectory;
            this.serializer = serializer;
            this.sendSynchronous = sendSynchronous;
        }

        public Task SendAsync(IErrorReport errorReport)
        {
            if (sendSynchronous)
            {
                Write(errorReport);
                return Task.CompletedTask;
            }

            return Task.Run(() => Write(errorReport));
        }

        private void Write(IErrorReport errorReport)
        {
            var folder = Path.Combine(logsDirectory.Path, ReportsFolderName);
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, errorReport.ErrorId + ".txt"), serializer.Serialize(errorReport));
        }
    }
}
