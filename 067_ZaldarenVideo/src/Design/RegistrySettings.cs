/*
 * Exposes the program's saved user preferences as static string properties, each stored under its
 * own value name in the product settings registry path. Every getter and setter goes through one
 * private read and write pair, so only RegistryHelper decides where values live. All values,
 * including width, height and the playback flag, are kept as strings, so callers parse and format
 * them.
 */
using Zaldaren.Configuration;

namespace Zaldaren.Video.Design;

internal sealed class RegistrySettings
{
    #region Key Names

    /// <summary>
    /// These constants are the registry value names. Renaming one loses access to anything saved
    /// under the old name.
    /// </summary>
    private const string AudioRecordingDeviceKeyName = "AudioRecordingDevice";

    private const string DefaultLogoLocationKeyName = "DefaultLogoLocation";

    private const string DefaultPublishLocationKeyName = "DefaultPublishLocation";

    private const string DefaultPublishSettingKeyName = "DefaultPublishSetting";

    private const string DefaultSaveLocationKeyName = "DefaultSaveLocation";

    private const string DefaultVideoLocationKeyName = "DefaultVideoLocation";

    private const string DisableVideoPlaybackKeyName = "DisableVideoPlayback";

    private const string VideoRecordingDeviceKeyName = "VideoRecordingDevice";

    private const string VideoRecordingHeightKeyName = "VideoRecordingHeight";

    private const string VideoRecordingWidthKeyName = "VideoRecordingWidth";

    #endregion Key Names

    #region Public Properties

    public static string AudioRecordingDevice
    {
        get => ReadRegistryValue(AudioRecordingDeviceKeyName);
        set => WriteRegistryValue(AudioRecordingDeviceKeyName, value);
    }

    public static string DefaultLogoLocation
    {
        get => ReadRegistryValue(DefaultLogoLocationKeyName);
        set => WriteRegistryValue(DefaultLogoLocationKeyName, value);
    }

    public static string DefaultPublishLocation
    {
        get => ReadRegistryValue(DefaultPublishLocationKeyName);
        set => WriteRegistryValue(DefaultPublishLocationKeyName, value);
    }

    public static string DefaultPublishSetting
    {
        get => ReadRegistryValue(DefaultPublishSettingKeyName);
        set => WriteRegistryValue(DefaultPublishSettingKeyName, value);
    }

    public static string DefaultSaveLocation
    {
        get => ReadRegistryValue(DefaultSaveLocationKeyName);
        set => WriteRegistryValue(DefaultSaveLocationKeyName, value);
    }

    public static string DefaultVideoLocation
    {
        get => ReadRegistryValue(DefaultVideoLocationKeyName);
        set => WriteRegistryValue(DefaultVideoLocationKeyName, value);
    }

    /// <summary>
    /// Kept as text rather than a bool, so the caller decides which string means disabled.
    /// </summary>
    public static string DisableVideoPlayback
    {
        get => ReadRegistryValue(DisableVideoPlaybackKeyName);
        set => WriteRegistryValue(DisableVideoPlaybackKeyName, value);
    }

    /// <summary>
    /// Height is stored apart from width, and both are plain text that callers must convert to
    /// numbers.
    /// </summary>
    public static string VideoRecordingHeight
    {
        get => ReadRegistryValue(VideoRecordingHeightKeyName);
        set => WriteRegistryValue(VideoRecordingHeightKeyName, value);
    }

    public static string VideoRecordingDevice
    {
        get => ReadRegistryValue(VideoRecordingDeviceKeyName);
        set => WriteRegistryValue(VideoRecordingDeviceKeyName, value);
    }

    public static string VideoRecordingWidth
    {
        get => ReadRegistryValue(VideoRecordingWidthKeyName);
        set => WriteRegistryValue(VideoRecordingWidthKeyName, value);
    }

    #endregion Public Properties

    #region Get/Set From Registry Path

    /// <summary>
    /// Null is passed as the fallback, and the result is cast to string. A stored value of another
    /// registry type throws InvalidCastException instead of being converted.
    /// </summary>
    private static string ReadRegistryValue(string key)
    {
        return (string)RegistryHelper.ReadFromProductSettingsRegistryPath(key, null);
    }

    /// <summary>
    /// Writes every value as a string, whatever it represents.
    /// </summary>
    private static void WriteRegistryValue(string key, string value)
    {
        RegistryHelper.WriteToProductSettingsRegistryPath(key, value);
    }

    #endregion Get/Set From Registry Path
}
