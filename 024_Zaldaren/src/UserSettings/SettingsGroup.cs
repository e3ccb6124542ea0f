/*
 * Lists eight settings groups; General is the default zero value.
 */
namespace Zaldaren.UserSettings;

public enum SettingsGroup
{
    General,
    Authoring,
    AI,
    Privacy,
    Advanced,
    Updates,
    Developer,
    Workspace
}
