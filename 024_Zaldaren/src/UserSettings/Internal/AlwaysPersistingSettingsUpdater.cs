/*
 * Hands each settings update function straight to the persistence object's SaveImmediate call, so
 * this updater keeps no state and adds no deferral or batching of its own.
 */
using System;

namespace Zaldaren.UserSettings.Internal
{
    public sealed class AlwaysPersistingSettingsUpdater : ISettingsUpdater
    {
        private readonly ISettingsPersistence _settingsPersistence;

        public AlwaysPersistingSettingsUpdater(ISettingsPersistence settingsPersistence)
        {
            _settingsPersistence = settingsPersistence;
        }

        public void UpdateSettings<TSettings>(Func<TSettings, TSettings> update)
            where TSettings : class, new()
        {
            _settingsPersistence.SaveImmediate(update);
        }
    }
}
