using System.Collections.Generic;
using WixToolset.BootstrapperApplicationApi;

namespace ElbeLia.Bootstrapper.Application.ViewModels;

/// <summary>
/// Holds wizard state that pages read to enable commands.
/// </summary>
internal interface IMainViewModel : IViewModelBase
{
    ITitleBarViewModel TitleBar { get; }

    /// <summary>
    /// The page shown (the main view follows its install and uninstall pages' warnings).
    /// </summary>
    IViewModelBase ContentViewModel { get; }

    LaunchAction ActionToTake { get; }

    /// <summary>
    /// Codes of newer bundles that must be removed before a downgrade.
    /// </summary>
    HashSet<string> DowngradeBundleCodes { get; }

    InstallState State { get; }

    ITheme? Theme { get; }

    void Detect();

    void Cancel();

    void Close();

    /// <summary>
    /// Called once removal of a newer version ends, with its status, to go on with setup.
    /// </summary>
    void ResumeFromDowngrade(int status);
}
