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
    public ContainerFactory(ILogsDirectory logsDirectory)
        : base(Product.PublishToMp4Process, logsDirectory)
    {
    }

    /// <summary>
    /// Base registrations come first, then this module's registrations, so the module's
    /// registrations take precedence for the same services.
    /// </summary>
    protected override void RegisterComponents(ContainerBuilder containerBuilder)
    {
        base.RegisterComponents(containerBuilder);
        containerBuilder.RegisterModule(new Module());
    }
}
