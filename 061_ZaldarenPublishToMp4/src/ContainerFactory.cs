/*
 * Builds the dependency container for the MP4 publishing process from the product's base
 * registrations plus minimal error reporting and this project's Module.
 */
using Zaldaren.Configuration;
using Zaldaren.Video.Encoder;
using Autofac;
using Zaldaren.Diagnostics;
using Zaldaren.Model;
using System.Diagnostics.CodeAnalysis;

namespace Zaldaren.PublishToMp4;

[SuppressMessage("Maintainability", "CA1506:Avoid excessive class coupling", Justification = "Dependency wiring touches every composite capture dependency in one place")]
internal sealed class ContainerFactory : ProductContainerFactory
{
    private readonly ILogsDirectory logsDirectory;

    /// <summary>
    /// The logs directory goes to the base factory and is also kept for the error reporter startup
    /// module.
    /// </summary>
    public ContainerFactory(ILogsDirectory logsDirectory)
        : base(Product.PublishToMp4Process, logsDirectory)
    {
        this.logsDirectory = logsDirectory;
    }

    protected override void RegisterComponents(ContainerBuilder containerBuilder)
    {
        base.RegisterComponents(containerBuilder);
        // Error reports are kept in the logs folder, as in the other background programs; the
        // product container registers no error reporter.
        containerBuilder.RegisterModule(new ErrorReporting.MinimalErrorReporterStartupModule(Product.PublishToMp4Process, sendSynchronous: true, logsDirectory, "PublishToMp4", "Zaldaren.PublishToMp4"));
        containerBuilder.RegisterModule(new ErrorReporting.MinimalErrorReporterModule(isDev: false));
        // Registered last; under Autofac's default, a later registration of the same service
        // overrides earlier ones.
        containerBuilder.RegisterModule(new Module());
    }
}
