namespace Zaldaren.Bootstrapper.Application;

internal interface IProcessLauncher
{
    void Launch();
}
