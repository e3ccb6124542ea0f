using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Zaldaren.Tests.AuthoringStart
{
    /// <summary>
    /// The authoring program (033's ElbeLia.exe) started as its own process, as the README starts it:
    /// with /nosplash (the splash waits for its window's Activated, which Mono never raises under
    /// Xvfb with no window manager), the native stand-ins on the library path and data folders of
    /// its own.
    /// </summary>
    public sealed class AuthoringProgramProcessTests : IDisposable
    {
        private static readonly string ExePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ElbeLia.exe");

        private readonly string dataHome = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "authoring-" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose() => Directory.Delete(dataHome, true);

        /// <summary>
        /// Main logs, then builds its container with the program's modules: under Mono that is as
        /// far as the start goes. 031's Zaldaren.Wpf.ViewsModule registers the progress windows, WPF
        /// windows, and Mono has no PresentationFramework: the module's Load cannot be compiled, and
        /// the process ends with the runtime's report of it. (Past the container come the command
        /// line, crash detection, the watchdog and Host.Load, then the main window, whose licence
        /// check stops at the unlicensed prompt with the stand-ins; the main window's type holds WPF
        /// controls as well.)
        /// </summary>
        [Fact]
        public void UnderMonoTheStartStopsBuildingTheContainerAtTheFirstWpfType()
        {
            var start = new ProcessStartInfo(ExePath, "/nosplash") { UseShellExecute = false, RedirectStandardError = true };
            start.EnvironmentVariables["XDG_DATA_HOME"] = dataHome;
            start.EnvironmentVariables["XDG_CONFIG_HOME"] = dataHome;
            start.EnvironmentVariables["HOME"] = dataHome;
            start.EnvironmentVariables["LD_LIBRARY_PATH"] = AppDomain.CurrentDomain.BaseDirectory;
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            // No web request leaves this machine: a port where nothing listens.
            start.EnvironmentVariables["http_proxy"] = "http://127.0.0.1:9";
            start.EnvironmentVariables["https_proxy"] = "http://127.0.0.1:9";
            string error;
            using (var process = Process.Start(start)!)
            {
                try
                {
                    var errorText = process.StandardError.ReadToEndAsync();
                    Assert.True(process.WaitForExit(180000), "The program did not end.");
                    Assert.Equal(1, process.ExitCode);
                    error = errorText.Result;
                }
                finally
                {
                    if (!process.HasExited)
                    {
                        process.Kill();
                        process.WaitForExit();
                    }
                }
            }

            // The runtime's report of the exception that ended Main: the type it could not load.
            Assert.Contains("Could not load file or assembly 'PresentationFramework", error);
            Assert.Contains("Autofac.Module.Configure", error);
            Assert.Contains("ElbeLia.Program.Main", error);
            // The container's start-up part was built before: the program's log, with the features
            // its feature flags gave.
            string log;
            using (var reader = new StreamReader(new FileStream(Path.Combine(dataHome, "Zaldaren", "360", "Logs", "Storyline.log"), FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                log = reader.ReadToEnd();
            }

            Assert.Contains("Available Features", log);
            // The exception that ended the start is in the log too: it is written before the log closes.
            Assert.Contains("PresentationFramework", log);
        }
    }
}
