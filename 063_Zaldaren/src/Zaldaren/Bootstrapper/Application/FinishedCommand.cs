/*
 * Defines the command run when the installer UI finishes. It logs the action and final result,
 * launches the installed processes unless the action was an uninstall, and then shuts down the
 * dispatcher. Launch failures are logged and do not stop the shutdown.
 */
namespace Zaldaren.Bootstrapper.Application
{
    using System;
    using Zaldaren.Bootstrapper.Application.Models;
    using Microsoft.Practices.Prism.Commands;
    using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

    internal sealed class FinishedCommand : DelegateCommand
    {
        private static bool isUnderTest;

        /// <summary>
        /// The captured actionTaken is fixed for this command instance, and the second delegate
        /// makes the command always executable.
        /// </summary>
        public FinishedCommand(
            ILogger logger,
            IModel model,
            IProcessLauncher processLauncher,
            LaunchAction actionTaken,
            IDispatcher dispatcher
        ) : base(() =>
                {
                    logger.Log(
                        "Executing finish command, ActionTaken={0}, FinalResult={1}",
                        actionTaken,
                        model.FinalResult);

                    try
                    {
                        // Uninstall skips launching, so nothing is started after removal.
                        if (actionTaken != LaunchAction.Uninstall)
                        {
                            processLauncher.Launch();
                        }
                    }
                    catch (Exception ex)
                    {
                        // Catching here keeps a launch error from escaping the command, so the
                        // finally block still runs.
                        logger.LogError("Exception occurred during finish command {0}", ex);
                    }
                    finally
                    {
                        // We need to shut it down anyway to make the process exit code be read.
                        dispatcher.InvokeShutdown();
                    }
                }, () => true)
        {
        }
    }
}
