/*
 * Autofac module that registers the configuration and feature-flag services, each as a single
 * instance. The local, remote, early-access, shared-labs and localization-override registries are
 * registered only when MigrationHelpers.IsFrameworkOrWindows is true, while the rest are
 * registered on every platform. FeatureFlagService and FeatureService are created as soon as the
 * container is built and store themselves in static Instances fields. Static helpers such as
 * FeatureExtensions and DpiAwareness reach them through those fields.
 */
using Autofac;
using Zaldaren.Configuration.Internal;

namespace Zaldaren.Configuration;

public sealed class FeatureFlagServiceModule : Autofac.Module
{
    protected override void Load(ContainerBuilder builder)
    {
        base.Load(builder);

        builder.RegisterType<ConfigurationManagerWrapper>()
            .AsImplementedInterfaces()
            .SingleInstance();

        // When false, this module registers nothing for the registry interfaces below.
        if (MigrationHelpers.IsFrameworkOrWindows())
        {
            // Exposed under all its interfaces, whereas the following registries are exposed only
            // under the one named interface.
            builder.RegisterType<RemoteFeatureFlagRegistry>()
                .AsImplementedInterfaces()
                .SingleInstance();
            builder.RegisterType<LocalFeatureFlagRegistry>()
                .As<ILocalFeatureFlagRegistry>()
                .SingleInstance();
            builder.RegisterType<EarlyAccessFeatureFlagRegistry>()
                .As<IEarlyAccessFeatureFlagRegistry>()
                .SingleInstance();

            builder.RegisterType<SharedLabsRegistry>()
                .As<ISharedLabsRegistry>()
                .SingleInstance();

            builder.RegisterType<LocalizationTestOverrideRegistry>()
                .As<ILocalizationTestOverrideRegistry>()
                .SingleInstance();
        }
            
        builder.RegisterType<ProtectData>()
            .AsImplementedInterfaces()
            .SingleInstance();

        builder.RegisterType<ProxySettings>()
            .AsImplementedInterfaces()
            .SingleInstance();

        builder.RegisterType<NetworkEnvironmentSettingsSource>()
            .AsImplementedInterfaces()
            .SingleInstance();
            
        builder.RegisterType<LaunchDarklyFeatureFlagRegistry>()
            .AsImplementedInterfaces()
            .SingleInstance();
            
        builder.RegisterType<FeaturePrerequisiteCriteria>()
            .AsImplementedInterfaces()
            .SingleInstance();

        builder.RegisterType<ProjectScopeCoordinator>()
            .AsImplementedInterfaces()
            .SingleInstance();
            
        // Register as singleton directly - no need to go through lifetime scope
        builder.RegisterType<FeatureFlagService>()
            .AsImplementedInterfaces()
            .SingleInstance()
            .AutoActivate()
            .OnActivated(args => 
            {
                // Until this runs, Instances.FeatureFlagService is unset, so code running before
                // the container is built must not rely on it.
                Instances.FeatureFlagService = args.Instance;
            });
            
        builder.RegisterType<FeatureService>()
            .AsImplementedInterfaces()
            .SingleInstance()
            .AutoActivate()
            .OnActivated(args => 
            {
                // Until this runs, Instances.FeatureService is null, which is why DpiAwareness and
                // the defaultWhenTesting overload check for null.
                Instances.FeatureService = args.Instance;
            });
    }
}
