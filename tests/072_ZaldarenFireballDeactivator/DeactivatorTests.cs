using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using Xunit;

namespace Zaldaren.Tests.Deactivator
{
    /// <summary>The deactivator program started from its Main as its own process, on the tests' X display.</summary>
    public class DeactivatorTests
    {
        private static readonly string ExePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Zaldaren.Fireball.Deactivator.exe");

        private static Process Start(string arguments) =>
            Process.Start(new ProcessStartInfo(ExePath, arguments) { UseShellExecute = false });

        [Fact]
        public void AnUnknownProductShowsUsageAndEndsWhenItIsClosed()
        {
            using var process = Start("Quizmaker");

            Assert.True(X11.CloseWhenShown("Deactivator", TimeSpan.FromSeconds(30)), "No usage box was shown.");
            Assert.True(process.WaitForExit(30000));
            Assert.Equal(0, process.ExitCode);
        }

        /// <summary>
        /// The licensing runtime's client (the Zaldaren.Runtime stand-in beside the program) is
        /// reached by name: it asks its activation server, which refuses, and logs the request.
        /// </summary>
        [Fact]
        public void AProductIsDeactivatedThroughTheLicenceClient()
        {
            var dataHome = Path.Combine(Path.GetTempPath(), "zaldaren-deactivator-" + Guid.NewGuid().ToString("N"));
            try
            {
                var startInfo = new ProcessStartInfo(ExePath, "Storyline") { UseShellExecute = false };
                startInfo.EnvironmentVariables["XDG_DATA_HOME"] = dataHome;
                using var process = Process.Start(startInfo);

                Assert.True(process.WaitForExit(30000));
                Assert.Equal(0, process.ExitCode);
                var log = File.ReadAllText(Path.Combine(dataHome, "Zaldaren", "Fireball", "Fireball.log"));
                Assert.Contains("deactivate Storyline; nothing held locally to clear: refused by the activation server", log);
            }
            finally
            {
                if (Directory.Exists(dataHome))
                    Directory.Delete(dataHome, true);
            }
        }
    }
}
