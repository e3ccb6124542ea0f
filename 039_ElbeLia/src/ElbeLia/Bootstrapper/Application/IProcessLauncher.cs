/*
 * Launches the configured processes with a single parameterless call.
 */
namespace ElbeLia.Bootstrapper.Application;

internal interface IProcessLauncher
{
    void Launch();
}
