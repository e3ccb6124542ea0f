/*
 * Runs the start-up sequence once the container is built. It initialises the application, empties
 * the temp directory, and shows the window if the command line asked for it. Then it listens for
 * activation requests from later starts and starts the window-activated sign-in loader.
 */
using Zaldaren.ThreeSixty.App.ViewModel;
using Zaldaren.Wpf;

namespace Zaldaren.ThreeSixty.App
{
    internal sealed class Launcher : ILauncher
    {
        private readonly ISingleInstance singleInstance;
        private readonly ICommandLineArguments commandLineArguments;
        private readonly IApplicationInitializer applicationInitializer;
        private readonly ViewModel.IWindow window;
        private readonly ITempDirectoryCleaner tempDirectoryCleaner;
        private readonly IWindowActivatedSignInLoader windowActivatedSignInLoader;

        public Launcher(
            ISingleInstance singleInstance,
            ICommandLineArguments commandLineArguments,
            IApplicationInitializer applicationInitializer,
            ViewModel.IWindow window,
            ITempDirectoryCleaner tempDirectoryCleaner,
            IWindowActivatedSignInLoader windowActivatedSignInLoader)
        {
            this.singleInstance = singleInstance;
            this.commandLineArguments = commandLineArguments;
            this.applicationInitializer = applicationInitializer;
            this.window = window;
            this.tempDirectoryCleaner = tempDirectoryCleaner;
            this.windowActivatedSignInLoader = windowActivatedSignInLoader;
        }

        public void Launch()
        {
            applicationInitializer.Initialize();
            tempDirectoryCleaner.Clean();
            if (commandLineArguments.Activate)
                window.Activate();
            // Each later start that signals this instance brings the same window forward. The
            // listener is attached only after the optional first activation.
            singleInstance.ListenForActivationRequests(() => window.Activate());
            windowActivatedSignInLoader.Start();
        }
    }
}
