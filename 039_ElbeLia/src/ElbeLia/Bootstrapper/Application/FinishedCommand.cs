using System;
using ElbeLia.Bootstrapper.Application.Models;
using Microsoft.Practices.Prism.Commands;
using WixToolset.BootstrapperApplicationApi;

namespace ElbeLia.Bootstrapper.Application;

/// <summary>
/// Runs once the user finishes setup: starts the installed programs unless the action was an
/// uninstall, then shuts the UI down so the exit code is read. It can always execute.
/// </summary>
internal sealed class FinishedCommand : DelegateCommand
{
    public FinishedCommand(ILogger logger, IModel model, IProcessLauncher processLauncher, LaunchAction actionTaken, IDispatcher dispatcher)
        : base(() =>
               {
                   logger.Log("Executing finish command, ActionTaken={0}, FinalResult={1}", actionTaken, model.FinalResult);
                   try
                   {
                       if (actionTaken != LaunchAction.Uninstall)
                       {
                           processLauncher.Launch();
                       }
                   }
                   catch (Exception ex)
                   {
                       // A launch failure is logged and the shutdown below still runs.
                       logger.LogError("Exception occurred during finish command {0}", ex);
                   }
                   finally
                   {
                       dispatcher.InvokeShutdown();
                   }
               }, () => true)
    {
    }
}
