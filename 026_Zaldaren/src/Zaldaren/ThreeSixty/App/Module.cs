using Zaldaren.Doubles.Windows.Forms;
using Zaldaren.ThreeSixty.Design;
using Zaldaren.ThreeSixty.Design.Diagnostics.ViewModel;
using Zaldaren.ThreeSixty.App.Internal;
using Zaldaren.ThreeSixty.App.ViewModel;
using Zaldaren.ThreeSixty.Model.InstallerService;
using Zaldaren.ThreeSixty.Remoting.Model;
using Zaldaren.ThreeSixty.Remoting.Model.Json;
using Autofac;
using Zaldaren.Ioc;

namespace Zaldaren.ThreeSixty.App
{
    internal sealed class Module : Autofac.Module
    {
        private readonly ISingleInstance singleInstance;
        private readonly ICommandLineArguments commandLineArguments;

        public Module(ISingleInstance singleInstance, ICommandLineArguments commandLineArguments)
        {
            this.singleInstance = singleInstance;
            this.commandLineArguments = commandLineArguments;
        }

        protected override void Load(ContainerBuilder builder)
        {
            base.Load(builder);
            // Both objects are created and disposed by Program, so the container must never
            // dispose them.
            builder.Register(context => commandLineArguments).As<ICommandLineArguments>().ExternallyOwned();
            builder.Register(context => singleInstance).As<ISingleInstance>().ExternallyOwned();
            builder.Register(context => new InstallerServiceConfiguration(true)).As<IInstallerServiceConfiguration>().SingleInstance();
            builder.RegisterType<ThreeSixtyDesktopServiceConfiguration>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<JsonRpcConfigurationFactory>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<IdentificationUpdater>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<Launcher>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<TempDirectoryCleaner>().AsImplementedInterfaces().SingleInstance();
            // What the temp cleaner, the Peek lifetime manager, the installer process and the running
            // product detector take (as the authoring program's module registers them).
            builder.RegisterType<Zaldaren.IO.FileSystemCleaner>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<Zaldaren.IO.PathHelperService>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<Zaldaren.Doubles.Diagnostics.ProcessFactory>().AsImplementedInterfaces().SingleInstance();
            // The toasts that the tray notifications show (as the authoring program's module registers them).
            builder.RegisterType<Zaldaren.Toast.ToasterService>().As<Zaldaren.Toast.IToasterService>().SingleInstance();
            builder.RegisterType<NotifyIconWrapper>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<ApplicationIcon>().AsImplementedInterfaces().SingleInstance();            
            // The sign-in callback that a second start hands over the single-instance pipe.
            builder.RegisterType<OidcData>().AsImplementedInterfaces().SingleInstance();
            // The timers and the JSON serializer that the session and service observables and the
            // diagnostics page take, as the desktop service's and the authoring program's modules
            // register them.
            builder.RegisterType<TimerFactory>().AsImplementedInterfaces();
            builder.RegisterType<Zaldaren.IO.RubyCaseJsonConvertSerializer>().As<Zaldaren.IO.ISerializer>().SingleInstance();
            // The help and web content links and the Windows Forms application that the product
            // installers take (as the authoring program's and the toolkit's modules register them).
            builder.RegisterAutoActivatingSingleton<ElbeLia.Internal.InProductContent>(args => Zaldaren.Instances.InProductContent = args.Instance);
            builder.RegisterType<Zaldaren.Doubles.Windows.Forms.ApplicationWrapper>().As<Zaldaren.Doubles.Windows.Forms.IApplication>().SingleInstance();
            // This page is one shared instance and is always set out of Storyline view mode when
            // created.
            builder.RegisterType<DiagnosticsPage>().As<IDiagnosticsPage>().OnActivated(args => args.Instance.InStorylineViewMode = false).SingleInstance();
            // AutoActivate builds the synchronizer when the container is built, so the flag is
            // mirrored even though nothing resolves it.
            builder.RegisterType<ForceStorylineUseThreeSixtyDesktopServiceRegistrySynchronizer>().AutoActivate().SingleInstance();
        }
    }
}
