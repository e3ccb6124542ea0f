/*
 * Declares string reads and object writes by key, and a separate Save call.
 */
namespace Zaldaren.UserSettings;

public interface IWorkspaceSettingsAccessor
{
    string? Read(string key);

    void Write(string key, object? value);

    void Save();
}
