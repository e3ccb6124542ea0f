using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Zaldaren.Bootstrapper.Application.ViewModels;

internal interface IMainViewModel : IViewModelBase
{
    ITitleBarViewModel TitleBar { get; }

    LaunchAction ActionToTake { get; }

    InstallState State { get; }

    ITheme Theme { get; }

    void Cancel();

    void Close();
}
