/*
 * Installer process control: start with a three-way result, stop, delete logs, client count, and a
 * running and system-process status pair.
 */
using System;
using System.Threading.Tasks;
using Zaldaren.Wpf;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    interface IInstallerProcess
    {
        event EventHandler Exited;
        int ClientCount { get; }

        (bool IsRunning, bool IsSystemProcess) GetStatus();
        Task<InstallerProcessStartResult> StartAsync();
        Task StopAsync();

        Task<bool> DeleteLogsAsync();
    }
}
