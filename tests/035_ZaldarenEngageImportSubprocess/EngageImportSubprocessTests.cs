using System;
using System.Diagnostics;
using System.IO;
using Newtonsoft.Json;
using Xunit;
using Zaldaren.EngageImport.Subprocess;

namespace Zaldaren.Tests.EngageImport
{
    /// <summary>
    /// The Engage import subprocess (035), started as its own process as 033's EngageImporter starts it.
    /// The Engage editor's COM object is not here, so an import ends as NotInstalled.
    /// </summary>
    public sealed class EngageImportSubprocessTests
    {
        private static int Run(string arguments, out string errors)
        {
            var exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Zaldaren.EngageImport.Subprocess.exe");
            using (var process = Process.Start(new ProcessStartInfo(exe, arguments) { UseShellExecute = false, RedirectStandardError = true }))
            {
                errors = process.StandardError.ReadToEnd();
                Assert.True(process.WaitForExit(60_000));
                return process.ExitCode;
            }
        }

        [Fact]
        public void WithoutTheEngageEditorAnImportEndsNotInstalledAndWritesItsResult()
        {
            var folder = Path.Combine(Path.GetTempPath(), "engage import " + Guid.NewGuid().ToString("N"));
            var outputFolder = Path.Combine(folder, "output");
            Directory.CreateDirectory(outputFolder);
            try
            {
                var interactionFile = Path.Combine(folder, "course.intr");
                File.WriteAllText(interactionFile, "<interaction />");
                var resultPath = Path.Combine(folder, "result.json");

                var exitCode = Run($"import \"{interactionFile}\" \"{outputFolder}\" 4 3 0 \"{resultPath}\"", out var errors);

                Assert.True(exitCode == (int)EngageImportResult.NotInstalled, errors);
                var result = JsonConvert.DeserializeObject<EngageImporter.ImportResultRecord>(File.ReadAllText(resultPath));
                Assert.Equal(outputFolder, result.EngageOutputPath);
                Assert.Equal(string.Empty, result.PropertiesXml);
                Assert.Contains("Exception", result.ErrorDetails);
                Assert.Equal(0, result.EngageMajorVersion);
                Assert.Equal(0, result.EngageMinorVersion);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void WithoutAVerbItEndsWithMinusOneAndAnImportWithTooFewArgumentsThrows()
        {
            Assert.Equal(255, Run(string.Empty, out _));

            Assert.NotEqual(0, Run("import course.intr output", out var errors));
            Assert.Contains("IndexOutOfRangeException", errors);
        }
    }
}
