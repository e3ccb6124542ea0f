/*
 * Declares a per-property setting contract over TSettings: read a value, return an updated
 * TSettings, and build an ISettingViewModel.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Zaldaren.UserSettings;

internal interface ISettingDefinition<TSettings>
{
    string? PropertyName { get; }
    object? GetValue(TSettings settings);
    TSettings Update(TSettings settings, object? value);
    ISettingViewModel Create(TSettings current, TSettings defaults, bool isManaged);
}
