/*
 * Opens a registry root for a given hive and view.
 */
using Microsoft.Win32;

namespace Zaldaren.CustomActions;

public interface IRegistryBase
{
    IRegistryKey OpenBaseKey(RegistryHive registryHive, RegistryView registryView);
}
