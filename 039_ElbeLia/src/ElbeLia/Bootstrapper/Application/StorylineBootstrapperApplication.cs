using System.Linq;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using ElbeLia.Bootstrapper.Application.Models;
using ElbeLia.Bootstrapper.Application.ViewModels;
using WixToolset.BootstrapperApplicationApi;
using Zaldaren.CustomActions;

namespace ElbeLia.Bootstrapper.Application;

/// <summary>
/// The bootstrapper application the setup engine runs: it builds the model and view models from
/// the engine and its command line, starts detection and runs the UI thread until a view model
/// shuts it down, then hands the final result back to the engine.
/// </summary>
internal sealed class StorylineBootstrapperApplication : BootstrapperApplication
{
    private IEngine engine;
    private IBootstrapperCommand command;

    protected override void OnCreate(CreateEventArgs args)
    {
        base.OnCreate(args);
        engine = args.Engine;
        command = args.Command;
    }

    protected override void Run()
    {
        Events.Initialize();
        // The WiX v3 edition's MainView shows its warnings in that edition's MessageWindow, which closes through its events.
        Zaldaren.Bootstrapper.Application.ViewModels.Events.Initialize();
        var logger = new Logger(engine);
        var dispatcher = new DispatcherWrapper(Dispatcher.CurrentDispatcher);
        var environment = new EnvironmentWrapper();
        var nonVirtualizedRegistry = new NonVirtualizedRegistry(environment, new RegistryBase());
        var supportedCultures = SupportedCultures.All.Select(cultureInfo => (ICultureInfo)new CultureInfoWrapper(cultureInfo)).ToList();
        var installOptions = new InstallOptions(command, environment, supportedCultures, engine, nonVirtualizedRegistry);
        var installProperties = new InstallProperties(engine, logger);
        var processFactory = new ProcessFactory(logger);
        var model = new Model(command, engine, installProperties, processFactory, supportedCultures, new ErrorMessageFactory().Create(), installOptions);
        var processLauncher = new ProcessLauncher(logger, installProperties, nonVirtualizedRegistry, new ProcessElevationDetector(), processFactory);
        using var progressReporter = new ProgressReporter(this);
        var viewModelFactory = new ViewModelFactory(
            model,
            progressReporter,
            new SystemSoundsWrapper(),
            new DelegateCommandFactory(),
            new FinishedCommandFactory(logger, model, processLauncher, dispatcher),
            dispatcher);
        var mainViewModel = new MainViewModel(this, engine, logger, model, progressReporter, viewModelFactory, dispatcher);

        mainViewModel.Detect();
        // Full and passive runs show the main window (the WiX v3 edition's view, which hosts these
        // view models); a quiet run turns the dispatcher without one until a view model shuts it down.
        if (model.Display == Display.Full || model.Display == Display.Passive)
        {
            var application = new System.Windows.Application { ShutdownMode = ShutdownMode.OnExplicitShutdown };
            mainViewModel.Theme.Apply(application.Resources);
            var mainView = new Zaldaren.Bootstrapper.Application.Views.MainView(mainViewModel);
            model.Hwnd = new WindowInteropHelper(mainView).EnsureHandle();
            mainView.Show();
        }

        Dispatcher.Run();
        engine.Quit(model.FinalResult);
    }
}
