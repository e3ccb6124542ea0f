/*
 * Factory that wraps a named workspace setting and its default value in a
 * WorkspaceSettingProperty, exposed as ISettingProperty.
 */
using Zaldaren.UserSettings.PropertyWrappers;

namespace Zaldaren.Windows.Forms.Configuration.PropertyWrappers;

internal static class WorkspaceSettingProperties
{
    internal static ISettingProperty<TProperty> FromWorkspace<TProperty>(IEnvironmentSettings environmentSettings, string name, TProperty defaultValue)
    {
        return new WorkspaceSettingProperty<TProperty>(environmentSettings, name, defaultValue);
    }
}
