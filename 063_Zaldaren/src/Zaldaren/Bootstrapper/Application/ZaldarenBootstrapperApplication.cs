using System.Linq;
using System.ServiceModel;
using System.Windows.Threading;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Zaldaren.Bootstrapper.Application;
using Zaldaren.Bootstrapper.Application.Models;
using Zaldaren.Bootstrapper.Application.ViewModels;
using Zaldaren.Bootstrapper.Application.Views;

// BootstrapperCore's factory creates the application named here (the host's BootstrapperCore.config
// names this assembly).
[assembly: BootstrapperApplication(typeof(ZaldarenBootstrapperApplication))]

namespace Zaldaren.Bootstrapper.Application;

/// <summary>
/// The bootstrapper application the setup engine runs: it builds the model and view models from the
/// engine and its command line, starts detection and runs the WPF application until a view model
/// shuts it down, then hands the final result back to the engine.
/// </summary>
internal sealed class ZaldarenBootstrapperApplication : BootstrapperApplication, IBootstrapperApplication
{
    protected override void Run()
    {
        Events.Initialize();
        var engine = new EngineWrapper(Engine);
        var command = new BootstrapperCommandWrapper(Command);
        var logger = new Logger(engine);
        var dispatcher = new DispatcherWrapper(Dispatcher.CurrentDispatcher);
        var environment = new EnvironmentWrapper();
        var nonVirtualizedRegistry = new NonVirtualizedRegistry(environment, new RegistryBase());
        var supportedCultures = SupportedCultures.All.Select(cultureInfo => (ICultureInfo)new CultureInfoWrapper(cultureInfo)).ToList();
        var installOptions = new InstallOptions(command, environment, supportedCultures, engine, nonVirtualizedRegistry);
        var installProperties = new InstallProperties(engine);
        var processFactory = new ProcessFactory(logger);
        var model = new Models.Model(command, engine, installProperties, processFactory, supportedCultures, new ErrorMessageFactory().Create(), installOptions);
        var processLauncher = new ProcessLauncher(logger, installProperties, processFactory, nonVirtualizedRegistry, new ProcessElevationDetector());
        using var progressReporter = new ProgressReporter(this, model.DesiredAction);
        using var channelFactory = new DisposableChannelFactory<IBootstrapperService>(
            new ChannelFactoryWrapper<IBootstrapperService>(new ChannelFactory<IBootstrapperService>(NetNamedPipeBindingFactory.Create())));
        using var progressServiceClient = new ProgressServiceClientFactory(model, channelFactory).Create(progressReporter);
        var viewModelFactory = new ViewModelFactory(
            this,
            model,
            progressReporter,
            new SystemSoundsWrapper(),
            new DelegateCommandFactory(),
            new FinishedCommandFactory(logger, model, processLauncher, dispatcher),
            dispatcher);
        var mainViewModel = new MainViewModel(
            this,
            engine,
            logger,
            model,
            progressReporter,
            viewModelFactory,
            dispatcher,
            new ConflictingPackageHandler(logger, model, Zaldaren.Desktop.InstalledPackages.Factory.CreateConflictingPackageHandler(installProperties.PackageUpgradeCode)),
            new DowngradePackageHandler(logger, model, Zaldaren.Desktop.InstalledPackages.Factory.CreateDowngradePackageHandler(installProperties.PackageUpgradeCode)));

        Engine.Detect();
        // Quiet and passive runs plan and apply without a window; the WPF application runs the
        // dispatcher until a view model shuts it down.
        if (model.Display == Display.Full || model.Display == Display.Passive)
        {
            new App(model, mainViewModel).Run();
        }
        else
        {
            Dispatcher.Run();
        }

        Engine.Quit(model.FinalResult);
    }
}
