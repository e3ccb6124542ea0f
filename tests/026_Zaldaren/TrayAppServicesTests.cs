using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Autofac;
using Castle.DynamicProxy;
using Serilog;
using Xunit;
using Zaldaren.Model;
using Zaldaren.Tests.DesktopService;
using Zaldaren.Tests.Foundation;
using Zaldaren.Threading;
using Zaldaren.ThreeSixty.Common.Deployment;
using Zaldaren.ThreeSixty.Common.Deployment.Internal;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Model.InstallerService;

namespace Zaldaren.Tests.ThreeSixtyApp
{
    /// <summary>The product rows, with a desktop service of their own (the install test's installer service runs beside the other).</summary>
    [Collection(ProductContainerCollection.Name)]
    public sealed class TrayAppProductRowsTests : IClassFixture<StandInServiceFixture>
    {
        private readonly StandInServiceFixture fixture;
        private readonly ProductContainerFixture products;

        public TrayAppProductRowsTests(StandInServiceFixture fixture, ProductContainerFixture products)
        {
            this.fixture = fixture;
            this.products = products;
        }

        /// <remarks>
        /// The app's product list (071's Products) makes its rows from the library's metas with 009's
        /// factory; the service syncs the manifest at a client's check for updates. With 32-bit off,
        /// the 64-bit Storyline edition and the add-in give rows, a channel with only the 32-bit
        /// edition none.
        /// </remarks>
        [Fact]
        public async Task TheAppsProductRowsComeFromTheManifestTheDesktopServiceGives()
        {
            var package = fixture.StandIn.Store("setup.exe", new byte[] { 0x4D, 0x5A, 1, 2 });
            fixture.StandIn.PublishProduct("storyline-x64", "3.90.0", package, family: "storyline_x64");
            fixture.StandIn.PublishProduct("storyline-beta", "3.91.0", package, family: "storyline", channel: "beta");
            fixture.StandIn.PublishProduct("desktop-add-in", "1.2.0", package, family: "desktop_add_in");
            using (var client = await fixture.Service.BeginClientScopeAsync(products.Container))
            {
                var factory = client.Resolve<IFactory>();
                Assert.Equal(ConnectionResult.Success, factory.Connect());
                await factory.SignIn.ExchangeCodeAsync(fixture.StandIn.SignInUser("author@example.com"), null, "http://127.0.0.1/callback");
                await client.Resolve<IDeploymentManager>().CheckForUpdatesAsync();

                var rows = new DesktopAppProductFactoryTests.RecordingProductFactory();
                new ThreeSixty.App.ViewModel.Internal.DesktopAppProductFactory(null, null, new DesktopAppProductFactoryTests.Is32BitEnabledSetting(), rows, null, null, null, new LoggerConfiguration().CreateLogger())
                    .CreateProducts(factory.ProductFactory.Library.Metas.ToList());

                Assert.Equal(2, rows.Rows.Count);
                Assert.Contains(rows.Rows, row => row.Count == 1 && row[0].ProductFamily == ProductFamily.DesktopAddIn);
                var storyline = Assert.Single(rows.Rows, row => row[0].ProductFamily == ProductFamily.Storyline);
                Assert.Equal(Architecture.X64, ((IArchitectureAwareProduct)Assert.Single(storyline)).PlatformArchitecture);
            }
        }
    }

    /// <summary>
    /// The 360 app's product rows and installs over the services it joins: the desktop service (its
    /// local-channel build against the 360 stand-in) gives the product manifest through 007's client,
    /// and the installer service beside the app takes the install. Under Mono the app's container
    /// stops at its first WPF module, and the modules that register the product list (071's, 009's)
    /// hold WPF types too: their classes are joined here as those modules join them.
    /// </summary>
    [Collection(ProductContainerCollection.Name)]
    public sealed class TrayAppServicesTests : IClassFixture<StandInServiceFixture>
    {
        private readonly StandInServiceFixture fixture;
        private readonly ProductContainerFixture products;

        public TrayAppServicesTests(StandInServiceFixture fixture, ProductContainerFixture products)
        {
            this.fixture = fixture;
            this.products = products;
        }

        /// <remarks>
        /// The app's build puts the installer service beside it under the name 041's InstallerProcess
        /// starts (no arguments: the 360 app's mode). Under Mono the process start's wait for the
        /// service's named event cannot see another process's event, so the service is started here;
        /// the install then goes as 071's ProductInstaller schedules it: the service's certificate list
        /// is where the stand-in stops it.
        /// </remarks>
        [Fact]
        public async Task AnInstallTheAppSchedulesReachesTheInstallerServiceBesideTheApp()
        {
            using (var client = await fixture.Service.BeginClientScopeAsync(products.Container))
            using (var app = client.BeginLifetimeScope(builder =>
            {
                builder.RegisterModule(new ThreeSixty.Model.Module());
                builder.RegisterModule(new ThreeSixty.Common.Module());
                // As the app's module registers them.
                builder.Register(context => new InstallerServiceConfiguration(true)).As<IInstallerServiceConfiguration>().SingleInstance();
                builder.RegisterType<Doubles.Diagnostics.ProcessFactory>().AsImplementedInterfaces().SingleInstance();
            }))
            {
                var factory = client.Resolve<IFactory>();
                Assert.Equal(ConnectionResult.Success, factory.Connect());
                await factory.SignIn.ExchangeCodeAsync(fixture.StandIn.SignInUser("author@example.com"), null, "http://127.0.0.1/callback");
                var product = Answering<IInstallableProduct>(("get_Family", ProductFamily.DesktopAddIn), ("get_Channel", ProductChannel.Stable));

                var dataHome = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "installer-service-" + Guid.NewGuid().ToString("N"))).FullName;
                var pipe = Path.Combine(Path.GetTempPath(), "CoreFxPipe_5727A2763C4342708B0B63C97EA3546F" + Environment.MachineName);
                var start = new ProcessStartInfo(Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../026_Zaldaren/bin/Debug/net48/Zaldaren 360 Installer Service.exe"))) { UseShellExecute = false };
                start.EnvironmentVariables["XDG_DATA_HOME"] = dataHome;
                start.EnvironmentVariables["XDG_CONFIG_HOME"] = dataHome;
                start.EnvironmentVariables["HOME"] = dataHome;
                File.Delete(pipe);
                using (var service = Process.Start(start)!)
                {
                    try
                    {
                        var log = Path.Combine(dataHome, "Zaldaren", "360", "Logs", "InstallerService.log");
                        await WhenAsync(() => Read(log).Contains("JSON-RPC host is listening") || service.HasExited);

                        var refused = await Assert.ThrowsAsync<StreamJsonRpc.RemoteInvocationException>(() => app.Resolve<IProductInstallationScheduler>().ScheduleAsync(product,
                            installerService => installerService.ExecuteAsync(Path.Combine(dataHome, "setup.exe"), product.Family, product.Channel, Architecture.X86, ProductInstallOperation.Install, ProductInstallMode.Quiet, true),
                            ProductInstallOperation.Install, new Progress<int>()));

                        // The service gave its thumbprint; the list of certificates it may trust, asked of
                        // the desktop service for that thumbprint, is refused by the stand-in (the session
                        // is signed out for want of a subscription).
                        var thumbprint = Regex.Match(Read(log), "running with thumbprint ([0-9A-F]{40})").Groups[1].Value;
                        Assert.Contains("/products/certs/valid?thumbprint=" + thumbprint, refused.Message);
                        Assert.Contains("Unauthorized", refused.Message);
                    }
                    finally
                    {
                        if (!service.HasExited)
                        {
                            service.Kill();
                            service.WaitForExit();
                        }

                        File.Delete(pipe);
                        // Killed, it leaves its bootstrapper host's pipe behind as well.
                        File.Delete(Path.Combine(Path.GetTempPath(), "CoreFxPipe_" + Endpoints.Bootstrapper.AbsolutePath.Trim('/').Replace('/', '\\')));
                        Directory.Delete(dataHome, true);
                    }
                }
            }
        }

        /// <summary>A started installer service lets the install go on, and holds the base product's operations until it ends.</summary>
        [Fact]
        public async Task A_started_installer_service_lets_the_install_go_on()
        {
            var process = Answering<IInstallerProcess>(("StartAsync", Task.FromResult(InstallerProcessStartResult.Success)));
            var scheduler = new ProductInstallationScheduler(process, null, new AsyncGate(maximumCount: 0), new LoggerConfiguration().CreateLogger());

            Assert.True(await scheduler.StartAsync(Answering<IProduct>(("get_Family", ProductFamily.Storyline))));
            Assert.True(scheduler.HasQueuedInstallations);
        }

        /// <summary>A base product's start and stop leave the gate as they found it, so the next install still holds the base product's operations.</summary>
        [Fact]
        public async Task A_base_products_stop_leaves_the_gate_to_the_next_install()
        {
            var process = Answering<IInstallerProcess>(("StartAsync", Task.FromResult(InstallerProcessStartResult.Success)), ("StopAsync", Task.CompletedTask));
            var scheduler = new ProductInstallationScheduler(process, null, new AsyncGate(maximumCount: 0), new LoggerConfiguration().CreateLogger());
            var baseProduct = Answering<IProduct>(("get_Family", ProductFamily.Base));

            Assert.True(await scheduler.StartAsync(baseProduct));
            await scheduler.StopAsync(baseProduct);
            Assert.True(await scheduler.StartAsync(Answering<IProduct>(("get_Family", ProductFamily.Storyline))));

            Assert.True(scheduler.HasQueuedInstallations);
        }

        private static T Answering<T>(params (string Member, object Value)[] answers) where T : class =>
            new ProxyGenerator().CreateInterfaceProxyWithoutTarget<T>(new Answers(answers.ToDictionary(answer => answer.Member, answer => answer.Value)));

        private static string Read(string path)
        {
            if (!File.Exists(path))
            {
                return string.Empty;
            }

            using (var reader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete)))
            {
                return reader.ReadToEnd();
            }
        }

        private static async Task WhenAsync(Func<bool> condition)
        {
            for (var deadline = DateTime.UtcNow.AddSeconds(90); !condition(); await Task.Delay(250))
            {
                Assert.True(DateTime.UtcNow < deadline);
            }
        }

        /// <summary>Answers the members asked for by name; others (setters) do nothing.</summary>
        private sealed class Answers : IInterceptor
        {
            private readonly Dictionary<string, object> values;

            public Answers(Dictionary<string, object> values) => this.values = values;

            public void Intercept(IInvocation invocation) => invocation.ReturnValue = values.TryGetValue(invocation.Method.Name, out var value) ? value : null;
        }
    }
}
