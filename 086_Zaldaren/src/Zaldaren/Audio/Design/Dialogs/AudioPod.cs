/*
 * Runs a WinForms control that records from a wave-in device and plays, pauses, stops, imports,
 * saves and deletes one working audio file, reporting each step through parameterless notify
 * events. The Status setter is the hub: every assignment rewrites the bar text, resets position or
 * time, re-enables buttons and raises StatusChanged, so most actions just set Status. A recording
 * goes Record, then PrepareForRecording writing a header into the target wav, then a countdown and
 * WaveRecorder; StopAction stops it and pumps messages until recorder_OnRecordingDone closes the
 * file, raises EndRecording and reopens it through OpenFileInternal. Opened files may be converted
 * into temporary copies that are remembered in tempfiles and deleted on Dispose. The control also
 * acts as the conversion-progress sink, forwarding progress to its own events and using the bar as
 * a level meter while recording.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using Dalretro.Audio;
using Zaldaren.Audio.DataModel.Design;
using Zaldaren.Audio.Properties;
using Zaldaren.Audio.Interop;
using Zaldaren.IO;
using Zaldaren.Resources;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Audio.Design.Dialogs;

public partial class AudioPod : BaseUserControl, IAudioConversionProgress, IAudioEvents
{
	/// <summary>
	/// Set true only by recorder_OnRecordingDone after a recording reopens; OpenFileInternal resets
	/// it to false for every open.
	/// </summary>
	public bool CreateRecordingAsset { get; set; }

	/// <summary>
	/// Shared tooltip component; SetToopTips fills it at startup and NarrationButtonHint overwrites
	/// the narration entry.
	/// </summary>
	public readonly ToolTipEx buttonToolTips = new();

	/// <summary>
	/// Set by every constructor call and cleared by any Dispose; ModalInstance exposes it.
	/// </summary>
	private static AudioPod instance;

	/// <summary>
	/// Its FileName doubles as the "audio loaded" flag: HasAudio tests it, and ClosePlayer empties
	/// it to forget the audio.
	/// </summary>
	private Dalretro.Audio.Player player;

	/// <summary>
	/// Replaced by InitializeRecorder before each recording, so only the newest recorder has
	/// OnRecordingDone wired.
	/// </summary>
	private WaveRecorder recorder;

	/// <summary>
	/// Polls the playback position every 50 ms; it runs only while Status is Playing.
	/// </summary>
	private readonly System.Windows.Forms.Timer timer;

	/// <summary>
	/// Blocks a second Record while the first is still in its awaited countdown; cleared in
	/// Record's finally.
	/// </summary>
	private bool recordingQueued;

	private AudioStatus audiostatus;

	private UiLayOut uilayout;

	private SimpleMode simplemodequality;

	private bool narrationbuttonvisible;

	private bool settingsbuttonvisible;

	private bool librarybuttonvisible;

	private IAudioProperties recordingproperties;

	/// <summary>
	/// Counter behind ResetStep, Step and GetStep; nothing else in this class reads it.
	/// </summary>
	private int step;

	public event AudioNotifyEvent SettingsClick;

	public event AudioNotifyEvent AudioChanged;

	public event AudioNotifyEvent AudioDeleted;

	public event AudioNotifyEvent StartRecording;

	public event AudioNotifyEvent EndRecording;

	public event AudioNotifyEvent LibraryClick;

	public event AudioNotifyEvent NarrationClick;

	public event AudioNotifyEvent EndConvert;

	public event AudioNotifyEvent StartPlay;

	public event AudioNotifyEvent EndPlay;

	public event AudioNotifyEvent EditAudioClick;

	public event AudioNotifyEvent StatusChanged;

	public event AudioNotifyEvent OpenClick;

	/// <summary>
	/// Fresh temp wav path from the constructor and RemoveAudio; it is the working file whenever
	/// loadedfilename is empty.
	/// </summary>
	private string tempfilename = string.Empty;

	/// <summary>
	/// Path of the last successfully opened file, possibly a converted copy; empty means nothing
	/// has been opened since the last recording started or removal.
	/// </summary>
	private string loadedfilename = string.Empty;

	private bool editbuttonvisible = true;

	private bool openbuttonvisible = true;

	/// <summary>
	/// Paths deleted by DeleteTempFiles: converted copies from OpenFileInternal and temp files that
	/// could not be deleted when first dropped.
	/// </summary>
	internal ArrayList tempfiles = new();

	/// <summary>
	/// Target of the current recording: RecordingProperties.Filename when set, otherwise a new temp
	/// wav.
	/// </summary>
	internal string recordingtempfilename = string.Empty;

	private string validfiletypes = AudioDefaultsSettings.AudioOpenFilter;

	private string openfilter = AudioDefaultsSettings.FilterAllAudio;

	public static AudioPod ModalInstance => instance;

	public Frequencies Frequency { get; set; }

	public EncodingBitrates Bitrate { get; set; }

	public Channels Channels { get; set; }

	public string LoadedFileName => loadedfilename;

	public Color ProgressTintColor
	{
		get
		{
			return smoothProgressBar.ColorBarCenter;
		}
		set
		{
			smoothProgressBar.ColorBarCenter = value;
		}
	}

	/// <summary>
	/// Assigning runs every side effect even when the value is unchanged. Order matters: text
	/// first, then the per-state work (None zeroes time and bar, Recording raises StartRecording,
	/// Ready zeroes the bar and shows the full duration), then button states, and StatusChanged
	/// last so its handlers see the finished UI.
	/// </summary>
	public AudioStatus Status
	{
		get
		{
			return audiostatus;
		}
		set
		{
			audiostatus = value;
			UpdateProgressBarText();
			switch (audiostatus)
			{
			case AudioStatus.None:
				UpdateTimeInfo(0L);
				smoothProgressBar.Position = 0;
				break;
			case AudioStatus.Recording:
				if (this.StartRecording != null)
				{
					this.StartRecording();
				}
				break;
			case AudioStatus.Ready:
				smoothProgressBar.Position = 0;
				if (player != null)
				{
					UpdateTimeInfo(DurationInMs);
				}
				break;
			case AudioStatus.Saving:
				break;
			}
			UpdateButtons();
			if (this.StatusChanged != null)
			{
				this.StatusChanged();
			}
		}
	}

	public bool ShowMilliSeconds { get; set; }

	public bool ShowOpenProgress { get; set; }

	public bool ShowConvertProgress { get; set; }

	public bool IsPlaying => Status == AudioStatus.Playing;

	/// <summary>
	/// Relayouts only on a real change, unlike the visibility setters below, which relayout on
	/// every assignment.
	/// </summary>
	public UiLayOut Uilayout
	{
		get
		{
			return uilayout;
		}
		set
		{
			if (uilayout != value)
			{
				uilayout = value;
				ChangeUiLayOut();
			}
		}
	}

	public string LastDir { get; set; }

	public string InitialDir { get; set; }

	/// <summary>
	/// The zero value leaves Bitrate and Frequency as they are; Web or Cdrom overwrite both from
	/// AudioDefaults.
	/// </summary>
	public SimpleMode SimpleModeQuality
	{
		get
		{
			return simplemodequality;
		}
		set
		{
			simplemodequality = value;
			if (simplemodequality != 0)
			{
				UpdateSimpleModeQuality();
			}
		}
	}

	public bool NarrationButtonVisible
	{
		get
		{
			return narrationbuttonvisible;
		}
		set
		{
			narrationbuttonvisible = value;
			ChangeUiLayOut();
		}
	}

	public string NarrationButtonHint
	{
		set
		{
			buttonToolTips.SetToolTip(narrationbutton, value);
		}
	}

	public bool EditButtonVisible
	{
		get
		{
			return editbuttonvisible;
		}
		set
		{
			editbuttonvisible = value;
			ChangeUiLayOut();
		}
	}

	public bool ShowConfirmations { get; set; }

	public bool OpenButtonVisible
	{
		get
		{
			return openbuttonvisible;
		}
		set
		{
			openbuttonvisible = value;
			ChangeUiLayOut();
		}
	}

	public bool SettingsButtonVisible
	{
		get
		{
			return settingsbuttonvisible;
		}
		set
		{
			settingsbuttonvisible = value;
			ChangeUiLayOut();
		}
	}

	public bool LibraryButtonVisible
	{
		get
		{
			return librarybuttonvisible;
		}
		set
		{
			librarybuttonvisible = value;
			ChangeUiLayOut();
		}
	}

	public virtual bool ConfirmOverwrite { get; set; }

	/// <summary>
	/// The getter creates default properties on first read, so it never hands back null unless null
	/// was assigned.
	/// </summary>
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public IAudioProperties RecordingProperties
	{
		get
		{
			return recordingproperties ?? (recordingproperties = AudioProperties.Create());
		}
		set
		{
			recordingproperties = value;
		}
	}

	public string TempFolder { get; set; }

	/// <summary>
	/// Same path as GetWorkingWav: the loaded file, or the temp wav when nothing is loaded.
	/// </summary>
	public string Filename => GetWorkingWav;

	public string ValidFileTypes
	{
		get
		{
			return validfiletypes;
		}
		set
		{
			validfiletypes = value;
		}
	}

	public string OpenFilter
	{
		get
		{
			return openfilter;
		}
		set
		{
			openfilter = value;
		}
	}

	public string OriginalFileName { get; set; }

	/// <summary>
	/// Reads the length from the working file on each call; 0 comes back only when player is null,
	/// not when nothing is loaded.
	/// </summary>
	private int DurationInMs
	{
		get
		{
			if (player == null)
			{
				return 0;
			}
			return AudioConversion.GetDurationInMs(GetWorkingWav);
		}
	}

	/// <summary>
	/// Player, timer and recorder are created before InitializeComponent, but InitializeAudio must
	/// follow it because setting Status to None calls UpdateButtons on the buttons it creates.
	/// </summary>
	public AudioPod()
	{
		instance = this;
		Channels = Channels.Mono;
		Bitrate = AudioDefaults.webBitrate;
		Frequency = AudioDefaults.webFrequency;
		ShowConfirmations = true;
		InitialDir = string.Empty;
		LastDir = string.Empty;
		ShowConvertProgress = true;
		timer = new System.Windows.Forms.Timer
		{
			Interval = 50
		};
		timer.Tick += TimerTick;
		player = new Dalretro.Audio.Player();
		InitializeRecorder();
		InitializeComponent();
		InitializeAudio();
		// Runs after InitializeComponent so the ButtonEx children already exist in Controls.
		SetButtonStyles();
		recordbutton.IsRecordButton = true;
		smoothProgressBar.TextShadow = false;
		// Clicking the bar seeks while playing.
		smoothProgressBar.MouseDown += ProgressBarMouseDown;
		tempfilename = GetTempFileWithExt(AudioDefaultsSettings.FileExtentionWav);
	}

	/// <summary>
	/// The player is closed before it is disposed. Temp files that resist deletion are queued, then
	/// DeleteTempFiles retries every queued path once more.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		instance = null;
		if (disposing)
		{
			if (player != null)
			{
				ClosePlayer();
				player.Dispose();
				player = null;
			}
			if (recorder != null)
			{
				recorder.Dispose();
				recorder = null;
			}
			if (!FileHelper.TryDelete(recordingtempfilename))
			{
				tempfiles.Add(recordingtempfilename);
			}
			if (!FileHelper.TryDelete(tempfilename))
			{
				tempfiles.Add(tempfilename);
			}
			DeleteTempFiles();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Ignores each TryDelete result and keeps the list, so a later call retries the same paths.
	/// </summary>
	public void DeleteTempFiles()
	{
		foreach (object tempfile in tempfiles)
		{
			FileHelper.TryDelete((string)tempfile);
		}
	}

	/// <summary>
	/// Drops the recording path without deleting the file, so later cleanup no longer refers to it.
	/// </summary>
	public void ClearRecordingTemp()
	{
		recordingtempfilename = string.Empty;
	}

	/// <summary>
	/// Copies the working file to properties.Filename unless the working file is missing or already
	/// is that path. An mp3 working file is not copied; properties is pointed at it instead. The
	/// target is deleted first because the two-argument File.Copy refuses to overwrite an existing
	/// file.
	/// </summary>
	public void SaveAs(IAudioProperties properties)
	{
		string filename = Filename;
		if (!File.Exists(filename) || filename == properties.Filename)
		{
			return;
		}
		string extension = Path.GetExtension(filename);
		if (extension != null && extension.ToLowerInvariant() == AudioDefaultsSettings.FileExtentionMp3)
		{
			properties.Filename = filename;
			return;
		}
		FileHelper.TryDelete(properties.Filename);
		File.Copy(filename, properties.Filename);
	}

	public string RecordedFileName => tempfilename;

	/// <summary>
	/// With TempFolder set, the name is a braced GUID plus the extension and no file is created.
	/// Otherwise Path.GetTempFileName creates an empty .tmp file; its name takes the new extension
	/// (tmpAB12.tmp becomes tmpAB12 with that extension) and the .tmp is deleted, so the returned
	/// path does not exist yet.
	/// </summary>
	public string GetTempFileWithExt(string extention)
	{
		if (!string.IsNullOrEmpty(TempFolder))
		{
			return Path.Combine(TempFolder, Guid.NewGuid().ToString("B") + extention);
		}
		string tempFileName = Path.GetTempFileName();
		string text = Path.ChangeExtension(tempFileName, extention);
		FileHelper.TryDelete(tempFileName);
		return text;
	}

	private void SetButtonStyles()
	{
		for (int i = 0; i < base.Controls.Count; i++)
		{
			if (base.Controls[i] is ButtonEx)
			{
				(base.Controls[i] as ButtonEx).AllowDown = false;
			}
		}
	}

	private void stopRecordingButton_Click(object sender, System.EventArgs e)
	{
		StopAction();
	}

	/// <summary>
	/// UpdateSizes runs first to set visibility and bar width, then positions are set. Record and
	/// stopRecording share one slot, as do play and pause, because UpdateButtons shows only one of
	/// each pair. ButtonsLeft packs optional buttons left to right before the bar; ButtonsBottom
	/// puts the bar on top and the transport row at y 65.
	/// </summary>
	private void ChangeUiLayOut()
	{
		UpdateSizes();
		int buttonTop = 3;
		switch (uilayout)
		{
		case UiLayOut.ButtonsLeft:
		{
			base.Height = recordbutton.Height + 6;
			recordbutton.Left = 8;
			recordbutton.Top = buttonTop;
			stopRecordingButton.Left = 8;
			stopRecordingButton.Top = buttonTop;
			stopbutton.Left = recordbutton.Right + 1;
			stopbutton.Top = buttonTop;
			playbutton.Left = stopbutton.Right + 1;
			playbutton.Top = buttonTop;
			pausebutton.Left = stopbutton.Right + 1;
			pausebutton.Top = buttonTop;
			deletebutton.Left = playbutton.Right + 1;
			deletebutton.Top = buttonTop;
			// A 10 px gap separates the transport group from the optional buttons, which then pack
			// 1 px apart.
			int nextLeft = deletebutton.Right + 10;
			if (EditButtonVisible)
			{
				editbutton.Left = nextLeft;
				editbutton.Top = buttonTop;
				nextLeft = editbutton.Right + 1;
			}
			if (NarrationButtonVisible)
			{
				narrationbutton.Left = nextLeft;
				narrationbutton.Top = buttonTop;
				nextLeft = narrationbutton.Right + 1;
			}
			if (OpenButtonVisible)
			{
				openbutton.Left = nextLeft;
				openbutton.Top = buttonTop;
				nextLeft = openbutton.Right + 1;
			}
			// Example: deletebutton.Right 120 and only a 32 px edit button visible gives edit at
			// 130, nextLeft 163 and the bar at 167.
			smoothProgressBar.Left = nextLeft + 4;
			smoothProgressBar.Top = buttonTop + 1;
			// The library button always goes right after the bar, even when hidden; settings
			// follows it only when library is visible, otherwise settings sits 4 px after the bar.
			librarybutton.Left = smoothProgressBar.Right + 1;
			librarybutton.Top = buttonTop;
			if (LibraryButtonVisible)
			{
				settingsbutton.Left = librarybutton.Right + 1;
				settingsbutton.Top = buttonTop;
			}
			else
			{
				settingsbutton.Left = smoothProgressBar.Right + 4;
				settingsbutton.Top = buttonTop;
			}
			break;
		}
		case UiLayOut.ButtonsBottom:
		{
			base.Height = 119;
			smoothProgressBar.Location = new Point(18, 28);
			recordbutton.Location = new Point(16, 65);
			stopRecordingButton.Location = new Point(recordbutton.Left, 65);
			stopbutton.Location = new Point(recordbutton.Right + 4, 65);
			playbutton.Location = new Point(stopbutton.Right + 4, 65);
			pausebutton.Location = new Point(stopbutton.Right + 4, 65);
			deletebutton.Location = new Point(playbutton.Right + 4, 65);
			// Optional buttons are placed right to left starting 24 px before the bar's right
			// edge. Example: width 465 gives a bar width of 429, right edge 447, so settings lands
			// at 423 and each next button steps left by its width plus 4.
			int nextLeft = smoothProgressBar.Right - 24;
			if (SettingsButtonVisible)
			{
				settingsbutton.Location = new Point(nextLeft, 65);
				nextLeft = nextLeft - settingsbutton.Width - 4;
			}
			if (LibraryButtonVisible)
			{
				librarybutton.Location = new Point(nextLeft, 65);
				nextLeft = nextLeft - librarybutton.Width - 4;
			}
			if (OpenButtonVisible)
			{
				openbutton.Location = new Point(nextLeft, 65);
				nextLeft = nextLeft - openbutton.Width - 4;
			}
			if (NarrationButtonVisible)
			{
				narrationbutton.Location = new Point(nextLeft, 65);
				nextLeft = nextLeft - narrationbutton.Width - 4;
			}
			if (EditButtonVisible)
			{
				editbutton.Location = new Point(nextLeft, 65);
			}
			break;
		}
		}
	}

	/// <summary>
	/// Delays are in milliseconds; text comes from the localized resources.
	/// </summary>
	private void SetToopTips()
	{
		buttonToolTips.AutoPopDelay = 5000;
		buttonToolTips.InitialDelay = 1000;
		buttonToolTips.ReshowDelay = 500;
		buttonToolTips.ShowAlways = false;
		buttonToolTips.SetToolTip(recordbutton, Audio.Properties.Resources.TooltipRecord);
		buttonToolTips.SetToolTip(stopRecordingButton, Audio.Properties.Resources.TooltipStopRecording);
		buttonToolTips.SetToolTip(playbutton, Audio.Properties.Resources.TooltipPlay);
		buttonToolTips.SetToolTip(pausebutton, Audio.Properties.Resources.TooltipPause);
		buttonToolTips.SetToolTip(stopbutton, Audio.Properties.Resources.TooltipRewind);
		buttonToolTips.SetToolTip(deletebutton, Audio.Properties.Resources.TooltipRemoveDelete);
		buttonToolTips.SetToolTip(editbutton, Audio.Properties.Resources.TooltipEditAudio);
		buttonToolTips.SetToolTip(openbutton, Audio.Properties.Resources.TooltipImportAudioFile);
		buttonToolTips.SetToolTip(narrationbutton, Audio.Properties.Resources.TooltipNarrationScript);
		buttonToolTips.SetToolTip(settingsbutton, Audio.Properties.Resources.TooltipSettings);
		buttonToolTips.SetToolTip(librarybutton, Audio.Properties.Resources.TooltipLibrary);
	}

	private void SetButtonImages()
	{
		recordbutton.Image = StockResources.GetImage(StockImages.AudioRecord22X22);
		stopRecordingButton.Image = StockResources.GetImage(StockImages.AudioStop22X22);
		stopbutton.Image = StockResources.GetImage(StockImages.AudioStop22X22);
		narrationbutton.Image = StockResources.GetImage(StockImages.AudioNarration22x22);
		openbutton.Image = StockResources.GetImage(StockImages.AudioImport22X22);
		settingsbutton.Image = StockResources.GetImage(StockImages.Options);
		deletebutton.Image = StockResources.GetImage(StockImages.AudioDelete22X22);
		editbutton.Image = StockResources.GetImage(StockImages.AudioEdit22X22);
		librarybutton.Image = StockResources.GetImage(StockImages.AudioLibrary22x22);
		pausebutton.Image = StockResources.GetImage(StockImages.AudioPause22X22);
		playbutton.Image = StockResources.GetImage(StockImages.AudioPlay22X22);
	}

	/// <summary>
	/// Calls from another thread re-invoke on the control's thread. Record, open, settings and
	/// library stay off during Playing, Recording or Saving; play, pause, delete and edit also need
	/// HasAudio; play and pause swap visibility on Playing; stop is enabled only when Playing or
	/// Paused. Each Button child is then refreshed.
	/// </summary>
	private void UpdateButtons()
	{
		if (base.InvokeRequired)
		{
			Invoke(new AudioNotifyEvent(UpdateButtons));
			return;
		}
		recordbutton.Enabled = Status != AudioStatus.Playing && Status != AudioStatus.Recording && Status != AudioStatus.Saving;
		recordbutton.Visible = Status != AudioStatus.Recording;
		stopRecordingButton.Enabled = Status == AudioStatus.Recording;
		stopRecordingButton.Visible = Status == AudioStatus.Recording;
		playbutton.Enabled = HasAudio && Status != AudioStatus.Recording && Status != AudioStatus.Saving;
		playbutton.Visible = Status != AudioStatus.Playing;
		pausebutton.Enabled = HasAudio && Status != AudioStatus.Recording && Status != AudioStatus.Saving;
		pausebutton.Visible = Status == AudioStatus.Playing;
		stopbutton.Enabled = Status == AudioStatus.Playing || (Status == AudioStatus.Paused && Status != AudioStatus.Saving);
		openbutton.Enabled = Status != AudioStatus.Playing && Status != AudioStatus.Recording && Status != AudioStatus.Saving;
		narrationbutton.Enabled = true;
		settingsbutton.Enabled = Status != AudioStatus.Playing && Status != AudioStatus.Recording && Status != AudioStatus.Saving;
		librarybutton.Enabled = Status != AudioStatus.Playing && Status != AudioStatus.Recording && Status != AudioStatus.Saving;
		deletebutton.Enabled = HasAudio && Status != AudioStatus.Playing && Status != AudioStatus.Recording && Status != AudioStatus.Saving;
		editbutton.Enabled = HasAudio && Status != AudioStatus.Playing && Status != AudioStatus.Recording && Status != AudioStatus.Saving;
		for (int i = 0; i < base.Controls.Count; i++)
		{
			if (base.Controls[i] is Button)
			{
				base.Controls[i].Refresh();
			}
		}
	}

	/// <summary>
	/// True when a player exists and its FileName is non-empty; ClosePlayer makes it false.
	/// </summary>
	private bool HasAudio => player != null && player.FileName.Length != 0;

	private void UpdateSimpleModeQuality()
	{
		switch (simplemodequality)
		{
		case SimpleMode.Web:
			Bitrate = AudioDefaults.webBitrate;
			Frequency = AudioDefaults.webFrequency;
			break;
		case SimpleMode.Cdrom:
			Bitrate = AudioDefaults.cdRomBitrate;
			Frequency = AudioDefaults.cdRomFrequency;
			break;
		}
	}

	protected virtual void UpdateProgressBarText()
	{
		smoothProgressBar.Text = string.Empty;
		switch (Status)
		{
		case AudioStatus.None:
			smoothProgressBar.TextLeft = Audio.Properties.Resources.StatusNoAudio;
			break;
		case AudioStatus.Playing:
			smoothProgressBar.TextLeft = Audio.Properties.Resources.StatusPlaying;
			break;
		case AudioStatus.Recording:
			smoothProgressBar.TextLeft = Audio.Properties.Resources.StatusRecording;
			break;
		case AudioStatus.Paused:
			smoothProgressBar.TextLeft = Audio.Properties.Resources.StatusPaused;
			break;
		case AudioStatus.Ready:
			smoothProgressBar.TextLeft = Audio.Properties.Resources.StatusReady;
			break;
		case AudioStatus.Saving:
			smoothProgressBar.TextLeft = Audio.Properties.Resources.StatusSaving;
			break;
		}
	}

	public bool ConfirmOverwriteAudio()
	{
		return Confirm(Audio.Properties.Resources.ConfirmOverwriteAudio);
	}

	/// <summary>
	/// Returns true without asking when confirmations are off, when a previous don't-ask-again was
	/// ticked, or when nothing is loaded. Otherwise a Yes/No box is shown; its checkbox state is
	/// stored in ConfirmOverwrite, so a tick silences later prompts, delete prompts included, even
	/// if this answer was No.
	/// </summary>
	private bool Confirm(string text)
	{
		if (!ShowConfirmations)
		{
			return true;
		}
		if (ConfirmOverwrite)
		{
			return true;
		}
		bool result = true;
		if (HasAudio)
		{
			bool ok = false;
			if (MessageBoxEx.Show(text, Audio.Properties.Resources.DialogTitleConfirmation, MessageBoxButtons.YesNo, MessageBoxIcon.Question, ref ok, Zaldaren.Resources.Properties.Resources.DontAskAgain) == DialogResult.No)
			{
				result = false;
			}
			ConfirmOverwrite = ok;
		}
		return result;
	}

	/// <summary>
	/// Releases the player's hold on the file and deletes the previous recording before choosing
	/// the new target. Folder creation errors are swallowed; opening the stream then reports the
	/// failure. The header is written with a 1000-byte placeholder data size and data starting at
	/// byte 44, the length of a canonical wav header.
	/// </summary>
	private void PrepareForRecording()
	{
		player.Close();
		DeleteRecordingTemp();
		// Reading the property forces lazy creation, so recordingproperties is non-null from here
		// on.
		recordingproperties = RecordingProperties;
		if (recordingproperties != null && recordingproperties.Filename.Length != 0)
		{
			recordingtempfilename = RecordingProperties.Filename;
		}
		else
		{
			recordingtempfilename = GetTempFileWithExt(AudioDefaultsSettings.FileExtentionWav);
		}
		string directoryName = Path.GetDirectoryName(recordingtempfilename);
		if (directoryName != null && !Directory.Exists(directoryName))
		{
			try
			{
				Directory.CreateDirectory(directoryName);
			}
			catch
			{
			}
		}
		FileStream fileStream = null;
		try
		{
			fileStream = new FileStream(recordingtempfilename, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
			BinaryWriter binaryWriter = new BinaryWriter(fileStream);
			if (recordingproperties != null)
			{
				recordingproperties.Filename = recordingtempfilename;
				recordingproperties.DataSize = 1000u;
				recordingproperties.DataStartingPoint = 44u;
				WorkingFile.WriteWaveHeader(binaryWriter, recordingproperties);
			}
			binaryWriter.Close();
		}
		finally
		{
			fileStream?.Close();
		}
	}

	/// <summary>
	/// Confirmation comes before the re-entry check. Closing the player, setting None and clearing
	/// loadedfilename make the working file revert to tempfilename. The bar range becomes 0 to 255
	/// for the level meter fed by NowBuffer. With no input device it returns early, and the finally
	/// still clears recordingQueued.
	/// </summary>
	private async Task Record()
	{
		if (!ConfirmOverwriteAudio() || recordingQueued)
		{
			return;
		}
		try
		{
			recordingQueued = true;
			ClosePlayer();
			Status = AudioStatus.None;
			loadedfilename = string.Empty;
			PrepareForRecording();
			smoothProgressBar.Minimum = 0;
			smoothProgressBar.Maximum = 255;
			if (WinMmWrapper.waveInGetNumDevs() == 0)
			{
				MessageBoxEx.ShowInformation(Audio.Properties.Resources.NoRecordingDeviceFound);
				return;
			}
			InitializeRecorder();
			smoothProgressBar.TextRight = string.Empty;
			// The loop runs for i = 1 and 2, showing two seconds then one second, each followed by
			// a one-second await, so recording starts about two seconds later.
			for (int i = 1; i < 3; i++)
			{
				smoothProgressBar.TextLeft = 3 - i == 1 ? Audio.Properties.Resources.StartRecordingInOneSecond : string.Format(Audio.Properties.Resources.StartRecordingInXSeconds, 3 - i);
				Application.DoEvents();
				await Task.Delay(TimeSpan.FromSeconds(1.0)).ConfigureAwait(continueOnCapturedContext: true);
			}
			// Status becomes Recording only if the recorder accepts the properties; otherwise it
			// stays None.
			if (recorder.Record(recordingproperties))
			{
				Status = AudioStatus.Recording;
			}
		}
		finally
		{
			recordingQueued = false;
		}
	}

	/// <summary>
	/// Deletes the previous recording's file and forgets its path.
	/// </summary>
	private void DeleteRecordingTemp()
	{
		FileHelper.TryDelete(recordingtempfilename);
		recordingtempfilename = string.Empty;
	}

	/// <summary>
	/// The timer is stopped first so TimerTick cannot re-enter StopAction. Whatever the prior
	/// state, it ends with the bar at 0 and Status Ready.
	/// </summary>
	private void StopAction()
	{
		timer.Enabled = false;
		switch (Status)
		{
		case AudioStatus.Recording:
		{
			// Messages are pumped until the recorder has raised OnRecordingDone, whose handler
			// finishes the file and opens it.
			var recordingEnded = false;
			AudioNotifyEvent ended = () => recordingEnded = true;
			EndRecording += ended;
			recorder.Stop();
			while (!recordingEnded)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(10);
			}
			EndRecording -= ended;
			break;
		}
		case AudioStatus.Playing:
		case AudioStatus.Paused:
		{
			// A result of 0 raises EndPlay; 263 is passed over without a message; any other code
			// is shown as text.
			int num = player.Stop();
			if (num == 0)
			{
				if (this.EndPlay != null)
				{
					this.EndPlay();
				}
			}
			else if (num != 263)
			{
				MessageBox.Show(Dalretro.Audio.Player.GetErrorString(num));
			}
			break;
		}
		}
		smoothProgressBar.Position = 0;
		Status = AudioStatus.Ready;
	}

	/// <summary>
	/// Returns at once if the control is already disposed. EndRecording is raised before reopening,
	/// which ends StopAction's wait loop. OpenFile can replace recordingtempfilename with a
	/// converted path. CreateRecordingAsset is set after the open because OpenFileInternal clears
	/// it.
	/// </summary>
	private void recorder_OnRecordingDone()
	{
		if (recorder == null || player == null)
		{
			return;
		}
		if (base.InvokeRequired)
		{
			Invoke(new AudioNotifyEvent(recorder_OnRecordingDone));
			return;
		}
		recorder.CloseFile();
		this.EndRecording?.Invoke();
		System.Threading.Thread.Sleep(100);
		if (OpenFile(ref recordingtempfilename))
		{
			CreateRecordingAsset = true;
			smoothProgressBar.Position = 0;
			Status = AudioStatus.Ready;
			if (this.AudioChanged != null)
			{
				this.AudioChanged();
			}
		}
	}

	/// <summary>
	/// The loaded file wins; the temp wav is used only when loadedfilename is empty.
	/// </summary>
	private string GetWorkingWav
	{
		get
		{
			if (loadedfilename.Length == 0)
			{
				return tempfilename;
			}
			return loadedfilename;
		}
	}

	/// <summary>
	/// Playing pauses, Paused resumes, and any other state starts playback from the player's
	/// current file. The timer runs only while playing. A non-zero player code leaves Status
	/// unchanged and is shown in a message box.
	/// </summary>
	private void Play()
	{
		int num;
		switch (Status)
		{
		case AudioStatus.Playing:
			num = player.Pause();
			if (num == 0)
			{
				Status = AudioStatus.Paused;
				timer.Enabled = false;
			}
			break;
		case AudioStatus.Paused:
			num = player.Resume();
			if (num == 0)
			{
				Status = AudioStatus.Playing;
				timer.Enabled = true;
				if (this.StartPlay != null)
				{
					this.StartPlay();
				}
			}
			break;
		default:
			num = player.Play();
			if (num == 0)
			{
				Status = AudioStatus.Playing;
				timer.Enabled = true;
				if (this.StartPlay != null)
				{
					this.StartPlay();
				}
			}
			break;
		}
		if (num != 0)
		{
			MessageBox.Show(Dalretro.Audio.Player.GetErrorString(num));
		}
	}

	private void EditbuttonClick(object sender, System.EventArgs e)
	{
		if (this.EditAudioClick != null)
		{
			this.EditAudioClick();
		}
	}

	/// <summary>
	/// Awaits Record so its continuations resume on the UI thread.
	/// </summary>
	private async void RecordbuttonClick(object sender, System.EventArgs e)
	{
		await Record().ConfigureAwait(continueOnCapturedContext: true);
	}

	private void StopbuttonClick(object sender, System.EventArgs e)
	{
		StopAction();
	}

	private void PlaypausebuttonClick(object sender, System.EventArgs e)
	{
		Play();
	}

	/// <summary>
	/// Shows zero time when nothing is loaded and not recording; ShowMilliSeconds picks three or
	/// two digits.
	/// </summary>
	private void UpdateTimeInfo(long milliseconds)
	{
		if (Status != AudioStatus.Recording && !HasAudio)
		{
			smoothProgressBar.TextRight = AudioHelper.TimeToString(0L, ShowMilliSeconds ? AudioHelper.MillisecondDigitCount.Three : AudioHelper.MillisecondDigitCount.Two);
		}
		else
		{
			smoothProgressBar.TextRight = AudioHelper.TimeToString(milliseconds, ShowMilliSeconds ? AudioHelper.MillisecondDigitCount.Three : AudioHelper.MillisecondDigitCount.Two);
		}
	}

	/// <summary>
	/// Cancelling keeps the dialog open so another file can be chosen.
	/// </summary>
	private void filedialog_FileOk(object sender, CancelEventArgs e)
	{
		OpenFileDialog fileDialog = null;
		if (sender is OpenFileDialog openFileDialog)
		{
			fileDialog = openFileDialog;
		}
		if (fileDialog != null && !new AudioFileInfo(fileDialog.FileName).Valid)
		{
			MessageBoxEx.ShowWarning(string.Format(Zaldaren.Resources.Properties.Resources.UnsupportedAudioX, Path.GetFileName(fileDialog.FileName)));
			e.Cancel = true;
		}
		else
		{
			e.Cancel = false;
		}
	}

	private void OpenbuttonClick(object sender, System.EventArgs e)
	{
		this.OpenClick?.Invoke();
	}

	/// <summary>
	/// Raises BeforeDialogOpened once and AfterDialogClosed once on each return path: cancel,
	/// invalid file, or after OpenFile. A successful pick also updates LastDir and InitialDir, so
	/// the next dialog starts there.
	/// </summary>
	public void OpenFileDialog()
	{
		using (OpenFileDialog fileDialog = new OpenFileDialog())
		{
			fileDialog.FileOk += filedialog_FileOk;
			fileDialog.Filter = (string.IsNullOrEmpty(OpenFilter) ? AudioDefaultsSettings.FilterMp3AndWav : OpenFilter);
			if (InitialDir.Length != 0)
			{
				fileDialog.InitialDirectory = InitialDir;
			}
			fileDialog.FilterIndex = 1;
			fileDialog.RestoreDirectory = true;
			OnBeforeDialogOpened();
			// If the dialog is cancelled, AfterDialogClosed is raised and this returns.
			if (Zaldaren.Windows.Forms.VisualStyles.Dialog.ShowDialog(fileDialog) != DialogResult.OK)
			{
				OnAfterDialogClosed();
				return;
			}
			LastDir = Path.GetDirectoryName(fileDialog.FileName);
			InitialDir = LastDir;
			string text = fileDialog.FileName;
			AudioFileInfo audioFileInfo = new AudioFileInfo(text);
			if (!audioFileInfo.Valid)
			{
				MessageBoxEx.ShowInformation(string.Format(Audio.Properties.Resources.XNotASupportedAudioFile, text));
				OnAfterDialogClosed();
				return;
			}
			OpenFile(text);
		}
		OnAfterDialogClosed();
	}

	/// <summary>
	/// Integer division truncates the click to a whole percent. Example: width 200, X 50 gives 25;
	/// with an 80000 ms file the seek is 25 * 80000 / 100 = 20000 ms.
	/// </summary>
	private void ProgressBarMouseDown(object sender, MouseEventArgs e)
	{
		if (HasAudio && Status == AudioStatus.Playing && player != null)
		{
			double num = e.X * 100 / smoothProgressBar.Size.Width;
			player.ChangePosition((int)(num * (double)DurationInMs) / 100);
		}
	}

	/// <summary>
	/// Converts the source to PCM wav in TempFolder at the current Frequency and does nothing if no
	/// output appears. The overwrite prompt comes after conversion. OriginalFileName is set back to
	/// the source path because OpenFileInternal recorded the converted one.
	/// </summary>
	public void OpenFile(string filePath)
	{
		using AudioProgress audioProgress = new AudioProgress();
		string text = audioProgress.ConvertFileToPcmWave(filePath, (int)Frequency, TempFolder, AudioStatusType.Loading);
		if (!File.Exists(text))
		{
			return;
		}
		if (ConfirmOverwriteAudio())
		{
			if (!OpenFile(ref text))
			{
				return;
			}
			OriginalFileName = filePath;
			this.AudioChanged?.Invoke();
		}
	}

	public bool OpenFile(ref string filename)
	{
		return OpenFile(ref filename, TempFolder);
	}

	/// <summary>
	/// A non-empty tempFolder replaces TempFolder for all later temp files, not just this open.
	/// </summary>
	public bool OpenFile(ref string filename, string tempFolder)
	{
		if (!string.IsNullOrEmpty(tempFolder))
		{
			TempFolder = tempFolder;
		}
		return OpenFileInternal(ref filename);
	}

	public bool IsRecording()
	{
		return Status == AudioStatus.Recording;
	}

	public void PlayPause()
	{
		Play();
	}

	public void Stop()
	{
		StopAction();
	}

	/// <summary>
	/// Returns 0 when nothing is loaded; otherwise reads the length from the working file.
	/// </summary>
	public int AudioLengthInMilliseconds()
	{
		if (!HasAudio)
		{
			return 0;
		}
		if (player == null)
		{
			return 0;
		}
		return DurationInMs;
	}

	/// <summary>
	/// False selects the zero mode, which keeps the current Bitrate and Frequency rather than
	/// resetting them.
	/// </summary>
	public void SimpleSettings(bool simple)
	{
		SimpleModeQuality = (simple ? SimpleMode.Web : default(SimpleMode));
	}

	public event AudioProgressEventHandler AudioProgressEvent;

	public event EventHandler BeforeDialogOpened;

	public event EventHandler AfterDialogClosed;

	private void OnBeforeDialogOpened()
	{
		if (this.BeforeDialogOpened != null)
		{
			this.BeforeDialogOpened(this, EventArgs.Empty);
		}
	}

	private void OnAfterDialogClosed()
	{
		if (this.AfterDialogClosed != null)
		{
			this.AfterDialogClosed(this, EventArgs.Empty);
		}
	}

	/// <summary>
	/// Uses the control's Frequency and Bitrate for the output.
	/// </summary>
	public bool Resample(string inFileName, string outFileName, IAudioConversionProgress progress)
	{
		return AudioConversion.Resample(inFileName, outFileName, Frequency, Bitrate, progress);
	}

	/// <summary>
	/// The output extension is forced to mp3. The encoder must exist even when the working file is
	/// already mp3, which is then copied as-is; otherwise it is encoded with Frequency and Bitrate,
	/// reporting progress to this control.
	/// </summary>
	private bool SaveAsMp3(string outFilename)
	{
		outFilename = Path.ChangeExtension(outFilename, AudioDefaultsSettings.FileExtentionMp3);
		if (!File.Exists(AudioDefaultsSettings.LameExeNameAndPath))
		{
			MessageBoxEx.Show(Audio.Properties.Resources.MpThreeEncoderNotFound);
			return false;
		}
		string workingWav = GetWorkingWav;
		string extension = Path.GetExtension(workingWav);
		if (extension != null && extension.ToLowerInvariant() == AudioDefaultsSettings.FileExtentionMp3)
		{
			File.Copy(workingWav, outFilename, overwrite: true);
			return File.Exists(outFilename);
		}
		return AudioConversion.Wav2Mp3(workingWav, outFilename, this, Frequency, Bitrate);
	}

	/// <summary>
	/// A wav source is copied with overwrite; any other source goes through the mp3-to-wav
	/// conversion.
	/// </summary>
	private bool SaveAsWav(string sourcefile, string destinationfile)
	{
		string extension = Path.GetExtension(sourcefile);
		if (extension != null && extension.ToLowerInvariant() == AudioDefaultsSettings.FileExtentionWav)
		{
			File.Copy(sourcefile, destinationfile, overwrite: true);
			return File.Exists(destinationfile);
		}
		return AudioConversion.Mp32Wav(sourcefile, destinationfile, this);
	}

	/// <summary>
	/// Saving disables the buttons for the duration. Success leaves Ready, failure restores the
	/// previous status. With nothing loaded, or an unmatched type, it returns false. For wav, the
	/// player is closed so the source can be read, and its FileName is restored in the finally.
	/// </summary>
	public bool SaveFileAs(string fileName, SaveAsType type)
	{
		bool result = false;
		AudioStatus status = Status;
		Status = AudioStatus.Saving;
		try
		{
			if (HasAudio)
			{
				switch (type)
				{
				case SaveAsType.SaMp3:
					result = SaveAsMp3(fileName);
					break;
				case SaveAsType.SaWav:
				{
					string text = string.Empty;
					try
					{
						if (HasAudio)
						{
							text = player.FileName;
							ClosePlayer();
						}
						result = SaveAsWav(text, fileName);
					}
					finally
					{
						if (text.Length != 0)
						{
							player.FileName = text;
						}
					}
					break;
				}
				}
			}
		}
		finally
		{
			Status = (result ? AudioStatus.Ready : status);
		}
		return result;
	}

	/// <summary>
	/// Emptying FileName is what makes HasAudio false.
	/// </summary>
	private void ClosePlayer()
	{
		if (player != null)
		{
			player.Close();
			player.FileName = string.Empty;
		}
	}

	public void CloseFile()
	{
		ClosePlayer();
		Status = AudioStatus.None;
	}

	/// <summary>
	/// Uses the delete confirmation. A fresh temp path replaces the old one, which is queued if it
	/// cannot be deleted. AudioDeleted handlers run before Status is set to None, so the buttons
	/// still show the old state.
	/// </summary>
	public void RemoveAudio()
	{
		if (!Confirm(Audio.Properties.Resources.ConfirmDeleteAudio))
		{
			return;
		}
		ClosePlayer();
		loadedfilename = string.Empty;
		if (!FileHelper.TryDelete(tempfilename))
		{
			tempfiles.Add(tempfilename);
		}
		tempfilename = GetTempFileWithExt(AudioDefaultsSettings.FileExtentionWav);
		OriginalFileName = null;
		this.AudioDeleted?.Invoke();
		Status = AudioStatus.None;
	}

	/// <summary>
	/// The settings dialog is shown after SettingsClick whether or not anything handled it.
	/// </summary>
	private void SettingsbuttonClick(object sender, System.EventArgs e)
	{
		if (this.SettingsClick != null)
		{
			this.SettingsClick();
		}
		AudioRecordingSettings.ShowAudioRecordingSettings(null, canchangerecordingsettings: true);
	}

	/// <summary>
	/// OriginalFileName is set to the incoming path even if the open then fails. WorkingFile.Open
	/// may replace filename with a converted copy, which is queued in tempfiles. The bar maximum
	/// becomes the duration in ms to match the positions from TimerTick. A failed open returns
	/// false with Status untouched; a missing file sets None.
	/// </summary>
	private bool OpenFileInternal(ref string filename)
	{
		bool result = false;
		OriginalFileName = filename;
		CreateRecordingAsset = false;
		string tempFilename = filename;
		if (File.Exists(filename))
		{
			WorkingFile workingFile = new WorkingFile();
			try
			{
				if (!workingFile.Open(ref filename, closeprogresswhendone: true, convertwav: true))
				{
					return false;
				}
			}
			finally
			{
				workingFile.Dispose();
			}
			if (tempFilename != filename)
			{
				tempfiles.Add(filename);
			}
			loadedfilename = filename;
			player.Close();
			smoothProgressBar.Maximum = AudioConversion.GetDurationInMs(filename);
			// The player is given the short form of the path.
			player.FileName = kernel32.GetShortPathName(filename, forceSlashes: false);
			result = true;
			Status = AudioStatus.Ready;
		}
		else
		{
			Status = AudioStatus.None;
		}
		UpdateButtons();
		return result;
	}

	/// <summary>
	/// The old recorder is stopped and disposed before it is replaced, so a stale instance cannot
	/// raise OnRecordingDone.
	/// </summary>
	private void InitializeRecorder()
	{
		if (recorder != null)
		{
			recorder.Stop();
			recorder.Dispose();
			recorder = null;
		}
		recorder = new WaveRecorder(this, false);
		recorder.OnRecordingDone += recorder_OnRecordingDone;
	}

	private void InitializeAudio()
	{
		Status = AudioStatus.None;
		SetButtonImages();
		SetToopTips();
	}

	private void DeletebuttonClick(object sender, System.EventArgs e)
	{
		RemoveAudio();
	}

	private void AudioControlResize(object sender, System.EventArgs e)
	{
		ChangeUiLayOut();
	}

	/// <summary>
	/// Applies the visibility flags. In ButtonsLeft, settings and library are pinned 8 px from the
	/// right edge and the bar fills the space before them. Example: width 465 with two 32 px
	/// buttons puts settings at 425 and library at 389, so a bar starting at 200 gets width 187.
	/// ButtonsBottom leaves 18 px on each side.
	/// </summary>
	private void UpdateSizes()
	{
		settingsbutton.Visible = SettingsButtonVisible;
		librarybutton.Visible = LibraryButtonVisible;
		editbutton.Visible = EditButtonVisible;
		narrationbutton.Visible = NarrationButtonVisible;
		openbutton.Visible = OpenButtonVisible;
		switch (Uilayout)
		{
		case UiLayOut.ButtonsLeft:
			smoothProgressBar.Top = openbutton.Top + 1;
			smoothProgressBar.Left = openbutton.Left + 4 + openbutton.Width;
			if (librarybutton.Visible && settingsbutton.Visible)
			{
				settingsbutton.Left = base.Width - settingsbutton.Width - 8;
				librarybutton.Left = settingsbutton.Left - librarybutton.Width - 4;
				smoothProgressBar.Width = librarybutton.Left - 2 - smoothProgressBar.Left;
			}
			else if (!librarybutton.Visible && settingsbutton.Visible)
			{
				settingsbutton.Left = base.Width - settingsbutton.Width - 8;
				smoothProgressBar.Width = settingsbutton.Left - 2 - smoothProgressBar.Left;
			}
			else if (librarybutton.Visible && !settingsbutton.Visible)
			{
				librarybutton.Left = base.Width - librarybutton.Width - 8;
				smoothProgressBar.Width = librarybutton.Left - 2 - smoothProgressBar.Left;
			}
			else
			{
				smoothProgressBar.Width = base.Width - 2 - smoothProgressBar.Left;
			}
			break;
		case UiLayOut.ButtonsBottom:
			smoothProgressBar.Width = base.Width - 36;
			break;
		}
	}

	private void LibrarybuttonClick(object sender, System.EventArgs e)
	{
		if (this.LibraryClick != null)
		{
			this.LibraryClick();
		}
	}

	private void NarrationbuttonClick(object sender, System.EventArgs e)
	{
		if (this.NarrationClick != null)
		{
			this.NarrationClick();
		}
	}

	/// <summary>
	/// Position is in ms, matching the bar maximum set on open; reaching the maximum is how end of
	/// playback is detected and stopped.
	/// </summary>
	private void TimerTick(object sender, System.EventArgs e)
	{
		if (player != null && Status == AudioStatus.Playing)
		{
			int positionInMS = player.PositionInMS;
			UpdateTimeInfo(positionInMS);
			smoothProgressBar.Position = positionInMS;
			if (smoothProgressBar.Position == smoothProgressBar.Maximum)
			{
				StopAction();
			}
		}
	}

	/// <summary>
	/// Forwards conversion percentages to AudioProgressEvent.
	/// </summary>
	public void Progress(int percentagedone)
	{
		if (this.AudioProgressEvent != null)
		{
			this.AudioProgressEvent(percentagedone);
		}
	}

	/// <summary>
	/// Status messages are ignored.
	/// </summary>
	public void StatusMessage(string message)
	{
	}

	/// <summary>
	/// Raises EndConvert when a conversion finishes.
	/// </summary>
	public void ProgressDone()
	{
		if (this.EndConvert != null)
		{
			this.EndConvert();
		}
	}

	public bool GetHideProgressWhenDone()
	{
		return true;
	}

	public void SetHideProgressWhenDone(bool value)
	{
	}

	public void SetProgressMax(int value)
	{
	}

	/// <summary>
	/// Always 100, whatever SetProgressMax received.
	/// </summary>
	public int GetProgressMax()
	{
		return 100;
	}

	public void ResetStep()
	{
		step = 0;
	}

	public void Step()
	{
		step++;
	}

	public int GetStep()
	{
		return step;
	}

	/// <summary>
	/// Elapsed seconds are samples divided by SamplesPerSecond, halved again for 8-bit audio.
	/// Example: 88200 samples at 44100 gives 2 s, or 1 s at 8 bits.
	/// </summary>
	public void NowSample(uint currentsample)
	{
		float num = (float)currentsample / recordingproperties.SamplesPerSecond;
		if (recordingproperties.Bits == 8)
		{
			num = (float)currentsample / (recordingproperties.SamplesPerSecond * 2u);
		}
		smoothProgressBar.TextRight = AudioHelper.TimeToString(num * 1000f);
	}

	/// <summary>
	/// The decoded level drives the bar, whose 0 to 255 range was set in Record.
	/// </summary>
	public void NowBuffer(ReadOnlySpan<byte> data)
	{
		smoothProgressBar.Position = AudioRecordingLevelDecoder.GetLevel(data, recordingproperties.Bits);
	}

	/// <summary>
	/// Switches the bar back to a 0 to 100 range with saving text, and DoEvents repaints it before
	/// the file is finished.
	/// </summary>
	public void RecordingDone()
	{
		smoothProgressBar.Minimum = 0;
		smoothProgressBar.Maximum = 100;
		smoothProgressBar.Position = 0;
		smoothProgressBar.TextLeft = Audio.Properties.Resources.StatusSavingDotDotDot;
		Application.DoEvents();
	}

	public void PlayBackDone()
	{
	}
}
