using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using ElbeLia.Deployment;
using Serilog.Core;
using Serilog.Events;
using Xunit;
using Zaldaren.Model;
using Zaldaren.Tests.DesktopService;
using Zaldaren.Tests.Foundation;
using Zaldaren.ThreeSixty.Design.Deployment;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.Tests.AuthoringStart
{
    /// <summary>
    /// The program's decision to update itself at close (StorylineSelfUpdate), over the products the
    /// desktop service gets from the 360 stand-in, registered as the program's module does.
    /// </summary>
    [Collection(ProductContainerCollection.Name)]
    public sealed class SelfUpdateDecisionTests : IClassFixture<StandInServiceFixture>
    {
        private readonly StandInServiceFixture fixture;
        private readonly ProductContainerFixture products;

        public SelfUpdateDecisionTests(StandInServiceFixture fixture, ProductContainerFixture products)
        {
            this.fixture = fixture;
            this.products = products;
        }

        [Fact]
        public async Task WithoutAnOfferedStorylineNothingIsUpdatedAndAnOfferedOneIsTheTarget()
        {
            var log = new Messages();
            // The program updates itself only with its in-app updates switched on, as a user does in
            // the local feature-flag store.
            SetFlags(true);
            try
            {
                await DecideAsync(log);
            }
            finally
            {
                SetFlags(null);
            }
        }

        private async Task DecideAsync(Messages log)
        {
            using (var client = await fixture.Service.BeginClientScopeAsync(products.Container))
            {
                var factory = client.Resolve<IFactory>();
                Assert.Equal(ConnectionResult.Success, factory.Connect());
                await factory.SignIn.ExchangeCodeAsync(fixture.StandIn.SignInUser("author@example.com"), null, "http://127.0.0.1/callback");
                using (var scope = client.BeginLifetimeScope(b => RegisterDeployment(b, log, products.Container.Resolve<Zaldaren.Diagnostics.ILogsDirectory>())))
                {
                    // The program's products, handed to the self update as they are made.
                    _ = scope.Resolve<IProducts>();
                    var selfUpdate = scope.Resolve<IStorylineSelfUpdate>();
                    selfUpdate.RequestedUpdateOnClose = true;

                    await selfUpdate.CheckForUpdatesAsync();
                    await selfUpdate.TryUpdateAsync();
                    Assert.Null(selfUpdate.GetTargetProduct());
                    Assert.Contains("Storyline product does not exist", log.Texts);

                    // The stand-in offers a Storyline release; the next check makes it the target.
                    var package = fixture.StandIn.Store("storyline.exe", new byte[] { 0x4D, 0x5A, 3, 4 });
                    fixture.StandIn.PublishProduct("storyline-360-x64", "3.99.1", package, family: "storyline_x64");
                    await selfUpdate.CheckForUpdatesAsync();
                    await WhenAsync(() => selfUpdate.GetTargetProduct() != null);
                    await selfUpdate.TryUpdateAsync();

                    Assert.Equal(new Version(3, 99, 1), selfUpdate.GetTargetProduct().LatestAvailableVersion);
                    // No Storyline is installed here: no update of it is available.
                    Assert.False(selfUpdate.IsUpdateAvailable);
                    Assert.Contains("Storyline update not available", log.Texts);
                }
            }
        }

        private void SetFlags(bool? enabled)
        {
            // Through the program's flag service, which writes the local store and drops what it cached.
            var flags = products.Container.Resolve<Zaldaren.Configuration.IFeatureFlagService>();
            foreach (var feature in new[] { Zaldaren.Configuration.Features.InstallerServiceBundledWithStoryline, Zaldaren.Configuration.Features.InAppUpdatesInStoryline })
            {
                flags.SetEnabled((Zaldaren.Configuration.IFeatureFlag<Zaldaren.Configuration.IMutability>)feature.AssociatedFlag, enabled);
            }
        }

        /// <summary>The deployment services as the program's module registers them.</summary>
        private static void RegisterDeployment(ContainerBuilder b, Messages log, Zaldaren.Diagnostics.ILogsDirectory logs)
        {
            b.RegisterModule(new Zaldaren.ErrorReporting.MinimalErrorReporterStartupModule(Product.Storyline, true, logs, "Storyline", "Storyline"));
            b.RegisterModule(new Zaldaren.ErrorReporting.MinimalErrorReporterModule(isDev: false));
            b.RegisterModule(new Zaldaren.Analytics.MinimalAnalyticsModule());
            b.RegisterModule(new Zaldaren.ThreeSixty.Model.Module());
            b.RegisterModule(new Zaldaren.ThreeSixty.Common.Module());
            b.RegisterModule(new Zaldaren.ThreeSixty.Common.StorylineModule());
            // 071's deployment services as its module registers them (the module itself holds WPF views).
            b.RegisterType<Zaldaren.ThreeSixty.Design.Deployment.Internal.NotifiableProductFactory>().AsImplementedInterfaces().SingleInstance();
            // 071's installer that the user starts takes a WPF message box (Mono has no WPF): here one
            // that no one has started.
            b.RegisterInstance(new Castle.DynamicProxy.ProxyGenerator().CreateInterfaceProxyWithoutTarget<ISelfUpdatingProductInstaller>(new NotStarted())).As<ISelfUpdatingProductInstaller>();
            b.RegisterType<Zaldaren.ThreeSixty.Design.Deployment.Internal.ProductUninstallNotifier>().AsImplementedInterfaces().SingleInstance();
            b.RegisterType<Zaldaren.ThreeSixty.Design.Deployment.Internal.Products>().AsImplementedInterfaces().SingleInstance().OnActivated(args =>
            {
                if (!args.Context.Resolve<IThreeSixtyDeploymentSettings>().AreInAppUpdatesEnabled)
                {
                    return;
                }

                foreach (IProductsDependent productsDependent in args.Context.Resolve<System.Collections.Generic.IEnumerable<IProductsDependent>>())
                {
                    productsDependent.Initialize(args.Instance);
                }

                args.Instance.Initialize();
            });
            b.RegisterType<Zaldaren.Doubles.Diagnostics.ProcessFactory>().AsImplementedInterfaces().SingleInstance();
            b.Register(_ => new Zaldaren.ThreeSixty.Model.InstallerService.InstallerServiceConfiguration(isBundledWithThreeSixtyApp: false)).As<Zaldaren.ThreeSixty.Model.InstallerService.IInstallerServiceConfiguration>().SingleInstance();
            b.RegisterType<StorylineAppProductFactory>().AsImplementedInterfaces().SingleInstance();
            b.RegisterType<StorylineAppProductInstallationArguments>().AsImplementedInterfaces().SingleInstance();
            b.RegisterType<StorylineAppProductInstallerResolver>().AsImplementedInterfaces().SingleInstance();
            b.RegisterType<StorylineAppPromptForProductInstallationConditions>().AsImplementedInterfaces().SingleInstance();
            b.RegisterType<StorylineSelfUpdate>().AsImplementedInterfaces().SingleInstance();
            b.RegisterType<StorylineSnoozeProductUpdates>().AsImplementedInterfaces().SingleInstance();
            b.RegisterType<StorylineDeploymentSettings>().AsImplementedInterfaces().SingleInstance();
            b.RegisterType<ElbeLia.StorylineInstances>().AsImplementedInterfaces().SingleInstance();
            // What the decision logs, for the test to read.
            b.RegisterInstance(new Serilog.LoggerConfiguration().WriteTo.Sink(log).CreateLogger()).As<Serilog.ILogger>();
        }

        private static async Task WhenAsync(Func<bool> condition)
        {
            for (var deadline = DateTime.UtcNow.AddSeconds(30); !condition(); await Task.Delay(250))
            {
                Assert.True(DateTime.UtcNow < deadline);
            }
        }

        private sealed class NotStarted : Castle.DynamicProxy.IInterceptor
        {
            public void Intercept(Castle.DynamicProxy.IInvocation invocation)
            {
                // A product listens to its installer's events; none come.
                if (invocation.Method.Name.StartsWith("add_", StringComparison.Ordinal) || invocation.Method.Name.StartsWith("remove_", StringComparison.Ordinal))
                {
                    return;
                }

                if (invocation.Method.Name != "get_InstallationStarted")
                {
                    throw new NotSupportedException(invocation.Method.Name);
                }

                invocation.ReturnValue = false;
            }
        }

        private sealed class Messages : ILogEventSink
        {
            private readonly ConcurrentQueue<string> texts = new ConcurrentQueue<string>();

            public string[] Texts => texts.ToArray();

            public void Emit(LogEvent logEvent) => texts.Enqueue(logEvent.RenderMessage());
        }
    }
}
