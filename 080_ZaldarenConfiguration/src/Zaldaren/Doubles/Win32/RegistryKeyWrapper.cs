using Microsoft.Win32;

namespace Zaldaren.Doubles.Win32;

/// <summary>
/// IRegistryKey over a RegistryKey; disposing it closes the key.
/// </summary>
public sealed class RegistryKeyWrapper : IRegistryKey
{
    private readonly RegistryKey registryKey;

    public RegistryKeyWrapper(RegistryKey registryKey)
    {
        this.registryKey = registryKey;
    }

    public IRegistryKey OpenSubKey(string name)
    {
        var subKey = registryKey.OpenSubKey(name);
        return subKey == null ? null : new RegistryKeyWrapper(subKey);
    }

    public IRegistryKey OpenSubKey(string name, bool writable)
    {
        var subKey = registryKey.OpenSubKey(name, writable);
        return subKey == null ? null : new RegistryKeyWrapper(subKey);
    }

    public IRegistryKey CreateSubKey(string subkey)
    {
        var subKey = registryKey.CreateSubKey(subkey);
        return subKey == null ? null : new RegistryKeyWrapper(subKey);
    }

    public string[] GetSubKeyNames() => registryKey.GetSubKeyNames();

    public string[] GetValueNames() => registryKey.GetValueNames();

    public void SetValue(string name, object value) => registryKey.SetValue(name, value);

    public void DeleteValue(string name, bool throwOnMissingValue) => registryKey.DeleteValue(name, throwOnMissingValue);

    public object GetValue(string name, object defaultValue) => registryKey.GetValue(name, defaultValue);

    public void Dispose() => registryKey.Dispose();
}
