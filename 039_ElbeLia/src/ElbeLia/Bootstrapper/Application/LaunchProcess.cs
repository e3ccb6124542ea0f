/*
 * Holds one registry location of an install folder together with the process file name to launch
 * from that folder.
 */
namespace ElbeLia.Bootstrapper.Application
{
    internal record LaunchProcess(string InstallLocationRegistryKeyPath, string InstallLocationRegistryKeyName, string ProcessName);

}
