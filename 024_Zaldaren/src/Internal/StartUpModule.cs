using Zaldaren.Configuration;
using Zaldaren.Diagnostics;
using Zaldaren.Model;
using Autofac;
using Microsoft.VisualStudio.Threading;
using Serilog;

namespace Zaldaren.Internal;

/// <summary>
/// The start-up services every product's container needs first: which product runs, where it
/// logs, the logger (the process's Serilog logger that ApplicationLog set up), the product
/// information, the user's identification, the joinable task factory of the thread that builds the
/// container, and the resolver of the scope that asks for one.
/// </summary>
internal sealed class StartUpModule(Product product, ILogsDirectory logsDirectory) : Autofac.Module
{
    protected override void Load(ContainerBuilder builder)
    {
        base.Load(builder);

        builder.Register(_ => product).As<Product>().SingleInstance();
        builder.RegisterInstance(logsDirectory).As<ILogsDirectory>();

        builder.Register(_ => Serilog.Log.Logger.ForContext("Product", product))
            .As<ILogger>()
            .SingleInstance();

        builder.RegisterType<ProductInformation>()
            .As<IProductInformation>()
            .OnActivated(args => Instances.ProductInformation = args.Instance)
            .SingleInstance();

        builder.RegisterType<Identification>()
            .As<IIdentification>()
            .SingleInstance();

        builder.Register(_ => new JoinableTaskContext()).SingleInstance();
        builder.Register(context => context.Resolve<JoinableTaskContext>().Factory).SingleInstance();
        builder.RegisterType<Resolver>().As<IResolver>();
    }
}
