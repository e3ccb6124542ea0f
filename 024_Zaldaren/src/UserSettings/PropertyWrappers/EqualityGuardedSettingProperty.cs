using System.Collections.Generic;

namespace Zaldaren.UserSettings.PropertyWrappers
{
    /// <summary>
    /// Skips a write whose value equals the current one.
    /// </summary>
    internal sealed class EqualityGuardedSettingProperty<TProperty> : ISettingProperty<TProperty>
    {
        private readonly ISettingProperty<TProperty> property;

        internal EqualityGuardedSettingProperty(ISettingProperty<TProperty> property)
        {
            this.property = property;
        }

        public TProperty Value
        {
            get => property.Value;
            set
            {
                if (!EqualityComparer<TProperty>.Default.Equals(property.Value, value))
                {
                    property.Value = value;
                }
            }
        }
    }
}
