/*
 * Opens a hive root in a chosen registry view as an IRegistryKey.
 */
using Microsoft.Win32;

namespace Zaldaren.CustomActions
{
    public interface IRegistryBase
    {
        IRegistryKey OpenBaseKey(RegistryHive registryHive, RegistryView registryView);
    }
}
