using System;

namespace Zaldaren.UserSettings;

/// <summary>
/// One setting of a settings record: how to read it, how to make the record with a new value,
/// and the label and description the settings dialog shows for it.
/// </summary>
internal sealed class SettingDefinition<TSettings, TValue> : ISettingDefinition<TSettings>
{
    private readonly Func<TSettings, TValue> getter;
    private readonly Func<TSettings, TValue, TSettings> setter;
    private readonly string displayName;
    private readonly string description;

    public SettingDefinition(string propertyName, Func<TSettings, TValue> getter, Func<TSettings, TValue, TSettings> setter, string displayName, string description)
    {
        PropertyName = propertyName;
        this.getter = getter;
        this.setter = setter;
        this.displayName = displayName;
        this.description = description;
    }

    public string? PropertyName { get; }

    public object? GetValue(TSettings settings) => getter(settings);

    public TSettings Update(TSettings settings, object? value) => setter(settings, (TValue)value!);

    public ISettingViewModel Create(TSettings current, TSettings defaults, bool isManaged) =>
        new SettingViewModel<TValue>(PropertyName!, displayName, description, getter(current), getter(defaults), isManaged);
}
