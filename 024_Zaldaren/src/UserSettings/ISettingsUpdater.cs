/*
 * Declares updating a TSettings through a function that returns its new value.
 */
using System;

namespace Zaldaren.UserSettings;

public interface ISettingsUpdater
{
    void UpdateSettings<TSettings>(Func<TSettings, TSettings> update)
        where TSettings : class, new();
}
