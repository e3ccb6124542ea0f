/*
 * Autofac module that registers the common deployment, diagnostics, JSON and service components,
 * each as a single shared instance per container.
 */
namespace Zaldaren.ThreeSixty.Common
{
	using System.Diagnostics;
	using Zaldaren.Desktop.InstalledPackages;
	using Zaldaren.ThreeSixty.Common.Deployment.Internal;
	using Zaldaren.ThreeSixty.Common.Diagnostics.Internal;
	using Zaldaren.ThreeSixty.Common.Json;
	using Zaldaren.ThreeSixty.Common.Service;
	using Zaldaren.ThreeSixty.Remoting.Model;
	using Zaldaren.Threading;
	using Autofac;
	using JetBrains.Annotations;

	[PublicAPI]
	public sealed class Module : global::Autofac.Module
	{
		private const string ApplicationEventLogName = "Application";

		protected override void Load([NotNull] ContainerBuilder builder)
		{
			base.Load(builder);
			// The package detector comes from a factory call instead of a type registration; with
			// SingleInstance the call runs once, on first resolution.
			builder.Register(c => Factory.CreateWixPackageDetector()).As<IPackageDetector>().SingleInstance();
			builder.RegisterType<DelayedRolloutService>().AsImplementedInterfaces().SingleInstance();
			builder.RegisterType<Is32BitEnabledSetting>().AsImplementedInterfaces().SingleInstance();
			builder.RegisterType<ProductDownloader>().AsImplementedInterfaces().SingleInstance();
			builder.RegisterType<ProductProgressManagerFactory>().AsImplementedInterfaces().SingleInstance();
			builder.RegisterType<ProductService>().AsImplementedInterfaces().SingleInstance();
			builder.RegisterType<ProgressManagerFactory>().AsImplementedInterfaces().SingleInstance();
			builder.RegisterType<JsonFormatter>().As<IJsonFormatter>().SingleInstance();
			builder.RegisterType<DesktopServiceWaitHandleFactory>().As<IDesktopServiceWaitHandleFactory>().SingleInstance();
			// The event log observer receives a factory rather than a log, so the Application log
			// is opened only when the observer's lazy setup calls it.
			builder.RegisterType<EventLogObserver>().AsImplementedInterfaces().SingleInstance().WithParameter(new TypedParameter(typeof(System.Func<EventLog>), new System.Func<EventLog>(() => new EventLog(ApplicationEventLogName))));
			// The scheduler's IAsyncGate dependency is supplied explicitly as an AsyncGate with
			// maximumCount 0, created once while Load runs.
			builder.RegisterType<ProductInstallationScheduler>().AsImplementedInterfaces().SingleInstance().WithParameter(new TypedParameter(typeof(IAsyncGate), new AsyncGate(maximumCount: 0)));
		}
	}
}
