/*
 * Typed setting property that keeps no value of its own. Each read and write goes straight to the
 * given environment settings under the stored property name, so two wrappers with the same name
 * see the same value.
 */
using Zaldaren.UserSettings.PropertyWrappers;

namespace Zaldaren.Windows.Forms.Configuration.PropertyWrappers
{
    internal sealed class WorkspaceSettingProperty<TProperty> : ISettingProperty<TProperty>
    {
        private readonly IEnvironmentSettings environmentSettings;
        private readonly string propertyName;
        private readonly TProperty defaultValue;

        internal WorkspaceSettingProperty(IEnvironmentSettings environmentSettings,
            string propertyName, TProperty defaultValue)
        {
            this.environmentSettings = environmentSettings;
            this.propertyName = propertyName;
            this.defaultValue = defaultValue;
        }

        public TProperty Value
        {
            // The default is handed to GetSetting on every read and is never written back by this
            // class.
            get => environmentSettings.GetSetting<TProperty>(propertyName, defaultValue);
            set => environmentSettings.SetSetting(propertyName, value);
        }
    }
}
