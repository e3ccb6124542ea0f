using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Zaldaren.Bootstrapper.Application;

internal interface IBootstrapperCommand
{
    Display Display { get; }

    LaunchAction Action { get; }

    RelationType Relation { get; }

    string[] GetCommandLineArgs();
}
