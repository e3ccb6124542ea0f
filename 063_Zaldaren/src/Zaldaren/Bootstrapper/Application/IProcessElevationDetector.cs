namespace Zaldaren.Bootstrapper.Application;

internal interface IProcessElevationDetector
{
    bool IsSystem();

    bool IsCurrentProcessElevated();
}
