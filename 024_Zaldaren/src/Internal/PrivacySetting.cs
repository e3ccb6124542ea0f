using System;
using Zaldaren.Configuration;

namespace Zaldaren.Internal;

/// <summary>
/// The user's analytics and error-reporting opt-out, kept in the settings as "PrivacyOptOut".
/// </summary>
internal sealed class PrivacySetting : IPrivacySetting
{
    private const string OptOutSetting = "PrivacyOptOut";

    private readonly ISettings settings;

    public PrivacySetting(ISettings settings)
    {
        this.settings = settings;
    }

    public event EventHandler Changed;

    public bool OptedOut
    {
        get => settings.Read(OptOutSetting, false) is bool optedOut ? optedOut : bool.TryParse(settings.Read(OptOutSetting, false)?.ToString(), out var parsed) && parsed;
        set
        {
            settings.Write(OptOutSetting, value);
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}
