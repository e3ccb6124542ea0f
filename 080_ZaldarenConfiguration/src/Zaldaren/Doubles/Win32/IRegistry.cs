using Microsoft.Win32;

namespace Zaldaren.Doubles.Win32;

/// <summary>
/// The registry, replaceable in tests.
/// </summary>
public interface IRegistry
{
    IRegistryKey OpenBaseKey(RegistryHive hKey, RegistryView view);

    object GetValue(string keyName, string valueName, object defaultValue);
}
