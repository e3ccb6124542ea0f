using System.Windows.Input;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Zaldaren.Bootstrapper.Application;

internal interface IFinishedCommandFactory
{
    ICommand Create(LaunchAction actionTaken);
}
