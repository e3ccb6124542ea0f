using System.Windows.Input;
using ElbeLia.Bootstrapper.Application.Models;
using WixToolset.BootstrapperApplicationApi;

namespace ElbeLia.Bootstrapper.Application;

/// <summary>
/// Each call returns a new command bound to the action it was created with.
/// </summary>
internal sealed class FinishedCommandFactory : IFinishedCommandFactory
{
    private readonly ILogger logger;
    private readonly IModel model;
    private readonly IProcessLauncher processLauncher;
    private readonly IDispatcher dispatcher;

    public FinishedCommandFactory(ILogger logger, IModel model, IProcessLauncher processLauncher, IDispatcher dispatcher)
    {
        this.logger = logger;
        this.model = model;
        this.processLauncher = processLauncher;
        this.dispatcher = dispatcher;
    }

    public ICommand Create(LaunchAction actionTaken) => new FinishedCommand(logger, model, processLauncher, actionTaken, dispatcher);
}
