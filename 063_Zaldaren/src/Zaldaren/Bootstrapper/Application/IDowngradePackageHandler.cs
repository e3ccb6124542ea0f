namespace Zaldaren.Bootstrapper.Application;

internal interface IDowngradePackageHandler
{
    bool IsDowngradeEligible();

    void UninstallForDowngrade();
}
