using System.Diagnostics;
using System.IO;
using Zaldaren.Model;

namespace Zaldaren.ErrorReporting
{
    /// <summary>
    /// Writes a report, in the serializer's text, to "{error id}.txt" in the temporary folder and
    /// opens that file with the program the system gives text files.
    /// </summary>
    internal sealed class ErrorReportExporter : IErrorReportExporter
    {
        private readonly IErrorReportSerializer serializer;

        public ErrorReportExporter(IErrorReportSerializer serializer)
        {
            this.serializer = serializer;
        }

        public void ExportAndOpen(IErrorReport errorReport)
        {
            var path = Path.Combine(Path.GetTempPath(), errorReport.ErrorId + ".txt");
            File.WriteAllText(path, serializer.Serialize(errorReport));
            using (Process.Start(new ProcessStartInfo(path) { UseShellExecute = true }))
            {
            }
        }
    }
}
