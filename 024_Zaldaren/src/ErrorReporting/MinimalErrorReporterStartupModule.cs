using System.IO;
using Zaldaren.Configuration;
using Zaldaren.Diagnostics;
using Zaldaren.Internal;
using Zaldaren.Model;
using Autofac;
using Serilog;

namespace Zaldaren.ErrorReporting
{
    /// <summary>
    /// The start-up services a program that only reports errors needs: which product runs, its
    /// logs directory and log file ("{releaseName}.log" there, also Serilog's global logger), the
    /// product information, the user's identification and the client that keeps the reports.
    /// Goes with Configuration.MinimalErrorReporterStartupModule, which registers the settings,
    /// channel and build configuration these resolve.
    /// </summary>
    public sealed class MinimalErrorReporterStartupModule(
        Product product,
        bool sendSynchronous,
        ILogsDirectory logsDirectory,
        string releaseName,
        string dist) : Autofac.Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            base.Load(builder);

            builder.Register(_ => product).As<Product>().SingleInstance();
            builder.RegisterInstance(logsDirectory).As<ILogsDirectory>();

            builder.Register(_ =>
                {
                    Serilog.Log.Logger = new LoggerConfiguration()
                        .MinimumLevel.Debug()
                        .Enrich.FromLogContext()
                        .Enrich.WithProperty("Release", releaseName)
                        .Enrich.WithProperty("Dist", dist)
                        .WriteTo.File(Path.Combine(logsDirectory.Path, releaseName + ".log"), shared: true)
                        .CreateLogger();
                    return Serilog.Log.Logger.ForContext("Product", product);
                })
                .As<ILogger>()
                .SingleInstance();

            builder.RegisterModule(new ProductStartUpModule(product.ToString()));
            builder.RegisterType<ProductInformation>()
                .As<IProductInformation>()
                .OnActivated(args => Instances.ProductInformation = args.Instance)
                .SingleInstance();
            builder.RegisterType<Identification>()
                .As<IIdentification>()
                .SingleInstance();

            builder.RegisterType<ErrorReportSerializer>()
                .As<IErrorReportSerializer>()
                .SingleInstance();
            builder.Register(context => new ErrorReportingClientTaskTrackingDecorator(
                    new LocalErrorReportingClient(logsDirectory, context.Resolve<IErrorReportSerializer>(), sendSynchronous)))
                .As<IErrorReportingClient>()
                .SingleInstance();
        }
    }
}
