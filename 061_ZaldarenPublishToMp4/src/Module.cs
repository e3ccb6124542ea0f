/*
 * Registers the publish process's services with Autofac, each as one shared instance per
 * container.
 */
using Zaldaren.Design;
using Zaldaren.ErrorReporting;
using Zaldaren.ThreeSixty.Model;
using Autofac;

namespace Zaldaren.PublishToMp4;

internal sealed class Module : global::Autofac.Module
{
    protected override void Load(ContainerBuilder builder)
    {
        base.Load(builder);

        builder.RegisterType<BackgroundServiceErrorReportAbortDialog>().SingleInstance().AsImplementedInterfaces();
        builder.RegisterType<BackgroundServiceErrorReportView>().SingleInstance().AsImplementedInterfaces();
        // Registered as itself so it can be resolved by concrete type with the parent process id
        // supplied as a parameter.
        builder.RegisterType<ParentProcessMonitor>().SingleInstance().AsSelf();
        // The network environment the desktop service sends comes as JSON in its (ruby case) form.
        builder.RegisterType<Zaldaren.IO.RubyCaseJsonConvertSerializer>().As<Zaldaren.IO.ISerializer>().SingleInstance();
        // AutoActivate creates it when the container is built, not on first resolve.
        builder.RegisterType<NetworkEnvironmentObservable>()
            .SingleInstance()
            .AsImplementedInterfaces()
            .AutoActivate();
        builder.RegisterType<GpuAccelerationSetting>().SingleInstance().AsSelf();
    }
}
