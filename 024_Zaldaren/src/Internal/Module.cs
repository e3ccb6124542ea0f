using Zaldaren.IO;
using Autofac;

namespace Zaldaren.Internal;

/// <summary>
/// The product's own services that the other modules do not register.
/// </summary>
internal sealed class Module : Autofac.Module
{
    protected override void Load(ContainerBuilder builder)
    {
        base.Load(builder);

        builder.RegisterType<StreamWriterFactory>()
            .AsImplementedInterfaces()
            .SingleInstance();

        builder.RegisterType<Zaldaren.Doubles.EnvironmentWrapper>()
            .AsImplementedInterfaces()
            .SingleInstance();
        builder.RegisterType<Zaldaren.Doubles.DateTimeOffsetWrapper>()
            .AsImplementedInterfaces()
            .SingleInstance();
        builder.RegisterType<Zaldaren.Net.Http.UserAgent>()
            .AsImplementedInterfaces()
            .SingleInstance();
        builder.RegisterType<ProductLauncher>()
            .AsImplementedInterfaces()
            .SingleInstance();
        // The message hub for the services that take it (model code dispatches through Messages).
        builder.RegisterType<Zaldaren.ApplicationDispatcher.MessageDispatcher>()
            .AsImplementedInterfaces()
            .SingleInstance();
        // Each project resolves its own resource cache (Project.Initialize).
        builder.RegisterType<Zaldaren.Caching.ResourceCache>()
            .As<Zaldaren.Caching.IProjectResourceCache>()
            .ExternallyOwned();
        // The one process-wide notification, which 020's out-of-memory handler takes.
        builder.RegisterInstance(OutOfMemoryExceptionNotificationProvider.Instance)
            .As<IOutOfMemoryExceptionNotificationProvider>();
        builder.RegisterType<Zaldaren.IO.FileSystemCleaner>()
            .As<Zaldaren.IO.IFileSystemCleaner>()
            .SingleInstance();
        // The program's URL handler, as Instances.UrlHandler holds it.
        builder.Register(_ => Instances.UrlHandler)
            .As<IUrlHandler>()
            .ExternallyOwned();
        builder.RegisterType<Zaldaren.Net.Http.HttpClientFactory>()
            .As<Zaldaren.Net.Http.IHttpClientFactory>()
            .SingleInstance();
        builder.Register(_ => Instances.EventSources)
            .As<Zaldaren.Diagnostics.Instrumentation.IEventSources>()
            .ExternallyOwned();
        builder.RegisterModule(new MinimalMemoryManagementModule());
    }
}
