using Microsoft.Win32;

namespace Zaldaren.Doubles.Win32;

/// <summary>
/// IRegistry over Microsoft.Win32.Registry.
/// </summary>
public sealed class RegistryWrapper : IRegistry
{
    public IRegistryKey OpenBaseKey(RegistryHive hKey, RegistryView view) => new RegistryKeyWrapper(RegistryKey.OpenBaseKey(hKey, view));

    public object GetValue(string keyName, string valueName, object defaultValue) => Registry.GetValue(keyName, valueName, defaultValue);
}
