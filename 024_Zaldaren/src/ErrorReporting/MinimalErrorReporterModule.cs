using Zaldaren.Configuration;
using Zaldaren.Internal;
using Zaldaren.Model;
using Autofac;
using Serilog;

namespace Zaldaren.ErrorReporting
{
    /// <summary>
    /// The error reporter, its reports and their export, and the privacy setting for a program that
    /// only reports errors; with isDev every report is tagged "dev".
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

            // A report of one exception (the failure dialogs pass it as "exception") and its export.
            builder.RegisterType<ErrorReport>()
                .As<IErrorReport>();
            builder.RegisterType<ErrorReportExporter>()
                .As<IErrorReportExporter>()
                .SingleInstance();

            builder.RegisterType<PrivacySetting>()
                .As<IPrivacySetting>()
                .SingleInstance();
        }
    }
}
