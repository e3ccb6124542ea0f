/*
 * Provides the stop, pause and screenshot hotkeys and their modifier keys as properties backed by
 * Workspace settings. Each getter reads the stored value as an int with a numeric default and
 * casts it to Keys. Key and modifiers are stored under separate keys, so a shortcut is the
 * combination of two settings.
 */
using System;
using System.Windows.Forms;

using Zaldaren.Capture.Settings;
using Zaldaren.Design;

namespace ElbeLia.Capture.Settings;

[Serializable]
public sealed class KeyboardShortcutSettings : IKeyboardShortcutSettings
{
	#region IKeyboardShortcutSettings Properties

	public Keys StopHotkey
	{
		// The defaults are plain integers cast to Keys, so changing a default means editing that
		// number.
		get => (Keys)Workspace.GetSetting<int>("CaptureStopHotKey", 27);
		set => Workspace.SetSetting("CaptureStopHotKey", value);
	}

	public Keys StopModifiers
	{
		get => (Keys)Workspace.GetSetting<int>("CaptureStopModifiers", 0);
		set => Workspace.SetSetting("CaptureStopModifiers", value);
	}

	public Keys PauseHotkey
	{
		get => (Keys)Workspace.GetSetting<int>("CapturePauseHotkey", 68);
		set => Workspace.SetSetting("CapturePauseHotkey", value);
	}

	public Keys PauseModifiers
	{
		get => (Keys)Workspace.GetSetting<int>("CapturePauseModifiers", 262144);
		set => Workspace.SetSetting("CapturePauseModifiers", value);
	}

	public Keys ScreenshotHotkey
	{
		get => (Keys)Workspace.GetSetting<int>("CaptureScreenshotHotkey", 44);
		set => Workspace.SetSetting("CaptureScreenshotHotkey", value);
	}

	public Keys ScreenshotModifiers
	{
		get => (Keys)Workspace.GetSetting<int>("CaptureScreenshotModifiers", 0);
		set => Workspace.SetSetting("CaptureScreenshotModifiers", value);
	}

	#endregion
}
