/*
 * Async command that asks the installer process service to delete local logs. It starts the
 * service only if it is not already running, runs the deletion, and switches to the main thread to
 * show a success message. A service it started is stopped again afterwards. The installer process
 * and the JoinableTaskFactory are resolved from the container on first use and cached. OnUpdate
 * sets the command hidden and disabled.
 */
using ElbeLia.Properties;
using System;
using System.Threading.Tasks;
using Autofac;
using Zaldaren.Configuration;
using Zaldaren.ThreeSixty.Model.InstallerService;
using Microsoft.VisualStudio.Threading;
using Zaldaren.Windows.Forms;
using System.Windows.Forms;
using Zaldaren.Design.Commands;

namespace ElbeLia.Commands
{
    public sealed class RibbonDeleteLogsCommand : AsyncBaseCommand
    {
        #region Fields
        private IInstallerProcess installerProcess;
        private JoinableTaskFactory joinableTaskFactory;
        #endregion

        #region Constructor
        #endregion

        #region Members
        public override string Text => "Delete Logs";
        public override string ToolTipTitle => "Delete local Zaldaren logs that are not in use";

        private IInstallerProcess InstallerProcess
        {
            get
            {
                // Resolved lazily from the Autofac container and then cached in the field for
                // later calls.
                return installerProcess ?? (installerProcess = ContainerFactoryBase.Container.Resolve<IInstallerProcess>());
            }
        }

        private JoinableTaskFactory JoinableTaskFactory
        {
            get
            {
                // Resolved from the same container on first use and cached; it is needed only to
                // return to the main thread.
                return joinableTaskFactory ?? (joinableTaskFactory = ContainerFactoryBase.Container.Resolve<JoinableTaskFactory>());
            }
        }

        protected override async System.Threading.Tasks.Task OnExecuteAsync(params object[] values)
        {
            // Records whether this call starts the service, and so whether it must stop it again.
            var shouldExitInstallerService = !(InstallerProcess.GetStatus().IsRunning);

            // Example: if the service is already running, the start is skipped and deletion
            // begins. If it is stopped, it is started, and the work goes on only when the start
            // result is Success; otherwise the method ends without deleting.
            if (!shouldExitInstallerService
                || await InstallerProcess.StartAsync().ConfigureAwait(false) == InstallerProcessStartResult.Success)
            {
                try
                {
                    await InstallerProcess.DeleteLogsAsync().ConfigureAwait(false);

                    // The message box must be shown on the main thread, and ConfigureAwait(false)
                    // on the earlier awaits may have left execution on a pool thread.
                    await JoinableTaskFactory.SwitchToMainThreadAsync();

                    MessageBoxEx.Show("Zaldaren logs were successfully deleted", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                catch (Exception)
                {
                    // ignore any exceptions
                    // this can happen of the process is still running
                    // or the process was already closed
                }
                finally
                {
                    // Stopping sits in finally, so a service started here is stopped even when
                    // deletion throws; a service that was already running is left running.
                    if (shouldExitInstallerService)
                    {
                        await InstallerProcess.StopAsync().ConfigureAwait(false);
                    }
                }
            }
        }
        protected override void OnUpdate()
        {
            // Both flags are set to false on every update.
            Enabled = false;
            Visible = false;            
        }

        #endregion
    }
}
