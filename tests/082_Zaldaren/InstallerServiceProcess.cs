using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using Castle.DynamicProxy;
using Zaldaren.Configuration;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Model.InstallerService;
using Zaldaren.ThreeSixty.Model.InstallerService.Internal;

namespace Zaldaren.Tests.InstallerService
{
    /// <summary>
    /// The installer service program started from its Main as its own process in the mode that
    /// serves JSON-RPC (--IsBundledWithStoryline), and the model's (041) clients of it on the pipe
    /// the model names for that mode.
    /// </summary>
    public sealed class InstallerServiceProcess : IDisposable
    {
        public static readonly string ExePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Zaldaren.ThreeSixty.InstallerService.exe");

        private const string NobodyId = "65534";

        /// <summary>
        /// The model's pipe of the stable channel's installer service, as a Unix socket.
        /// </summary>
        private static readonly string PipePath = Path.Combine(Path.GetTempPath(), "CoreFxPipe_3EF8F2AE253A4EC69D0E8F1C13CC5396" + Environment.MachineName);

        private readonly string dataHome;

        public Process Process { get; }

        private readonly INamedPipeStreamFactory namedPipeStreamFactory = new NamedPipeStreamFactory(
            new InstallerServiceConfiguration(false), new SubscriptionChannelInformation(new BuildConfigurationWrapper()));

        /// <summary>
        /// Thumbprints the client library was asked for certificates with, and the answer it gives.
        /// </summary>
        public ProductLibrary Library { get; } = new ProductLibrary();

        public string LogText
        {
            get
            {
                var path = Path.Combine(dataHome, "Zaldaren", "360", "Logs", "StorylineInstallerService.log");
                using (var reader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete)))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        public InstallerServiceProcess()
            : this(false)
        {
        }

        /// <summary>
        /// Root counts as the SYSTEM account; an unprivileged copy runs as nobody.
        /// </summary>
        internal InstallerServiceProcess(bool unprivileged)
        {
            dataHome = Path.Combine(Path.GetTempPath(), "installer-service-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dataHome);
            var startInfo = unprivileged
                ? new ProcessStartInfo("setpriv", $"--reuid={NobodyId} --regid={NobodyId} --clear-groups mono \"{ExePath}\" {InstallerServiceConfiguration.IsBundledWithStorylineArg}")
                : new ProcessStartInfo(ExePath, InstallerServiceConfiguration.IsBundledWithStorylineArg);
            startInfo.UseShellExecute = false;
            // The logs and settings of the copy go to a folder of its own.
            startInfo.EnvironmentVariables["XDG_DATA_HOME"] = dataHome;
            startInfo.EnvironmentVariables["XDG_CONFIG_HOME"] = dataHome;
            startInfo.EnvironmentVariables["HOME"] = dataHome;
            if (unprivileged)
            {
                Process.Start("chmod", $"777 \"{dataHome}\"").WaitForExit();
                // The X display's key, readable by the other account.
                var xauthority = Path.Combine(dataHome, "Xauthority");
                File.Copy(Environment.GetEnvironmentVariable("XAUTHORITY"), xauthority);
                Process.Start("chmod", $"644 \"{xauthority}\"").WaitForExit();
                startInfo.EnvironmentVariables["XAUTHORITY"] = xauthority;
            }

            // A copy that was killed leaves its pipe (a Unix socket under Mono) behind, and a new
            // copy could not serve it.
            File.Delete(PipePath);
            Process = Process.Start(startInfo);
        }

        /// <summary>
        /// Connects once the program serves its pipe.
        /// </summary>
        public Task<IInstallerApplication> ConnectApplicationAsync() => ConnectAsync(() => new InstallerApplicationFactory(namedPipeStreamFactory).CreateAsync());

        public Task<IInstallerService> ConnectServiceAsync() => ConnectAsync(() => new InstallerServiceFactory(
            namedPipeStreamFactory,
            new ProxyGenerator().CreateInterfaceProxyWithoutTarget<IProductLibrary>(Library),
            new NoInstallLocation()).CreateAsync(new Progress<int>()));

        private async Task<T> ConnectAsync<T>(Func<Task<T>> connect)
        {
            var deadline = DateTime.UtcNow.AddSeconds(60);
            while (true)
            {
                try
                {
                    return await connect();
                }
                catch (Exception) when (DateTime.UtcNow < deadline && !Process.HasExited)
                {
                    await Task.Delay(250);
                }
            }
        }

        public void Dispose()
        {
            if (!Process.HasExited)
            {
                Process.Kill();
                Process.WaitForExit();
            }

            Process.Dispose();
            File.Delete(PipePath);
            Directory.Delete(dataHome, true);
        }

        private sealed class NoInstallLocation : IInstallLocationSetting
        {
            public string InstallLocation => string.Empty;
        }

        /// <summary>
        /// The product library's answer for the valid certificates: a list signed with a key of
        /// its own, not the service's.
        /// </summary>
        public sealed class ProductLibrary : IInterceptor
        {
            public string Thumbprint { get; private set; }

            public string SignedCertificates { get; set; }

            public void Intercept(IInvocation invocation)
            {
                if (invocation.Method.Name != nameof(IProductLibrary.GetValidCertificatesAsync))
                {
                    throw new NotSupportedException(invocation.Method.Name);
                }

                Thumbprint = (string)invocation.Arguments[0];
                invocation.ReturnValue = Task.FromResult(SignedCertificates);
            }
        }
    }
}
