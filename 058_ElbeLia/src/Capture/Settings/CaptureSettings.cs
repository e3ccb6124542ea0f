/*
 * Exposes capture options as properties that read and write Workspace settings directly, each
 * under its own string key with a default used when nothing is stored. The instance keeps no state
 * of its own, so two CaptureSettings objects always see the same values. ToCache takes a snapshot
 * into a CaptureSettingsCache, and FromCache writes a snapshot back through the same setters. The
 * two copy the same thirteen properties, so a snapshot taken with ToCache and passed to FromCache
 * restores every value.
 */
using System;

using Zaldaren.Capture.Settings;
using Zaldaren.Design;
using Zaldaren.IO;

namespace ElbeLia.Capture.Settings;

[Serializable]
public sealed class CaptureSettings : ICaptureSettings, ICaptureSettingProperties
{
	#region ICaptureSettingProperties Properties

	/// <summary>
	/// Every getter asks Workspace for the key and falls back to the given default. A property's
	/// key, not its name, locates stored values, so renaming a key leaves earlier saved choices
	/// unread.
	/// </summary>
	public bool RecordSpeakers
	{
		get => Workspace.GetSetting("CaptureRecordSpeakers", true);
		set => Workspace.SetSetting("CaptureRecordSpeakers", value);
	}

	public bool RecordMicrophone
	{
		get => Workspace.GetSetting("CaptureRecordMicrophone", true);
		set => Workspace.SetSetting("CaptureRecordMicrophone", value);
	}

	public bool MoveWindowsToRecordingArea
	{
		get => Workspace.GetSetting("CaptureMoveWindowsToRecordingArea", false);
		set => Workspace.SetSetting("CaptureMoveWindowsToRecordingArea", value);
	}

	public bool ShowSystemTrayDuringRecording
	{
		// The key says Hide while the property says Show. Values already saved live under this
		// key, so it is kept as it stands.
		get => Workspace.GetSetting("CaptureHideSystemTrayDuringRecording", true);
		set => Workspace.SetSetting("CaptureHideSystemTrayDuringRecording", value);
	}

	public string WorkingFolder
	{
		// When no folder is stored, the default is computed again on each read rather than saved.
		get => Workspace.GetSetting("CaptureWorkingFolder", PathHelper.GetTempPath());
		set => Workspace.SetSetting("CaptureWorkingFolder", value);
	}

	public string SoundDeviceNameXP
	{
		get => Workspace.GetSetting("CaptureSoundDeviceNameXP", "");
		set => Workspace.SetSetting("CaptureSoundDeviceNameXP", value);
	}

	public int SoundDevice
	{
		get => Workspace.GetSetting("CaptureSoundDevice", 0);
		set => Workspace.SetSetting("CaptureSoundDevice", value);
	}

	public int SoundSource
	{
		get => Workspace.GetSetting("CaptureSoundSource", 0);
		set => Workspace.SetSetting("CaptureSoundSource", value);
	}

	public string VistaSoundDevice
	{
		get => Workspace.GetSetting("CaptureVistaSoundDevice", "");
		set => Workspace.SetSetting("CaptureVistaSoundDevice", value);
	}

	public int VistaMicrophoneID
	{
		// The key differs from the property name, so searches for the name in stored settings will
		// not find it.
		get => Workspace.GetSetting("CaptureVistaSoundSourceWaveID", 0);
		set => Workspace.SetSetting("CaptureVistaSoundSourceWaveID", value);
	}

	public string VistaPCSoundSourceName
	{
		get => Workspace.GetSetting("CaptureVistaPCSoundSource", "");
		set => Workspace.SetSetting("CaptureVistaPCSoundSource", value);
	}

	public string VistaMicSoundSourceName
	{
		get => Workspace.GetSetting("CaptureVistaMicSoundSource", "");
		set => Workspace.SetSetting("CaptureVistaMicSoundSource", value);
	}

	public SoundFormat SoundFormat
	{
		get => Workspace.GetSetting("CaptureSoundFormat", SoundFormat.WAVE_FORMAT_2M16);
		set => Workspace.SetSetting("CaptureSoundFormat", value);
	}

	#endregion

	#region Methods

	/// <summary>
	/// Each assignment writes through to Workspace at once, so a failure partway leaves the earlier
	/// properties already changed.
	/// </summary>
	public void FromCache(CaptureSettingsCache cache)
	{
		this.RecordSpeakers = cache.RecordSpeakers;
		this.RecordMicrophone = cache.RecordMicrophone;
		this.MoveWindowsToRecordingArea = cache.MoveWindowsToRecordingArea;
		this.ShowSystemTrayDuringRecording = cache.ShowSystemTrayDuringRecording;
		this.WorkingFolder = cache.WorkingFolder;
		this.SoundDeviceNameXP = cache.SoundDeviceNameXP;
		this.SoundDevice = cache.SoundDevice;
		this.SoundSource = cache.SoundSource;
		this.VistaSoundDevice = cache.VistaSoundDevice;
		this.VistaMicrophoneID = cache.VistaMicrophoneID;
		this.VistaPCSoundSourceName = cache.VistaPCSoundSourceName;
		this.VistaMicSoundSourceName = cache.VistaMicSoundSourceName;
		this.SoundFormat = cache.SoundFormat;
	}

	/// <summary>
	/// Reads each setting once into a detached copy, so later Workspace changes do not alter the
	/// returned cache.
	/// </summary>
	public CaptureSettingsCache ToCache()
	{
		return new CaptureSettingsCache {
			RecordSpeakers = this.RecordSpeakers,
			RecordMicrophone = this.RecordMicrophone,
			MoveWindowsToRecordingArea = this.MoveWindowsToRecordingArea,
			ShowSystemTrayDuringRecording = this.ShowSystemTrayDuringRecording,
			WorkingFolder = this.WorkingFolder,
			SoundDeviceNameXP = this.SoundDeviceNameXP,
			SoundDevice = this.SoundDevice,
			SoundSource = this.SoundSource,
			VistaSoundDevice = this.VistaSoundDevice,
			VistaMicrophoneID = this.VistaMicrophoneID,
			VistaPCSoundSourceName = this.VistaPCSoundSourceName,
			VistaMicSoundSourceName = this.VistaMicSoundSourceName,
			SoundFormat = this.SoundFormat
		};
	}

	#endregion
}
