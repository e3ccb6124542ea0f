namespace Zaldaren.Bootstrapper.Application;

internal interface IInstallOptions
{
    bool CheckUpdates { get; }

    string Culture { get; set; }

    string InstallFolder { get; set; }

    bool SupportsCustomInstallLocation { get; }
}
