using Zaldaren.Configuration;
using Zaldaren.Diagnostics;
using Zaldaren.ThreeSixty.App.ViewModel;
using Autofac;

namespace Zaldaren.ThreeSixty.App
{
    internal sealed class ContainerFactory : ProductContainerFactory
    {
        private readonly ISingleInstance singleInstance;
        private readonly ICommandLineArguments commandLineArguments;

        /// <summary>
        /// The product and logs directory go to the base factory; the single-instance guard and
        /// arguments are kept for the app module.
        /// </summary>
        public ContainerFactory(ISingleInstance singleInstance, ICommandLineArguments commandLineArguments, ILogsDirectory logsDirectory)
            : base(Zaldaren.Model.Product.ThreeSixty, logsDirectory)
        {
            this.singleInstance = singleInstance;
            this.commandLineArguments = commandLineArguments;
        }

        /// <summary>
        /// Settings changes are written through on every update rather than only on some.
        /// </summary>
        protected override bool AlwaysPersistSettingsUpdates => true;

        protected override void RegisterComponents(ContainerBuilder containerBuilder)
        {
            // Base registrations come first so the modules below can override them; the app module
            // is last and wins any overlap.
            base.RegisterComponents(containerBuilder);            
            // Error reports and analytics as the other programs register them (the product container
            // registers neither); the facade's connection handler, Program and the sign-in and
            // update settings take them. The reports' client is in the view model module.
            containerBuilder.RegisterModule(new Zaldaren.ErrorReporting.MinimalErrorReporterModule(isDev: false));
            containerBuilder.RegisterModule(new Zaldaren.Analytics.MinimalAnalyticsModule());
            containerBuilder.RegisterModule(new Facade.Module());
            containerBuilder.RegisterModule(new Wpf.Module());
            containerBuilder.RegisterModule(new Model.Module());
            containerBuilder.RegisterModule(new Common.Module());
            containerBuilder.RegisterModule(new Design.Module());         
            containerBuilder.RegisterModule(new View.Module());
            containerBuilder.RegisterModule(new ViewModel.Module());
            containerBuilder.RegisterModule(new Module(singleInstance, commandLineArguments));
        }
    }
}
