using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace Zaldaren.Desktop.InstalledPackages.Internal;

internal interface IRegistry
{
    /// <summary>
    /// Retrieves the specified value. If the specified registry key does not have a value set, this method returns the specified default value.
    /// </summary>
    /// <param name="keyName">The full path of the registry key to read. It can start with a registry hive and a subkey name, in either the long or short forms. The valid registry hive forms that you can use are as follows: HKEY_CLASSES_ROOT or HKCR, HKEY_CURRENT_USER or HKCU, HKEY_LOCAL_MACHINE or HKLM, HKEY_USERS or HKU, and HKEY_CURRENT_CONFIG or HKCC.</param>
    /// <param name="valueName">The name of the value to retrieve. This string is not case-sensitive.</param>
    /// <param name="defaultValue">The string to return if <paramref name="valueName" /> does not exist.</param>
    /// <typeparam name="T">The type to cast the result value as.</typeparam>
    /// <returns>The value if the value name is found; otherwise <paramref name="defaultValue" />.</returns>
    T? GetValue<T>(string keyName, string valueName, T defaultValue);

    /// <summary>
    /// Opens a registry hive on the local machine using the specified registry hive and registry view.
    /// </summary>
    /// <param name="registryHive">The registry hive to open.</param>
    /// <param name="registryView">The registry view to use.</param>
    /// <returns>The root of the specified registry hive.</returns>
    IRegistryKey OpenBaseKey(RegistryHive registryHive, RegistryView registryView);
}

internal interface IRegistryKey : IDisposable
{
    /// <summary>
    /// Retrieves an array of strings that contains all the subkey names.
    /// </summary>
    /// <returns>An array of subkey names.</returns>
    IEnumerable<string> GetSubKeyNames();

    /// <summary>
    /// Opens a subkey with read-only access or returns null if it does not exist.
    /// </summary>
    /// <param name="keyName">The name or path of the subkey to open.</param>
    /// <returns>This method returns the requested subkey, or <see langword="null" /> if the operation failed.</returns>
    IRegistryKey? OpenSubKey(string keyName);

    /// <summary>
    /// Throws when the value does not exist, so callers check for the value with GetValue first.
    /// </summary>
    RegistryValueKind GetValueKind(string valueName);

    /// <summary>
    /// Retrieves the specified value. If the specified registry key does not have a value set, this method returns the specified default value.
    /// </summary>
    /// <param name="valueName">The name of the value to retrieve. This string is not case-sensitive.</param>
    /// <param name="defaultValue">The string to return if <paramref name="valueName" /> does not exist.</param>
    /// <typeparam name="T">The type to cast the result value as.</typeparam>
    /// <returns>The value if the value name is found; otherwise <paramref name="defaultValue" />.</returns>
    T? GetValue<T>(string valueName, T defaultValue);
}
