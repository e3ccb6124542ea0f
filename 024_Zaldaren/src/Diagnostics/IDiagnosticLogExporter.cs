/*
 * Exports logs asynchronously into a named zip in a target folder, reporting integer progress, can
 * be cancelled, and returns a string.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.Diagnostics
{
    public interface IDiagnosticLogExporter
    {
        Task<string> ExportLogsAsync(string destinationDirectoryPath, string zipFilename, IProgress<int> progress, CancellationToken cancellationToken);
    }
}
