/*
 * Thin wrappers over Microsoft.Win32 registry access, so that callers can depend on IRegistry and
 * IRegistryKey. OpenBaseKey returns a RegistryKey wrapper that the caller must dispose. Calling
 * OpenSubKey on it gives further wrappers, and each one owns and disposes its own native key.
 */
using System.Collections.Generic;
using Microsoft.Win32;

namespace Zaldaren.Desktop.InstalledPackages.Internal;

internal sealed class Registry : IRegistry
{
    public T? GetValue<T>(string keyName, string valueName, T defaultValue)
    {
        // The boxed registry value is cast to T, so a stored value of another type throws
        // InvalidCastException instead of returning the default.
        return (T?)Microsoft.Win32.Registry.GetValue(keyName, valueName, defaultValue);
    }

    public IRegistryKey OpenBaseKey(RegistryHive registryHive, RegistryView registryView)
    {
        return new RegistryKey(Microsoft.Win32.RegistryKey.OpenBaseKey(registryHive, registryView));
    }
}

internal sealed class RegistryKey : IRegistryKey
{
    private readonly Microsoft.Win32.RegistryKey registryKey;

    public RegistryKey(Microsoft.Win32.RegistryKey registryKey)
    {
        this.registryKey = registryKey;
    }

    public void Dispose()
    {
        this.registryKey.Dispose();
    }

    public IEnumerable<string> GetSubKeyNames()
    {
        return this.registryKey.GetSubKeyNames();
    }

    public IRegistryKey? OpenSubKey(string keyName)
    {
        var openSubRegistryKey = this.registryKey.OpenSubKey(keyName);

        // A missing subkey stays null instead of being wrapped, so callers can test the result
        // directly.
        return openSubRegistryKey == null ? null : new RegistryKey(openSubRegistryKey);
    }

    public RegistryValueKind GetValueKind(string valueName)
    {
        return this.registryKey.GetValueKind(valueName);
    }

    public T? GetValue<T>(string valueName, T defaultValue)
    {
        return (T?)this.registryKey.GetValue(valueName, defaultValue);
    }
}
