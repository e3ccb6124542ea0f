using Zaldaren.Configuration;
using Zaldaren.UserSettings;
using Zaldaren.UserSettings.PropertyWrappers;
using Microsoft.Extensions.Options;

namespace Zaldaren.Design;

/// <summary>
/// CEF accessibility setting.
/// </summary>
public sealed class CefAccessibilitySetting
    : ICefAccessibilitySetting
{
    private const string EnableCefAccessibilityKey = "EnableCefAccessibility";

    private readonly ISettingProperty<bool> isCefPreviewAccessibilityEnabled;

    /// <summary>
    /// Gets or sets whether CEF preview accessibility is enabled.
    /// </summary>
    public bool IsCefPreviewAccessibilityEnabled
    {
        get => isCefPreviewAccessibilityEnabled.Value;
        set => isCefPreviewAccessibilityEnabled.Value = value;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CefAccessibilitySetting"/> class.
    /// </summary>
    /// <param name="settings">The settings.</param>
    /// <param name="generalSettings">The general settings.</param>
    /// <param name="settingsPersistence">The settings persistence.</param>
    public CefAccessibilitySetting(
        IProductChannelSettings settings,
        IOptionsMonitor<GeneralSettings>? generalSettings = null,
        ISettingsPersistence? settingsPersistence = null)
    {
        // The registry value defaults to false when missing or unparsable. Modernize ties it to
        // GeneralSettings when those are supplied, and writes of an equal value are skipped.
        this.isCefPreviewAccessibilityEnabled = settings
            .FromRegistry(EnableCefAccessibilityKey, bool.TryParse, false)
            .Modernize(generalSettings, static gs => gs.EnableCefAccessibility, settingsPersistence,
                (current, value) => current with { EnableCefAccessibility = value } )
            .SkipSettingEqualValue();
    }
}
