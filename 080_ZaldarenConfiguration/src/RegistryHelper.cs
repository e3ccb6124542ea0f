/*
 * Builds registry key paths under one base key and reads or writes values there through a shared
 * RegistryUtils instance. Common paths are fixed. Product paths insert the lower-cased product
 * name and the channel-versioned segment from Instances, so product information must be activated
 * before they are used. Several helpers take a subkey appended after a backslash; a null or empty
 * subkey targets the parent key itself. The machine-wide read opens the local machine hive and
 * uses the product name as stored, with no lower-casing and no channel segment.
 */
using Zaldaren.Configuration.Internal;
using Zaldaren.Doubles.Win32;

namespace Zaldaren.Configuration;

public static class RegistryHelper
{
    private const string BaseRegistryPath = @"Software\Zaldaren";
    private const string WorkspaceKey = "Workspace";
    public const string SettingsKey = "Settings";

    public static string CommonRegistryPath => $@"{BaseRegistryPath}\Common";
    /// <summary>
    /// Evaluated on every get, so these paths pick up product information once it is set; reading
    /// them earlier dereferences a null Instances.ProductInformation.
    /// </summary>
    public static string ProductWorkspaceRegistryPath => ChannelVersionedProductRegistryPath(WorkspaceKey);
    public static string ProductSettingsRegistryPath => ChannelVersionedProductRegistryPath(SettingsKey);
    public static string CommonSettingsRegistryPath => $@"{CommonRegistryPath}\{SettingsKey}";

    private static string MachineWideSettingsRegistryPath => $@"{BaseRegistryPath}\{Instances.ProductInformation.ProductEnumAsString}";

    /// <summary>
    /// This class's own instance, separate from any RegistryUtils the container builds.
    /// </summary>
    private static readonly IRegistryUtils RegistryUtils = new RegistryUtils(new RegistryWrapper());

    /// <summary>
    /// e.g. subKey "Settings" gives Software\Zaldaren\&lt;product lower-case&gt;\&lt;channel
    /// segment&gt;\Settings; throws if product information is not yet set.
    /// </summary>
    public static string ChannelVersionedProductRegistryPath(string subKey)
    {
        // Both lookups read the same object, since ProductInformationBase returns
        // ProductInformation.
        return $"{BaseRegistryPath}\\{Instances.ProductInformation.ProductEnumAsString.ToLowerInvariant()}\\" +
               $"{Instances.ProductInformationBase.ChannelVersionedPathSegment}\\" +
               $"{subKey}";
    }

    public static void WriteToCommonRegistryPath(string subKey, string keyName, object value)
    {
        // For example, subKey Fonts writes under Common\Fonts below the base key, while a null or
        // empty subKey writes directly into Common.
        if (string.IsNullOrEmpty(subKey))
        {
            RegistryUtils.Write(
                CommonRegistryPath,
                keyName,
                value);
        }
        else
        {
            RegistryUtils.Write(
                $"{CommonRegistryPath}\\{subKey}",
                keyName,
                value);
        }
    }

    public static void WriteToProductWorkspaceRegistryPath(string subKey, string keyName, object value)
    {
        if (string.IsNullOrEmpty(subKey))
        {
            RegistryUtils.Write(
                ProductWorkspaceRegistryPath,
                keyName,
                value);
        }
        else
        {
            RegistryUtils.Write(
                $"{ProductWorkspaceRegistryPath}\\{subKey}",
                keyName,
                value);
        }
    }

    public static void WriteToProductSettingsRegistryPath(string keyName, object value)
    {
        RegistryUtils.Write(
            ProductSettingsRegistryPath,
            keyName,
            value);
    }

    public static void WriteToProductRegistryPath(string subKey, string keyName, object value)
    {
        // This method has no empty check, so an empty subKey gives a path that ends in a
        // backslash.
        RegistryUtils.Write(
            ChannelVersionedProductRegistryPath(subKey),
            keyName,
            value);
    }

    /// <summary>
    /// Always reads the Common\Settings key; there is no subkey parameter.
    /// </summary>
    public static object ReadFromCommonSettingsRegistryPath(string keyName,
        object defaultValue = null)
    {
        return RegistryUtils.Read(
            CommonSettingsRegistryPath,
            keyName,
            defaultValue);
    }

    /// <summary>
    /// defaultValue is passed through to RegistryUtils.Read, which decides when it is returned.
    /// </summary>
    public static object ReadFromCommonRegistryPath(string subKey, string keyName, object defaultValue = null)
    {
        if (string.IsNullOrEmpty(subKey))
        {
            return RegistryUtils.Read(
                CommonRegistryPath,
                keyName,
                defaultValue);
        }

        return RegistryUtils.Read(
            $"{CommonRegistryPath}\\{subKey}",
            keyName,
            defaultValue);
    }

    public static object ReadFromProductWorkspaceRegistryPath(string subKey, string keyName,
        object defaultValue = null)
    {
        if (string.IsNullOrEmpty(subKey))
        {
            return RegistryUtils.Read(
                ProductWorkspaceRegistryPath,
                keyName,
                defaultValue);
        }

        return RegistryUtils.Read(
            $"{ProductWorkspaceRegistryPath}\\{subKey}",
            keyName,
            defaultValue);
    }

    public static object ReadFromProductSettingsRegistryPath(string keyName, object defaultValue = null)
    {
        return RegistryUtils.Read(
            ProductSettingsRegistryPath,
            keyName,
            defaultValue);
    }

    /// <summary>
    /// Uses the HKEY_LOCAL_MACHINE key, and does _not_ use the workspace or channel key.
    /// </summary>
    public static string ReadFromMachineWideSettingsRegistryPath(
        string keyName,
        string valueName,
        string defaultValue = null)
    {
        try
        {
            // The hive key is disposed whether the read completes or throws.
            using (var key = RegistryUtils.OpenLocalMachineKey())
            {
                // If the stored value is null or not a string, the as cast yields null and ??
                // returns defaultValue.
                return RegistryUtils.Read(
                           key,
                           $"{MachineWideSettingsRegistryPath}\\{keyName}",
                           valueName,
                           defaultValue) as string ??
                       defaultValue;
            }
        }
        catch { }

        // Reached after any exception from opening or reading, including a null product
        // information, because the empty catch swallows it.
        return defaultValue;
    }
}
