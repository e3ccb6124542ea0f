/*
 * Closes a running Peek before an installation and relaunches it afterwards, passing the
 * executable path from Stop to Start through a persisted setting. Stop records the path and kills
 * the process. Start reads the path back, launches it and clears it, so a later Start does
 * nothing. Both catch every exception, so trouble with Peek does not fail the install.
 */
using System.Linq;
using System.Diagnostics;
using Zaldaren.Configuration;
using Zaldaren.Doubles.Diagnostics;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Common.Deployment.Internal;

internal sealed class PeekLifetimeManager : IPeekLifetimeManager, App.ViewModel.IPeekLifetimeManager
{
    internal const string LaunchPeekOnRestartSettingName = "PeekLaunchPath";
    private readonly IProcessFactory processFactory;
    private readonly ISettings settings;

    public PeekLifetimeManager(IProcessFactory processFactory, ISettings settings)
    {
        this.processFactory = processFactory;
        this.settings = settings;
    }

    public void Start()
    {
        try
        {
            // An empty string is the default, so a Start without an earlier successful Stop
            // returns here.
            var executable = (string)settings.Read(LaunchPeekOnRestartSettingName, string.Empty);
            if (string.IsNullOrEmpty(executable))
            {
                return;
            }

            using (var peek = processFactory.Create(new ProcessStartInfo(executable) { UseShellExecute = false }))
            {
                peek.Start();
            }

            // The setting is cleared only after the launch succeeds; if Start throws, the path
            // stays stored.
            settings.Write(LaunchPeekOnRestartSettingName, string.Empty);
        }
        catch
        {
            // Intentionally blank - To prevent an installation from failing because Peek is open and being updated.
        }
    }

    public void Stop()
    {
        try
        {
            var processes = processFactory.Get(Product.Peek.GetProcessName()).ToList();
            try
            {
                // With zero or several Peek processes nothing is recorded or killed, but every
                // handle is still disposed.
                if (processes.Count == 1)
                {
                    var process = processes[0];
                    settings.Write(LaunchPeekOnRestartSettingName, process.MainModule.FileName);
                    process.SafeKill(false);
                }
            }
            finally
            {
                processes.ForEach(process => process.Dispose());
            }
        }
        catch
        {
            // Intentionally blank - To prevent an installation from failing due to shutdown issues.
        }
    }
}
