/*
 * Autofac module that wires the analytics services. It pulls in the settings module, registers the
 * remaining services as single instances, and builds the standard analytics object through a
 * factory, which wraps the resolved IAnalyticsProvider in a StandardsEnforcingAnalyticsProvider
 * before handing it over.
 */
using System.CodeDom;
using Zaldaren.Configuration;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.Model;
using Autofac;
using Serilog;

namespace Zaldaren.Analytics;

public sealed class MinimalAnalyticsModule : Autofac.Module
{
	protected override void Load(ContainerBuilder containerBuilder)
	{
		base.Load(containerBuilder);

		containerBuilder.RegisterModule(new MinimalAnalyticsSettingsModule());
		// PreserveExistingDefaults keeps any ISubscriptionFeatureService registered earlier as the
		// default, so the empty service is used only when nothing else supplies one.
		containerBuilder
			.RegisterType<EmptySubscriptionFeatureService>()
			.As<ISubscriptionFeatureService>()
			.SingleInstance()
			.PreserveExistingDefaults();
		containerBuilder.RegisterType<StandardAnalyticsEventData>()
			.SingleInstance();
		// ExternallyOwned means the container does not dispose this provider when the container
		// itself is disposed.
		containerBuilder.RegisterType<SegmentAnalyticsProvider>()
			.AsImplementedInterfaces()
			.SingleInstance()
			.ExternallyOwned();
		containerBuilder.RegisterType<AnalyticsShutdown>()
			.AsImplementedInterfaces()
			.SingleInstance();

		containerBuilder.RegisterType<LegacyAnalytics>()
			.As<ILegacyAnalytics>()
			.SingleInstance();

		containerBuilder.Register(CreateStandardAnalytics)
			.As<IStandardAnalytics>()
			.SingleInstance();
	}

	private static StandardAnalytics CreateStandardAnalytics(IComponentContext context)
	{
		return new StandardAnalytics(
			new StandardsEnforcingAnalyticsProvider(context.Resolve<IAnalyticsProvider>()),
			context.Resolve<StandardAnalyticsEventData>(),
			context.Resolve<IErrorReporter>(),
			context.Resolve<ILogger>());
	}
}
