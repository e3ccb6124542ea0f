namespace Zaldaren.UserSettings.PropertyWrappers
{
    /// <summary>
    /// Runs an action with the old and new value after each write.
    /// </summary>
    internal sealed class PostSetSettingProperty<TProperty> : ISettingProperty<TProperty>
    {
        private readonly ISettingProperty<TProperty> property;
        private readonly SettingProperty.PostSetAction<TProperty> postSetAction;

        internal PostSetSettingProperty(ISettingProperty<TProperty> property, SettingProperty.PostSetAction<TProperty> postSetAction)
        {
            this.property = property;
            this.postSetAction = postSetAction;
        }

        public TProperty Value
        {
            get => property.Value;
            set
            {
                var oldValue = property.Value;
                property.Value = value;
                postSetAction(oldValue, value);
            }
        }
    }
}
