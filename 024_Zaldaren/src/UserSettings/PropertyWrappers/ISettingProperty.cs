namespace Zaldaren.UserSettings.PropertyWrappers
{
    /// <summary>
    /// One setting's value, read and written through whatever store backs it.
    /// </summary>
    public interface ISettingProperty<TProperty>
    {
        TProperty Value { get; set; }
    }
}
