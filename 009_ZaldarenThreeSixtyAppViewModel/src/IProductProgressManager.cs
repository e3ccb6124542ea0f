/*
 * Exposes separate integer progress sinks for download and install, an event reporting integer
 * progress, and calls that begin the install or uninstall phase.
 */
using Zaldaren.Model;
using Zaldaren.Progress;
using Zaldaren.ThreeSixty.Model;
using System;

namespace Zaldaren.ThreeSixty.App.ViewModel
{
    public interface IProductProgressManager
    {
        event EventHandler<EventArgs<int>> Progressed;

        IProgress<int> DownloadProgress { get; }
        IProgress<int> InstallProgress { get; }

        void StartInstall();
        void StartUninstall();
    }
}
