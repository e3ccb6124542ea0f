using System.Collections.Generic;

namespace Zaldaren.Configuration.Internal;

/// <summary>
/// ISettings kept under one registry key. A setting name may carry sub keys before its value name:
/// "FeatureFlags\DpiAware" is the value DpiAware of the sub key FeatureFlags. Without a preferred
/// registry the current user's hive is used.
/// </summary>
internal abstract class RegistrySettingsBase : ISettings
{
    private readonly string registryPath;
    private readonly IRegistryUtils registryUtils;

    protected RegistrySettingsBase(string registryPath, IRegistryUtils registryUtils)
    {
        this.registryPath = registryPath;
        this.registryUtils = registryUtils;
    }

    public bool Exists(string settingName)
    {
        var (path, valueName) = Split(settingName);
        return registryUtils.RegistryPathAndKeyExists(path, valueName);
    }

    public bool Exists(string settingName, PreferredRegistry preferred)
    {
        if (preferred == PreferredRegistry.CurrentUser)
        {
            return Exists(settingName);
        }

        var (path, valueName) = Split(settingName);
        using var localMachine = registryUtils.OpenLocalMachineKey();
        return registryUtils.RegistryPathAndKeyExists(localMachine, path, valueName);
    }

    public object Read(string settingName, object defaultValue)
    {
        var (path, valueName) = Split(settingName);
        return registryUtils.Read(path, valueName, defaultValue);
    }

    public object Read(string settingName, object defaultValue, PreferredRegistry preferred)
    {
        if (preferred == PreferredRegistry.CurrentUser)
        {
            return Read(settingName, defaultValue);
        }

        var (path, valueName) = Split(settingName);
        using var localMachine = registryUtils.OpenLocalMachineKey();
        return registryUtils.Read(localMachine, path, valueName, defaultValue);
    }

    public IEnumerable<string> ReadAllValues(string folderName, PreferredRegistry preferredRegistry)
    {
        return registryUtils.ReadAllValues(string.IsNullOrEmpty(folderName) ? registryPath : $@"{registryPath}\{folderName}", preferredRegistry);
    }

    public void Write(string settingName, object value)
    {
        var (path, valueName) = Split(settingName);
        registryUtils.Write(path, valueName, value);
    }

    public void Delete(string settingName)
    {
        var (path, valueName) = Split(settingName);
        registryUtils.Delete(path, valueName);
    }

    private (string Path, string ValueName) Split(string settingName)
    {
        var separator = settingName.LastIndexOf('\\');
        return separator < 0
            ? (registryPath, settingName)
            : ($@"{registryPath}\{settingName.Substring(0, separator)}", settingName.Substring(separator + 1));
    }
}
