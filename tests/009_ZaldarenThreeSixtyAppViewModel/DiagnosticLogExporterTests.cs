using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Diagnostics;
using Zaldaren.Doubles.Diagnostics;
using Zaldaren.Doubles.IO;
using Zaldaren.Doubles.Win32;
using Zaldaren.IO;
using Zaldaren.ThreeSixty.App.ViewModel.Internal;
using Xunit;

namespace Zaldaren.Tests.ThreeSixtyApp
{
    /// <summary>
    /// The diagnostics export of the 360 app (its "export logs" command): every collection step
    /// runs into one folder that is zipped. Steps that need Windows tools (PowerShell, WMI,
    /// robocopy, dxdiag) fail here and leave their exception logs in the archive.
    /// </summary>
    public sealed class DiagnosticLogExporterTests : IDisposable
    {
        private readonly string logs = Path.Combine(Path.GetTempPath(), "tray-logs-" + Guid.NewGuid().ToString("N"));
        private readonly string destination = Path.Combine(Path.GetTempPath(), "tray-export-" + Guid.NewGuid().ToString("N"));

        public DiagnosticLogExporterTests()
        {
            Directory.CreateDirectory(logs);
            Directory.CreateDirectory(destination);
        }

        [Fact]
        public async Task TheLogsAreZippedWithTheFailedStepsAndASecondExportGetsANumberedName()
        {
            File.WriteAllText(Path.Combine(logs, "DesktopApplication.log"), "Application Startup");
            var fileSystem = new FileSystemWrapper();
            var exporter = new DiagnosticLogExporter(fileSystem, new ProcessFactory(), new ZipFileWrapper(), new FixedLogsDirectory(logs),
                new PathHelperService(), new PowerPointVersionProvider(new RegistryWrapper(), fileSystem, new FileVersionInfoFactory()));
            var progress = new List<int>();

            var zip = await exporter.ExportLogsAsync(destination, "diagnostics.zip", new SynchronousProgress(progress), CancellationToken.None);
            var second = await exporter.ExportLogsAsync(destination, "diagnostics.zip", null, CancellationToken.None);

            Assert.Equal(Path.Combine(destination, "diagnostics.zip"), zip);
            Assert.Equal(Path.Combine(destination, "diagnostics (2).zip"), second);
            Assert.Equal(100, progress.Last());
            using (var archive = ZipFile.OpenRead(zip))
            {
                var entries = archive.Entries.ToDictionary(entry => entry.FullName);
                using (var reader = new StreamReader(entries["DesktopApplication.log"].Open()))
                {
                    Assert.Equal("Application Startup", reader.ReadToEnd());
                }

                Assert.Contains("system/computer-info-exception.log", entries.Keys);
            }
        }

        public void Dispose()
        {
            Directory.Delete(logs, true);
            Directory.Delete(destination, true);
        }

        private sealed class SynchronousProgress : IProgress<int>
        {
            private readonly List<int> reports;

            public SynchronousProgress(List<int> reports)
            {
                this.reports = reports;
            }

            public void Report(int value) => reports.Add(value);
        }

        private sealed class FixedLogsDirectory : ILogsDirectory
        {
            public FixedLogsDirectory(string path)
            {
                Path = path;
            }

            public string Path { get; }

            public string MachinePath => Path;

            public string UserPath => Path;

            public string PresenterPath => Path;

            public string WindowsEventLogsPath => Path;
        }
    }
}
