namespace Zaldaren.Bootstrapper.Application;

internal interface IConflictingPackageHandler
{
    bool CanHandleConflictingPackages();

    bool HandleConflictingPackages();
}
