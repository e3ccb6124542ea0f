/*
 * Capture settings that can be loaded from, or written to, a CaptureSettingsCache.
 */
namespace Zaldaren.Capture.Settings;

public interface ICaptureSettings : ICaptureSettingProperties
{
    void FromCache(CaptureSettingsCache cache);
    CaptureSettingsCache ToCache();
}
