/*
 * Declares separate integer progress sinks for download and install, an int-carrying Progressed
 * event, and calls to begin install or uninstall.
 */
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Model.InstallerService;
using System;

namespace Zaldaren.ThreeSixty.Common.Deployment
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
