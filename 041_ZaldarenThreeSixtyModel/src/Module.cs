/*
 * Autofac module that registers this model's services and then sets the model-wide analytics and
 * error reporter accessors. It registers every type only by the interfaces it implements, so
 * consumers resolve through those interfaces and never by the concrete class. The install and
 * update settings and the installer process and service factories are shared as one instance per
 * container.
 */
using Autofac;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model.InstallerService;
using Zaldaren.ThreeSixty.Model.InstallerService.Internal;

namespace Zaldaren.ThreeSixty.Model;

public sealed class Module : Autofac.Module
{
    protected override void Load(ContainerBuilder builder)
    {
        base.Load(builder);

        builder.RegisterType<InstallLocationSetting>().AsImplementedInterfaces().SingleInstance();
        builder.RegisterType<ProductMetaResolver>().AsImplementedInterfaces().SingleInstance();
        builder.RegisterType<ProductReleaseFactory>().AsImplementedInterfaces().SingleInstance();
        builder.RegisterType<ProductStateDetector>().AsImplementedInterfaces().SingleInstance();
        builder.RegisterType<Zaldaren.ProductInstallation.RelatedProductInstallations>().AsImplementedInterfaces().SingleInstance();
        builder.RegisterType<Zaldaren.ProductInstallation.InstallationDetector>().AsImplementedInterfaces().SingleInstance();
        builder.RegisterType<ProductUpdateSettings>().AsImplementedInterfaces().SingleInstance();
        builder.RegisterType<EnterpriseOverrides>().AsImplementedInterfaces().SingleInstance();
        builder.RegisterType<StorylineAutomaticUpdateOnCloseSetting>().AsImplementedInterfaces().SingleInstance();
        builder.RegisterType<StorylineAutomaticUpdatesSetting>().AsImplementedInterfaces().SingleInstance();

        // Unlike its neighbours this has no SingleInstance, so Autofac's default applies and each
        // resolve creates a new stream factory.
        builder.RegisterType<NamedPipeStreamFactory>().AsImplementedInterfaces();
        builder.RegisterType<InstallerServiceWaitHandleFactory>().AsImplementedInterfaces().SingleInstance();
        builder.RegisterType<InstallerApplicationFactory>().AsImplementedInterfaces().SingleInstance();
        builder.RegisterType<InstallerProcess>().AsImplementedInterfaces().SingleInstance();
        builder.RegisterType<InstallerServiceFactory>().AsImplementedInterfaces().SingleInstance();

        // The model's global accessors are filled once the container is built.
        builder.RegisterBuildCallback(scope =>
        {
            // ResolveOptional yields null when no implementation is registered, so these accessors
            // can stay null and callers must allow for that.
            Instances.Analytics = scope.ResolveOptional<ILegacyAnalytics>();
            Instances.ErrorReporter = scope.ResolveOptional<IErrorReporter>();
        });
    }
}
