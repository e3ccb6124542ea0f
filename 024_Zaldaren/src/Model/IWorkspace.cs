namespace Zaldaren.Model;

/// <summary>
/// The settings of the open project's workspace, read and written by name.
/// </summary>
public interface IWorkspace
{
	string GetFileSetting(string name, string defaultValue);

	void SetFileSetting(string name, string value);
}
