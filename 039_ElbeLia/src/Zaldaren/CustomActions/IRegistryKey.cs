/*
 * Wraps a disposable registry key for creating, opening and deleting subkeys and reading, writing
 * and deleting values. The create, open and value-name calls may return null, so callers must
 * check before use.
 */
using System;

namespace Zaldaren.CustomActions;

public interface IRegistryKey : IDisposable
{
    /// <summary>
    /// Returns null when the subkey could not be created.
    /// </summary>
    IRegistryKey? CreateSubKey(string keyName);

    IRegistryKey? OpenSubKey(string keyName, bool writeable);

    void DeleteSubKeyTree(string keyName, bool throwOnMissingSubKey);

    void DeleteValue(string valueName, bool throwOnMissingValue);

    object? GetValue(string valueName, object? defaultValue);

    string[]? GetValueNames();

    void SetValue(string valueName, object value);
}
