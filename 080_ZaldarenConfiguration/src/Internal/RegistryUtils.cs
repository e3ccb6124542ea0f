using System.Collections.Generic;
using System.Linq;
using Zaldaren.Doubles.Win32;
using Microsoft.Win32;

namespace Zaldaren.Configuration.Internal;

/// <summary>
/// Registry reads and writes by path and value name. The overloads without a subtree use the
/// current user's hive.
/// </summary>
internal sealed class RegistryUtils : IRegistryUtils
{
    private readonly IRegistry registry;

    public RegistryUtils(IRegistry registry)
    {
        this.registry = registry;
    }

    public bool RegistryPathAndKeyExists(string path, string keyName)
    {
        using var currentUser = OpenCurrentUserKey();
        return RegistryPathAndKeyExists(currentUser, path, keyName);
    }

    public bool RegistryPathAndKeyExists(IRegistryKey? subtree, string path, string keyName)
    {
        using var key = subtree?.OpenSubKey(path);
        return key?.GetValue(keyName, null) != null;
    }

    public void Delete(string path, string keyName)
    {
        using var currentUser = OpenCurrentUserKey();
        Delete(currentUser, path, keyName);
    }

    public void Delete(IRegistryKey? subtree, string path, string keyName)
    {
        using var key = subtree?.OpenSubKey(path, true);
        key?.DeleteValue(keyName, false);
    }

    public void Write(string path, string keyName, object? value)
    {
        using var currentUser = OpenCurrentUserKey();
        Write(currentUser, path, keyName, value);
    }

    public void Write(IRegistryKey? subtree, string path, string keyName, object? value)
    {
        using var key = subtree?.CreateSubKey(path);
        if (key == null)
        {
            return;
        }

        // Writing null removes the value.
        if (value == null)
        {
            key.DeleteValue(keyName, false);
        }
        else
        {
            key.SetValue(keyName, value is bool ? value.ToString() : value);
        }
    }

    public IRegistryKey OpenLocalMachineKey() => registry.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default);

    public object Read(string path, string keyName, object? defaultValue = null)
    {
        using var currentUser = OpenCurrentUserKey();
        return Read(currentUser, path, keyName, defaultValue);
    }

    public object Read(IRegistryKey? subtree, string path, string keyName, object? defaultValue = null)
    {
        using var key = subtree?.OpenSubKey(path);
        return key?.GetValue(keyName, defaultValue) ?? defaultValue;
    }

    /// <summary>The value names under the key, or nothing when the key is missing.</summary>
    public IEnumerable<string> ReadAllValues(string path, PreferredRegistry preferredRegistry)
    {
        using var baseKey = preferredRegistry == PreferredRegistry.LocalMachine ? OpenLocalMachineKey() : OpenCurrentUserKey();
        using var key = baseKey.OpenSubKey(path);
        return key?.GetValueNames().ToList() ?? Enumerable.Empty<string>();
    }

    private IRegistryKey OpenCurrentUserKey() => registry.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Default);
}
