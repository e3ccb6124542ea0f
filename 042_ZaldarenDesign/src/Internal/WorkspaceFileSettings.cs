namespace Zaldaren.Design.Internal;

/// <summary>
/// The workspace's settings by name (content library usage, the triggers panel's view, the last
/// team slides folder, the translation export's defaults), kept in the program's settings file
/// through <see cref="Workspace"/>.
/// </summary>
internal sealed class WorkspaceFileSettings : Zaldaren.Model.IWorkspace
{
	public string GetFileSetting(string name, string defaultValue) => Workspace.GetSetting(name, defaultValue);

	public void SetFileSetting(string name, string value) => Workspace.SetSetting(name, value);
}
