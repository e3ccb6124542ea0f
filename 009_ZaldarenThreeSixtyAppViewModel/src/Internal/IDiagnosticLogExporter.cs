/*
 * Exports logs to a named zip in a folder, with progress reports, a cancellation token and a
 * string result.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

interface IDiagnosticLogExporter
{
    Task<string> ExportLogsAsync(string destinationDirectoryPath, string zipFilename, IProgress<int> progress, CancellationToken cancellationToken);
}
