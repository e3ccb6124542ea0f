using Zaldaren.Configuration;
using Zaldaren.Internal;
using Zaldaren.Model;
using Autofac;
using Serilog;

namespace Zaldaren.ErrorReporting
{
    /// <summary>
    /// The error reporter and the privacy setting for a program that only reports errors; with
    /// isDev every report is tagged "dev".
    /// </summary>
    public sealed class MinimalErrorReporterModule(bool isDev) : Autofac.Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            base.Load(builder);

            builder.Register(context => new ErrorReporter(
                    context.Resolve<IErrorReportingClient>(),
                    context.Resolve<IIdentification>(),
                    context.Resolve<ILogger>(),
                    isDev))
                .As<IErrorReporter>()
                .SingleInstance()
                .OnActivated(args => Instances.ErrorReporter = args.Instance);

            builder.RegisterType<PrivacySetting>()
                .As<IPrivacySetting>()
                .SingleInstance();
        }
    }
}
