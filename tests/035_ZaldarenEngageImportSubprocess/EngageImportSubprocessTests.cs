using System;
using System.Diagnostics;
using System.IO;
using Xunit;
using Zaldaren.EngageImport.Subprocess;

namespace Zaldaren.Tests.EngageImport
{
    /// <summary>
    /// The Engage import subprocess (035). The Engage editor's COM object is not here, so an import
    /// ends as NotInstalled; the program's own "import" verb needs Windows' host (see README).
    /// </summary>
    public sealed class EngageImportSubprocessTests
    {
        private static int Run(string arguments)
        {
            var exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Zaldaren.EngageImport.Subprocess.exe");
            using (var process = Process.Start(new ProcessStartInfo(exe, arguments) { UseShellExecute = false }))
            {
                Assert.True(process.WaitForExit(30_000));
                return process.ExitCode;
            }
        }

        [Fact]
        public void TheProgramEndsWithMinusOneWithoutAVerbAndWithZeroWhenItsImportDomainStarts()
        {
            Assert.Equal(255, Run(string.Empty));
            Assert.Equal(0, Run("/initializingappdomain"));
        }

        [Fact]
        public void WithoutTheEngageEditorAnImportIsNotInstalledAndKeepsItsOutputPath()
        {
            var outputPath = Path.GetTempPath();

            var result = new EngageImporterHelper().AutomateAndGenerate("course.intr", ref outputPath, 1, 3, 0, IntPtr.Zero,
                out var propertiesXml, out _, out var engageMajorVersion, out _);

            Assert.Equal(EngageImportResult.NotInstalled, result);
            Assert.Equal(Path.GetTempPath(), outputPath);
            Assert.Equal(string.Empty, propertiesXml);
            Assert.Equal(0, engageMajorVersion);
        }
    }
}
