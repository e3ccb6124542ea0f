/*
 * Supplies two registry keys: one for installed browser versions and one for the default browser.
 */
using Zaldaren.Doubles.Win32;

namespace Zaldaren.Analytics
{
    internal interface IInstalledBrowserRegistryKeyInformation
    {
        IRegistryKey InstalledVersionsRegistryKey { get; }

        IRegistryKey DefaultBrowserRegistryKey { get; }
    }
}
