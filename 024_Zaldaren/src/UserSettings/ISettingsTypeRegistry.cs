/*
 * Declares registration of a TSettings class under a section path string.
 */
namespace Zaldaren.UserSettings;

public interface ISettingsTypeRegistry
{
    void RegisterSettingsType<TSettings>(string sectionPath) where TSettings : class, new();
}
