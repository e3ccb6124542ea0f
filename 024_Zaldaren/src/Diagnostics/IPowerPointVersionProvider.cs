/*
 * Returns an installed application version as a string.
 */
namespace Zaldaren.Diagnostics
{
    internal interface IPowerPointVersionProvider
    {
        string GetInstalledVersion();
    }
}
