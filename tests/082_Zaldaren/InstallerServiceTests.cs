using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Model.InstallerService;
using StreamJsonRpc;
using Xunit;

namespace Zaldaren.Tests.InstallerService
{
    /// <summary>
    /// One copy of the installer service program runs at a time: they all serve the same pipe.
    /// </summary>
    [CollectionDefinition(Name)]
    public sealed class InstallerServiceCollection
    {
        public const string Name = "082 installer service";
    }

    /// <summary>
    /// Calls to one running copy of the program, which runs as root, the SYSTEM account here.
    /// </summary>
    [Collection(InstallerServiceCollection.Name)]
    public sealed class InstallerServiceTests : IClassFixture<InstallerServiceProcess>
    {
        private readonly InstallerServiceProcess service;

        public InstallerServiceTests(InstallerServiceProcess service)
        {
            this.service = service;
        }

        [Fact]
        public async Task TrustListNotSignedByTheEmbeddedKeyIsRefused()
        {
            service.Library.SignedCertificates = SignWithOwnKey("[\"-----BEGIN CERTIFICATE-----\\nAAAA\\n-----END CERTIFICATE-----\"]");
            var installer = Path.GetTempFileName();
            try
            {
                using (var installerService = await service.ConnectServiceAsync())
                {
                    await Assert.ThrowsAsync<InstallException>(() => installerService.ExecuteAsync(installer, ProductFamily.Storyline, ProductChannel.Stable, Architecture.X64, ProductInstallOperation.Install, ProductInstallMode.Quiet, true));
                }
            }
            finally
            {
                File.Delete(installer);
            }

            // The client asked the library for the list with the thumbprint the service answered.
            Assert.Matches(new Regex("^[0-9A-F]{40}$"), service.Library.Thumbprint);
            Assert.Contains("could not verify signature", service.LogText);
        }

        [Fact]
        public async Task FileThatIsNotASignedBundleIsRefused()
        {
            service.Library.SignedCertificates = SignWithOwnKey("[]");
            var installer = Path.Combine(Path.GetTempPath(), "setup-" + Guid.NewGuid().ToString("N") + ".exe");
            File.WriteAllBytes(installer, Encoding.ASCII.GetBytes("MZ not a bundle"));
            try
            {
                InstallException refused;
                using (var installerService = await service.ConnectServiceAsync())
                {
                    refused = await Assert.ThrowsAsync<InstallException>(() => installerService.ExecuteAsync(installer, ProductFamily.Storyline, ProductChannel.Stable, Architecture.X64, ProductInstallOperation.Install, ProductInstallMode.Quiet, true));
                }

                // No trust provider answers here (Windows' wintrust.dll), so the check fails as a
                // critical error and the copy in the protected directory is deleted.
                Assert.Equal(uint.MaxValue, refused.ErrorCode);
                Assert.Contains("Service encountered exception when executing", service.LogText);
                Assert.False(File.Exists(Path.Combine(ProtectedDirectoryPath, Path.GetFileName(installer))));
            }
            finally
            {
                File.Delete(installer);
            }
        }

        [Fact]
        public async Task DeleteLogsRemovesTheMachineLogsOnly()
        {
            var logs = new Zaldaren.Diagnostics.LogsDirectory().MachinePath;
            Directory.CreateDirectory(logs);
            var log = Path.Combine(logs, "test-" + Guid.NewGuid().ToString("N") + ".log");
            var other = Path.ChangeExtension(log, ".txt");
            File.WriteAllText(log, "log");
            File.WriteAllText(other, "other");
            try
            {
                using (var application = await service.ConnectApplicationAsync())
                {
                    Assert.True(await application.DeleteLogsAsync());
                }

                Assert.False(File.Exists(log));
                Assert.True(File.Exists(other));
            }
            finally
            {
                File.Delete(log);
                File.Delete(other);
            }
        }

        [Fact]
        public async Task DiagnosticInformationNamesTheProcessAndItsAccount()
        {
            using (var application = await service.ConnectApplicationAsync())
            {
                var information = await application.GetDiagnosticInformationAsync();

                Assert.Equal(service.Process.Id, information.ProcessId);
                Assert.Equal(Environment.UserName, information.Data["RunningAs"]);
            }
        }

        [Fact]
        public async Task ExitIsIgnoredUnderTheSystemAccount()
        {
            using (var application = await service.ConnectApplicationAsync())
            {
                await application.ExitAsync();
            }

            Assert.False(service.Process.WaitForExit(2000));
            using (var application = await service.ConnectApplicationAsync())
            {
                Assert.Equal(service.Process.Id, (await application.GetDiagnosticInformationAsync()).ProcessId);
            }
        }

        private static string ProtectedDirectoryPath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Zaldaren", "360", "Temp");

        /// <summary>
        /// A trust list in the form the service reads, signed with a key made here, not the one
        /// the service's certificate holds.
        /// </summary>
        private static string SignWithOwnKey(string certificatesJson)
        {
            var message = Encoding.UTF8.GetBytes(certificatesJson);
            using (var rsa = new RSACryptoServiceProvider(2048))
            {
                var signature = rsa.SignData(message, CryptoConfig.MapNameToOID("SHA256"));
                return "{\"message\":\"" + Convert.ToBase64String(message) + "\",\"signature\":\"" + Convert.ToBase64String(signature) + "\"}";
            }
        }
    }

    /// <summary>
    /// A copy of the program under an ordinary account.
    /// </summary>
    [Collection(InstallerServiceCollection.Name)]
    public sealed class InstallerServiceExitTests
    {
        [Fact]
        public async Task ExitEndsTheMessageLoopAndTheProcess()
        {
            using (var service = new InstallerServiceProcess(unprivileged: true))
            {
                using (var application = await service.ConnectApplicationAsync())
                {
                    // The program serves its pipe before it makes its window and runs its message
                    // loop; an exit asked before the window is made finds no loop to end, so the
                    // user's exit comes once the program says it runs.
                    var deadline = DateTime.UtcNow.AddSeconds(60);
                    while (!service.LogText.Contains("Installer Service process running") && DateTime.UtcNow < deadline)
                    {
                        await Task.Delay(100);
                    }

                    // The log line comes just before the loop starts, so on a busy machine the
                    // exit can still come first and be lost: it is asked again while the process runs.
                    do
                    {
                        try
                        {
                            await application.ExitAsync();
                        }
                        catch (ConnectionLostException)
                        {
                            // The process may end before its answer is written.
                            break;
                        }
                    }
                    while (!service.Process.WaitForExit(2000) && DateTime.UtcNow < deadline);
                }

                Assert.True(service.Process.WaitForExit(30000));
                Assert.Equal(0, service.Process.ExitCode);
                Assert.Contains("Installer Service process exiting", service.LogText);
            }
        }
    }
}
