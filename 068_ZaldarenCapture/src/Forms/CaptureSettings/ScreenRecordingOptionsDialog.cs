/*
 * Edits screen-recording options: two general flags, three recording hotkeys, and the microphone
 * and speaker sources with live level meters. The constructor copies the project settings into a
 * CaptureSettingsCache and fills the controls from that cache and from the keyboard shortcut
 * settings. OK writes the controls back into the cache and the shortcut settings, then copies the
 * cache into the project settings; Cancel only closes, so nothing is written. Each meter uses its
 * own JSON-RPC ISoundRecorder proxy, which is reconfigured when a source is picked and repainted
 * by a timer. Focus handlers and a global keyboard hook let hotkey boxes receive Enter, Escape and
 * Print Screen.
 */
using Zaldaren.Capture.Controls;
using Zaldaren.Capture.Model;
using Zaldaren.Capture.Properties;
using Zaldaren.Capture.Recording;
using Zaldaren.Capture.Settings;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Win32;
using Autofac;
using Microsoft.VisualStudio.Threading;
using StreamJsonRpc;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using HotKey = Zaldaren.Capture.Controls.HotKey;
using IContainer = System.ComponentModel.IContainer;
using IVolumeProvider = Zaldaren.Capture.Recording.IVolumeProvider;

namespace Zaldaren.Capture.Forms.CaptureSettings
{
    public sealed partial class ScreenRecordingOptionsDialog : BaseDialogForm
    {
        /// <summary>
        /// Resolved from the container; used in the SelectedIndexChanged handlers to wait on the
        /// asynchronous RPC calls from the UI thread.
        /// </summary>
        private readonly JoinableTaskFactory jtf;
        private readonly RecordingSoundSourceBitmaps soundSourceBitmaps;
        /// <summary>
        /// Each meter gets its own stream and proxy, so the microphone and speaker sources can be
        /// configured separately. The dialog disposes both streams in Dispose.
        /// </summary>
        private readonly System.IO.Stream micMeterStream;
        private readonly ISoundRecorder micMeter;
        private readonly System.IO.Stream speakerMeterStream;
        private readonly ISoundRecorder speakerMeter;
        /// <summary>
        /// Created and installed in InitializeShortcuts, and uninstalled in Dispose.
        /// </summary>
        private WindowsHook? hook;
        /// <summary>
        /// The hotkey box that most recently got focus, which receives Print Screen from the hook.
        /// It is null until a hotkey box is focused, and it stays set after focus moves elsewhere.
        /// </summary>
        private HotKey? lastFocused;
        private readonly ToolTipEx tooltip = new();
        /// <summary>
        /// Repaints the meter panels. It is created in InitializeTimer and disposed in Dispose.
        /// </summary>
        private Timer? timer;

        private sealed partial class SoundRecorderVolume : IVolumeProvider
        {
            private readonly ISoundRecorder soundRecorder;
            private readonly JoinableTaskFactory jtf;

            /// <summary>
            /// Pairs a sound recorder proxy with the factory used to wait on its asynchronous
            /// calls.
            /// </summary>
            public SoundRecorderVolume(ISoundRecorder soundRecorder, JoinableTaskFactory jtf)
            {
                this.soundRecorder = soundRecorder;
                this.jtf = jtf;
            }
        }

        protected override InProductContentId? InProductContentId => Zaldaren.InProductContentId.ScreenRecordingOptionsDialog_207;

        /// <summary>
        /// Working copy of the project settings. Edits go here and reach ProjectSettings only when
        /// OK is clicked.
        /// </summary>
        public CaptureSettingsCache Settings { get; set; } = null!;
        public ICaptureSettings ProjectSettings { get; set; } = null!;
        public IKeyboardShortcutSettings KeyboardShortcutSettings { get; set; } = null!;

        /// <summary>
        /// The order matters. Controls must exist before anything touches them, and Settings must
        /// be set before the Initialize*Settings calls read it. Focus handlers are wired last, so
        /// every control gets them.
        /// </summary>
        public ScreenRecordingOptionsDialog(ICaptureSettings settings, IKeyboardShortcutSettings keyShortcutSettings)
        {
            InitializeComponent();
            InitializeTabStops();
            jtf = Configuration.ContainerFactoryBase.Container.Resolve<JoinableTaskFactory>();
            soundSourceBitmaps = new RecordingSoundSourceBitmaps();
            micMeterStream = CaptureStream.Create(ConnectionType.SoundRecorder);
            micMeter = JsonRpc.Attach<ISoundRecorder>(micMeterStream);
            speakerMeterStream = CaptureStream.Create(ConnectionType.SoundRecorder);
            speakerMeter = JsonRpc.Attach<ISoundRecorder>(speakerMeterStream);
            ProjectSettings = settings;
            Settings = settings.ToCache();
            KeyboardShortcutSettings = keyShortcutSettings;
            InitializeShortcuts();
            InitializeSoundSettings();
            InitializeGeneralSettings();
            InitializeFocusHandlers(Controls);

            learnMoreLabel.Visible = true;

            // The cancel button should not execute any validation when clicked
            cancelButton.CausesValidation = false;
            // The flag is also cleared on every container up to the form. This keeps a hotkey
            // box's Validating handler, which can set e.Cancel, from blocking the move of focus to
            // Cancel.
            var parent = cancelButton.Parent;
            while (parent != null)
            {
                parent.CausesValidation = false;
                parent = parent.Parent;
            }
        }

        private void InitializeTabStops()
        {
            // Level meter panels don't need to be focusable
            panelMicMeter.TabStop = false;
            panelSpeakerMeter.TabStop = false;
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Controls are saved into the cache first, then FromCache pushes the cache into the
        /// project settings. Swapping these steps would push the values from before the edit.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            SaveAllSettings();

            ProjectSettings.FromCache(Settings);

            Close();
        }

        private void SaveAllSettings()
        {
            SaveGeneralSettings();
            SaveKeyboardShortcutSettings();
            SaveSoundSettings();
        }

        /// <summary>
        /// Runs on every focus change. Clearing AcceptButton and CancelButton lets Enter and Escape
        /// reach a hotkey box instead of clicking OK or Cancel.
        /// </summary>
        private void UpdateDefaultButtons()
        {
            // If we're focused on a hotkey textbox
            // we don't want to listen to the OK button being default
            if (ActiveControl != null
                && ActiveControl is HotKey)
            {
                AcceptButton = null;
                CancelButton = null;
            }
            // If not, we can change the accept button.
            else
            {
                AcceptButton = okButton;
                CancelButton = cancelButton;
            }
        }

        public void InitializeGeneralSettings()
        {
            LoadGeneralSettings();
        }

        /// <summary>
        /// Recurses depth first, so controls at any depth get both handlers. Hotkey boxes also have
        /// their own GotFocus handlers, so UpdateDefaultButtons runs twice for them.
        /// </summary>
        private void InitializeFocusHandlers(Control.ControlCollection controls)
        {
            foreach (var c in controls.Cast<Control>())
            {
                // If this thing has children too we need to recurse
                if (c.HasChildren)
                {
                    InitializeFocusHandlers(c.Controls);
                }
                c.GotFocus += (sender, e) => UpdateDefaultButtons();
                c.LostFocus += (sender, e) => UpdateDefaultButtons();
            }
        }

        private void SaveGeneralSettings()
        {
            Settings.MoveWindowsToRecordingArea = checkBoxNewWindowsToRecordingArea.Checked;
            Settings.ShowSystemTrayDuringRecording = checkBoxHideFromSystemTray.Checked;
        }

        public void LoadGeneralSettings()
        {
            checkBoxNewWindowsToRecordingArea.Checked = Settings.MoveWindowsToRecordingArea;
            checkBoxHideFromSystemTray.Checked = Settings.ShowSystemTrayDuringRecording;
        }
        /// <summary>
        /// Saved keys are loaded before the TextChanged handlers are attached, so loading does not
        /// run UpdateEnabled.
        /// </summary>
        private void InitializeShortcuts()
        {
            LoadKeyboardShortcutSettings();

            hotKeyStop.TextChanged += hotKeyStop_TextChanged;
            hotKeyPauseResume.TextChanged += hotKeyPauseResume_TextChanged;
            hotKeyScreenshot.TextChanged += hotKeyScreenshot_TextChanged;

            hotKeyStop.GotFocus += hotKeyStop_GotFocus;
            hotKeyPauseResume.GotFocus += hotKeyPauseResume_GotFocus;
            hotKeyScreenshot.GotFocus += hotKeyScreenshot_GotFocus;

            // A low-level keyboard hook sees keystrokes system-wide. Here it is used only to catch
            // Print Screen for the last focused hotkey box.
            hook = new WindowsHook(HookType.WH_KEYBOARD_LL);
            hook.HookInvoked += hook_HookInvoked;

            hook.InstallGlobal();
        }

        /// <summary>
        /// Acts only on a key-down of Print Screen, and only after some hotkey box has been
        /// focused.
        /// </summary>
        private void hook_HookInvoked(object? sender, HookEventArgs e)
        {
            // WM_KEYDOWN == 256, https://msdn.microsoft.com/en-us/library/windows/desktop/ms644985(v=vs.85).aspx
            if (e.wParam.ToInt64() == 256)
            {
                var kbdllHookStruct = Marshal.PtrToStructure<user32.KBDLLHOOKSTRUCT>(e.lParam);
                // https://msdn.microsoft.com/en-us/library/windows/desktop/dd375731(v=vs.85).aspx
                // VK_SNAPSHOT == 44
                if (kbdllHookStruct.vkCode == 44 && lastFocused != null)
                {
                    // Only Ctrl, Alt and Shift are copied from the modifier state at the time of
                    // the event. For example, Ctrl+Shift+Print Screen yields Keys.Snapshot with
                    // Control|Shift.
                    Keys modifierKeys = 0;
                    if ((ModifierKeys & Keys.Control) != 0)
                    {
                        modifierKeys |= Keys.Control;
                    }
                    if ((ModifierKeys & Keys.Alt) != 0)
                    {
                        modifierKeys |= Keys.Alt;
                    }
                    if ((ModifierKeys & Keys.Shift) != 0)
                    {
                        modifierKeys |= Keys.Shift;
                    }
                    lastFocused.SetHotkey(Keys.Snapshot, modifierKeys);
                    return;
                }
            }
        }

        private void hotKeyStop_TextChanged(object? sender, EventArgs e)
        {
            UpdateEnabled(hotKeyStop);
        }

        private void hotKeyPauseResume_TextChanged(object? sender, EventArgs e)
        {
            UpdateEnabled(hotKeyPauseResume);
        }

        private void hotKeyScreenshot_TextChanged(object? sender, EventArgs e)
        {
            UpdateEnabled(hotKeyScreenshot);
        }

        /// <summary>
        /// OK is enabled only if all three boxes hold non-blank text and the edited box's text
        /// differs from the other two. For example, Stop "F9" with Pause edited to "F9" disables
        /// OK. Only pairs that include the edited box are compared.
        /// </summary>
        private void UpdateEnabled(HotKey hotkey)
        {
            var enabled = hotKeyStop.Text.Trim().Length > 0 && hotKeyPauseResume.Text.Trim().Length > 0 && hotKeyScreenshot.Text.Trim().Length > 0;
            if (hotkey != hotKeyStop)
            {
                enabled &= hotKeyStop.Text != hotkey.Text;
            }
            if (hotkey != hotKeyPauseResume && hotKeyPauseResume != null)
            {
                enabled &= hotKeyPauseResume.Text != hotkey.Text;
            }
            if (hotkey != hotKeyScreenshot && hotKeyScreenshot != null)
            {
                enabled &= hotKeyScreenshot.Text != hotkey.Text;
            }
            okButton.Enabled = enabled;
        }

        /// <summary>
        /// Records this box as the Print Screen target before updating the default buttons.
        /// </summary>
        private void hotKeyScreenshot_GotFocus(object sender, EventArgs e)
        {
            lastFocused = hotKeyScreenshot;
            UpdateDefaultButtons();
        }

        private void hotKeyPauseResume_GotFocus(object sender, EventArgs e)
        {
            lastFocused = hotKeyPauseResume;
            UpdateDefaultButtons();
        }

        private void hotKeyStop_GotFocus(object sender, EventArgs e)
        {
            lastFocused = hotKeyStop;
            UpdateDefaultButtons();
        }

        private void LoadKeyboardShortcutSettings()
        {
            var settings = KeyboardShortcutSettings;
            hotKeyStop.SetHotkey(settings.StopHotkey, settings.StopModifiers);
            hotKeyPauseResume.SetHotkey(settings.PauseHotkey, settings.PauseModifiers);
            hotKeyScreenshot.SetHotkey(settings.ScreenshotHotkey, settings.ScreenshotModifiers);
        }

        /// <summary>
        /// Writes straight into the shared keyboard settings object, not the cache. It is reached
        /// only from the OK path.
        /// </summary>
        private void SaveKeyboardShortcutSettings()
        {
            var settings = KeyboardShortcutSettings;
            settings.StopHotkey = hotKeyStop.Hotkey;
            settings.StopModifiers = hotKeyStop.Modifiers;
            settings.PauseHotkey = hotKeyPauseResume.Hotkey;
            settings.PauseModifiers = hotKeyPauseResume.Modifiers;
            settings.ScreenshotHotkey = hotKeyScreenshot.Hotkey;
            settings.ScreenshotModifiers = hotKeyScreenshot.Modifiers;
        }

        /// <summary>
        /// Sources are populated before LoadSoundSettings selects the saved ones by name. The
        /// meters and the timer start only after a selection exists.
        /// </summary>
        public void InitializeSoundSettings()
        {
            comboBoxSpeakerSource.FormattingEnabled = true;
            comboBoxMicSource.FormattingEnabled = true;

            checkBoxRecordMicrophone.CheckedChanged += checkBoxRecordMicrophone_CheckedChanged;
            checkBoxRecordSpeakers.CheckedChanged += checkBoxRecordSpeakers_CheckedChanged;

            DataBindSound();
            LoadSoundSettings();
            InitializeMeterPanels();
            InitializeTimer();
        }

        /// <summary>
        /// The source list can be chosen only while its record checkbox is checked.
        /// </summary>
        private void checkBoxRecordSpeakers_CheckedChanged(object? sender, EventArgs e)
        {
            comboBoxSpeakerSource.Enabled = checkBoxRecordSpeakers.Checked;
        }

        private void checkBoxRecordMicrophone_CheckedChanged(object? sender, EventArgs e)
        {
            comboBoxMicSource.Enabled = checkBoxRecordMicrophone.Checked;
        }

        private void InitializeMeterPanels()
        {
            panelMicMeter.Paint += panelMicMeter_Paint;
            panelSpeakerMeter.Paint += panelSpeakerMeter_Paint;
        }

        /// <summary>
        /// A 100 ms interval gives about ten meter repaints per second while the dialog is open.
        /// </summary>
        private void InitializeTimer()
        {
            timer = new Timer();
            timer.Interval = 100;
            timer.Tick += timer_Tick;
            timer.Enabled = true;
        }

        /// <summary>
        /// Invalidate only queues a repaint. DoEvents then processes pending messages, including
        /// those paints, inside the tick.
        /// </summary>
        private void timer_Tick(object? sender, EventArgs e)
        {
            panelMicMeter.Invalidate();
            panelSpeakerMeter.Invalidate();
            Application.DoEvents();
        }

        /// <summary>
        /// Any exception, such as a failed cast or setting index 0 on an empty list, leaves both
        /// combos with no selection. Record flags set before the failure stay as they are.
        /// </summary>
        private void LoadSoundSettings()
        {
            try
            {
                LoadSoundSourceVista(comboBoxSpeakerSource, Settings.VistaPCSoundSourceName);
                LoadSoundSourceVista(comboBoxMicSource, Settings.VistaMicSoundSourceName);
                LoadRecordSettings();
            }
            catch (Exception)
            {
                comboBoxSpeakerSource.SelectedIndex = -1;
                comboBoxMicSource.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// A disabled checkbox keeps its current state, and its source list's enabled state is left
        /// alone.
        /// </summary>
        private void LoadRecordSettings()
        {
            if (checkBoxRecordMicrophone.Enabled)
            {
                checkBoxRecordMicrophone.Checked = Settings.RecordMicrophone;
                comboBoxMicSource.Enabled = checkBoxRecordMicrophone.Checked;
            }
            if (checkBoxRecordSpeakers.Enabled)
            {
                checkBoxRecordSpeakers.Checked = Settings.RecordSpeakers;
                comboBoxSpeakerSource.Enabled = checkBoxRecordSpeakers.Checked;
            }
        }

        /// <summary>
        /// A disabled combo is not touched. Otherwise the first item whose VistaSourceFullName
        /// equals the saved name is selected. With items [A, B], saved "B" selects 1, and saved "X"
        /// falls back to 0 if nothing was selected. An item that was already selected stays when no
        /// name matches.
        /// </summary>
        private void LoadSoundSourceVista(MetroComboBox combo, string source)
        {
            if (!combo.Enabled)
            {
                return;
            }
            for (var i = 0; i < combo.Items.Count; i++)
            {
                if (((RecordingSoundSource)combo.Items[i]).SoundSource.VistaSourceFullName == source)
                {
                    combo.SelectedIndex = i;
                    break;
                }
            }

            if (combo.SelectedIndex == -1)
            {
                combo.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Sources are saved before the record flags. Each step writes only into the cache.
        /// </summary>
        private void SaveSoundSettings()
        {
            SaveSpeakerSettings();
            SaveMicrophoneSettings();
            SaveRecordSettings();
        }

        private void SaveRecordSettings()
        {
            Settings.RecordMicrophone = checkBoxRecordMicrophone.Checked;
            Settings.RecordSpeakers = checkBoxRecordSpeakers.Checked;
        }

        /// <summary>
        /// With nothing selected, the cache keeps its previous microphone name and ID.
        /// </summary>
        private void SaveMicrophoneSettings()
        {
            if (comboBoxMicSource.SelectedItem != null)
            {
                Settings.VistaMicSoundSourceName = ((RecordingSoundSource)comboBoxMicSource.SelectedItem).SoundSource.VistaSourceFullName;
                Settings.VistaMicrophoneID = ((RecordingSoundSource)comboBoxMicSource.SelectedItem).SoundSource.VistaSourceWaveID;
            }
        }

        /// <summary>
        /// The speaker's wave ID goes into SoundSource, not a speaker-specific ID field.
        /// </summary>
        private void SaveSpeakerSettings()
        {
            if (comboBoxSpeakerSource.SelectedItem != null)
            {
                Settings.VistaPCSoundSourceName = ((RecordingSoundSource)comboBoxSpeakerSource.SelectedItem).SoundSource.VistaSourceFullName;
                Settings.SoundSource = ((RecordingSoundSource)comboBoxSpeakerSource.SelectedItem).SoundSource.VistaSourceWaveID;
            }
        }

        /// <summary>
        /// The boolean is true for the microphone and false for the speaker, the same as the flag
        /// passed to PaintSelectedItem.
        /// </summary>
        private void DataBindSound()
        {
            PopulateSoundSourcesVista(micMeter, this.checkBoxRecordMicrophone, this.comboBoxMicSource, true);
            PopulateSoundSourcesVista(speakerMeter, this.checkBoxRecordSpeakers, this.comboBoxSpeakerSource, false);
        }

        /// <summary>
        /// TopMost is set after the form is first shown rather than in the designer.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            TopMost = true;
        }

        /// <summary>
        /// Removes the duplicates in a collection and returns a new collection
        /// with the duplicated items removed
        /// </summary>
        /// <param name="input">The input collection with duplicated values</param>
        /// 
        ///<returns>A unique collection of items with the dupes removed</returns>
        public IEnumerable<T> DedupCollection<T>(IEnumerable<T> input)
        {
            // Runs lazily, so nothing happens until the result is enumerated. The first occurrence
            // is kept and order is preserved; for example, [1, 2, 1, 3] yields 1, 2, 3.
            // List.Contains uses default equality, so the cost grows with the square of the input
            // size.
            var passedValues = new List<T>();

            foreach (T item in input)
            {
                if (!passedValues.Contains(item))
                {
                    passedValues.Add(item);
                    yield return item;
                }
            }
        }

        /// <summary>
        /// jtf.Run blocks the UI thread until the proxy has been reconfigured for the new source.
        /// With no selection, the tooltip is set to an empty string.
        /// </summary>
        private void comboBoxMicSource_SelectedIndexChanged(object? sender, EventArgs e)
        {
            if (comboBoxMicSource.SelectedItem is RecordingSoundSource selected)
            {
                jtf.Run(() => micMeter.ConfigureAsMicAsync(selected.SoundSource));
            }

            string tipString = comboBoxMicSource.SelectedItem == null ? "" : comboBoxMicSource.SelectedItem.ToString()!;
            tooltip.SetToolTip(comboBoxMicSource, tipString);
        }

        /// <summary>
        /// Same as the microphone handler, but it configures the speaker proxy.
        /// </summary>
        private void comboBoxSpeakerSource_SelectedIndexChanged(object? sender, EventArgs e)
        {
            if (comboBoxSpeakerSource.SelectedItem is RecordingSoundSource selected)
            {
                jtf.Run(() => speakerMeter.ConfigureAsSpeakerAsync(selected.SoundSource));
            }

            string tipString = comboBoxSpeakerSource.SelectedItem == null ? "" : comboBoxSpeakerSource.SelectedItem.ToString()!;
            tooltip.SetToolTip(comboBoxSpeakerSource, tipString);
        }

        /// <summary>
        /// Draws the selected source's meter over the whole panel and draws nothing when no source
        /// is selected. The timer's Invalidate calls drive it.
        /// </summary>
        private void panelSpeakerMeter_Paint(object? sender, PaintEventArgs e)
        {
            if (comboBoxSpeakerSource.SelectedItem != null)
            {
                ((RecordingSoundSource)comboBoxSpeakerSource.SelectedItem).PaintSelectedItem(e.Graphics, new Rectangle(0, 0, panelSpeakerMeter.Width, panelSpeakerMeter.Height), false);
            }
        }

        private void panelMicMeter_Paint(object? sender, PaintEventArgs e)
        {
            if (comboBoxMicSource.SelectedItem != null)
            {
                ((RecordingSoundSource)comboBoxMicSource.SelectedItem).PaintSelectedItem(e.Graphics, new Rectangle(0, 0, panelMicMeter.Width, panelMicMeter.Height), true);
            }
        }

        /// <summary>
        /// Everything here runs only when disposing and components is non-null. The hook is removed
        /// first so it raises no further callbacks, then the timer, the bitmaps and both RPC
        /// streams are released.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                if (hook != null)
                {
                    hook.Uninstall();
                    hook = null;
                }
                if (timer != null)
                {
                    timer.Dispose();
                    timer = null;
                }
                soundSourceBitmaps.Dispose();
                speakerMeterStream?.Dispose();
                micMeterStream?.Dispose();
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The using declaration disposes the dialog, and with it the hook and streams, after
        /// ShowDialog returns. The result is true only for DialogResult.OK.
        /// </summary>
        public static bool ShowScreenRecordingOptionsDialog(Form form, ICaptureSettings settings, IKeyboardShortcutSettings keyboardSettings)
        {
            using var dialog = new ScreenRecordingOptionsDialog(settings, keyboardSettings);
            return dialog.ShowDialog(form) == DialogResult.OK;
        }

        #region Validation

        /// <summary>
        /// Compares key plus modifiers, not the text as UpdateEnabled does. On a clash it shows the
        /// error and sets e.Cancel so focus stays in the box; otherwise it clears the error.
        /// </summary>
        private void hotKeyStop_Validating(object? sender, CancelEventArgs e)
        {
            if (KeysEqual(hotKeyStop.Hotkey, hotKeyStop.Modifiers, hotKeyPauseResume.Hotkey, hotKeyPauseResume.Modifiers)
                || KeysEqual(hotKeyStop.Hotkey, hotKeyStop.Modifiers, hotKeyScreenshot.Hotkey, hotKeyScreenshot.Modifiers))
            {
                errorProvider.SetError(hotKeyStop, Properties.Resources.HotKeyMessage);
                e.Cancel = true;
            }
            else
            {
                errorProvider.SetError(hotKeyStop, "");
                e.Cancel = false;
            }
        }

        /// <summary>
        /// Same rule for the pause box, checked against Stop and Screenshot.
        /// </summary>
        private void hotKeyPauseResume_Validating(object? sender, CancelEventArgs e)
        {
            if (KeysEqual(hotKeyPauseResume.Hotkey, hotKeyPauseResume.Modifiers, hotKeyStop.Hotkey, hotKeyStop.Modifiers)
                || KeysEqual(hotKeyPauseResume.Hotkey, hotKeyPauseResume.Modifiers, hotKeyScreenshot.Hotkey, hotKeyScreenshot.Modifiers))
            {
                errorProvider.SetError(hotKeyPauseResume, Properties.Resources.HotKeyMessage);
                e.Cancel = true;
            }
            else
            {
                errorProvider.SetError(hotKeyPauseResume, "");
                e.Cancel = false;
            }
        }

        /// <summary>
        /// Same rule for the screenshot box, checked against Stop and Pause.
        /// </summary>
        private void hotKeyScreenshot_Validating(object? sender, CancelEventArgs e)
        {
            if (KeysEqual(hotKeyScreenshot.Hotkey, hotKeyScreenshot.Modifiers, hotKeyStop.Hotkey, hotKeyStop.Modifiers)
                || KeysEqual(hotKeyScreenshot.Hotkey, hotKeyScreenshot.Modifiers, hotKeyPauseResume.Hotkey, hotKeyPauseResume.Modifiers))
            {
                errorProvider.SetError(hotKeyScreenshot, Properties.Resources.HotKeyMessage);
                e.Cancel = true;
            }
            else
            {
                errorProvider.SetError(hotKeyScreenshot, "");
                e.Cancel = false;
            }
        }

        /// <summary>
        /// Both parts must match, so Ctrl+F9 and F9 are not equal.
        /// </summary>
        private bool KeysEqual(Keys key1, Keys modifier1, Keys key2, Keys modifier2)
        {
            return key1.Equals(key2) && modifier1.Equals(modifier2);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Owns the error provider and is disposed in Dispose.
        /// </summary>
        private IContainer? components;
        private HotKey hotKeyScreenshot;
        private HotKey hotKeyPauseResume;
        private HotKey hotKeyStop;
        private MetroLabel labelEx3;
        private MetroLabel labelEx4;
        private MetroLabel labelEx5;
        private MetroCheckBox checkBoxNewWindowsToRecordingArea;
        private MetroCheckBox checkBoxHideFromSystemTray;
        private PanelEx panelSpeakerMeter;
        private PanelEx panelMicMeter;
        private MetroComboBox comboBoxSpeakerSource;
        private MetroComboBox comboBoxMicSource;
        private MetroCheckBox checkBoxRecordSpeakers;
        private MetroCheckBox checkBoxRecordMicrophone;
        private ErrorProvider errorProvider;
        private MetroLabel shortcutsLabel;
        private MetroLabel soundRecordingLabel;
        private MetroLabel optionsLabel;

        /// <summary>
        /// Applies resource layout to every control and wires the Click, SelectedIndexChanged and
        /// Validating handlers. Each SetChildIndex(x, 0) moves x to the front, so the last call
        /// leaves optionsLabel at index 0, the top of the z-order.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ScreenRecordingOptionsDialog));
            labelEx3 = new MetroLabel();
            labelEx4 = new MetroLabel();
            labelEx5 = new MetroLabel();
            checkBoxNewWindowsToRecordingArea = new MetroCheckBox();
            checkBoxHideFromSystemTray = new MetroCheckBox();
            panelSpeakerMeter = new PanelEx();
            panelMicMeter = new PanelEx();
            comboBoxSpeakerSource = new MetroComboBox();
            comboBoxMicSource = new MetroComboBox();
            checkBoxRecordSpeakers = new MetroCheckBox();
            checkBoxRecordMicrophone = new MetroCheckBox();
            errorProvider = new ErrorProvider(components);
            shortcutsLabel = new MetroLabel();
            soundRecordingLabel = new MetroLabel();
            optionsLabel = new MetroLabel();
            hotKeyScreenshot = new HotKey();
            hotKeyPauseResume = new HotKey();
            hotKeyStop = new HotKey();
            bottomPanel.SuspendLayout();
            ((ISupportInitialize)errorProvider).BeginInit();
            SuspendLayout();
            // 
            // bottomPanel
            // 
            resources.ApplyResources(bottomPanel, "bottomPanel");
            errorProvider.SetError(bottomPanel, resources.GetString("bottomPanel.Error"));
            errorProvider.SetIconAlignment(bottomPanel, ((ErrorIconAlignment)(resources.GetObject("bottomPanel.IconAlignment"))));
            errorProvider.SetIconPadding(bottomPanel, ((int)(resources.GetObject("bottomPanel.IconPadding"))));
            bottomPanel.TabStop = true;
            // 
            // cancelButton
            // 
            resources.ApplyResources(cancelButton, "cancelButton");
            errorProvider.SetError(cancelButton, resources.GetString("cancelButton.Error"));
            errorProvider.SetIconAlignment(cancelButton, ((ErrorIconAlignment)(resources.GetObject("cancelButton.IconAlignment"))));
            errorProvider.SetIconPadding(cancelButton, ((int)(resources.GetObject("cancelButton.IconPadding"))));
            cancelButton.Click += cancelButton_Click;
            // 
            // okButton
            // 
            resources.ApplyResources(okButton, "okButton");
            errorProvider.SetError(okButton, resources.GetString("okButton.Error"));
            errorProvider.SetIconAlignment(okButton, ((ErrorIconAlignment)(resources.GetObject("okButton.IconAlignment"))));
            errorProvider.SetIconPadding(okButton, ((int)(resources.GetObject("okButton.IconPadding"))));
            okButton.Click += okButton_Click;
            // 
            // learnMoreLabel
            // 
            resources.ApplyResources(learnMoreLabel, "learnMoreLabel");
            errorProvider.SetError(learnMoreLabel, resources.GetString("learnMoreLabel.Error"));
            errorProvider.SetIconAlignment(learnMoreLabel, ((ErrorIconAlignment)(resources.GetObject("learnMoreLabel.IconAlignment"))));
            errorProvider.SetIconPadding(learnMoreLabel, ((int)(resources.GetObject("learnMoreLabel.IconPadding"))));
            // 
            // labelEx3
            // 
            resources.ApplyResources(labelEx3, "labelEx3");
            errorProvider.SetError(labelEx3, resources.GetString("labelEx3.Error"));
            errorProvider.SetIconAlignment(labelEx3, ((ErrorIconAlignment)(resources.GetObject("labelEx3.IconAlignment"))));
            errorProvider.SetIconPadding(labelEx3, ((int)(resources.GetObject("labelEx3.IconPadding"))));
            labelEx3.Name = "labelEx3";
            // 
            // labelEx4
            // 
            resources.ApplyResources(labelEx4, "labelEx4");
            errorProvider.SetError(labelEx4, resources.GetString("labelEx4.Error"));
            errorProvider.SetIconAlignment(labelEx4, ((ErrorIconAlignment)(resources.GetObject("labelEx4.IconAlignment"))));
            errorProvider.SetIconPadding(labelEx4, ((int)(resources.GetObject("labelEx4.IconPadding"))));
            labelEx4.Name = "labelEx4";
            // 
            // labelEx5
            // 
            resources.ApplyResources(labelEx5, "labelEx5");
            errorProvider.SetError(labelEx5, resources.GetString("labelEx5.Error"));
            errorProvider.SetIconAlignment(labelEx5, ((ErrorIconAlignment)(resources.GetObject("labelEx5.IconAlignment"))));
            errorProvider.SetIconPadding(labelEx5, ((int)(resources.GetObject("labelEx5.IconPadding"))));
            labelEx5.Name = "labelEx5";
            // 
            // checkBoxNewWindowsToRecordingArea
            // 
            resources.ApplyResources(checkBoxNewWindowsToRecordingArea, "checkBoxNewWindowsToRecordingArea");
            errorProvider.SetError(checkBoxNewWindowsToRecordingArea, resources.GetString("checkBoxNewWindowsToRecordingArea.Error"));
            errorProvider.SetIconAlignment(checkBoxNewWindowsToRecordingArea, ((ErrorIconAlignment)(resources.GetObject("checkBoxNewWindowsToRecordingArea.IconAlignment"))));
            errorProvider.SetIconPadding(checkBoxNewWindowsToRecordingArea, ((int)(resources.GetObject("checkBoxNewWindowsToRecordingArea.IconPadding"))));
            checkBoxNewWindowsToRecordingArea.Name = "checkBoxNewWindowsToRecordingArea";
            checkBoxNewWindowsToRecordingArea.WordWrap = false;
            // 
            // checkBoxHideFromSystemTray
            // 
            resources.ApplyResources(checkBoxHideFromSystemTray, "checkBoxHideFromSystemTray");
            errorProvider.SetError(checkBoxHideFromSystemTray, resources.GetString("checkBoxHideFromSystemTray.Error"));
            errorProvider.SetIconAlignment(checkBoxHideFromSystemTray, ((ErrorIconAlignment)(resources.GetObject("checkBoxHideFromSystemTray.IconAlignment"))));
            errorProvider.SetIconPadding(checkBoxHideFromSystemTray, ((int)(resources.GetObject("checkBoxHideFromSystemTray.IconPadding"))));
            checkBoxHideFromSystemTray.Name = "checkBoxHideFromSystemTray";
            checkBoxHideFromSystemTray.WordWrap = false;
            // 
            // panelSpeakerMeter
            // 
            resources.ApplyResources(panelSpeakerMeter, "panelSpeakerMeter");
            errorProvider.SetError(panelSpeakerMeter, resources.GetString("panelSpeakerMeter.Error"));
            errorProvider.SetIconAlignment(panelSpeakerMeter, ((ErrorIconAlignment)(resources.GetObject("panelSpeakerMeter.IconAlignment"))));
            errorProvider.SetIconPadding(panelSpeakerMeter, ((int)(resources.GetObject("panelSpeakerMeter.IconPadding"))));
            panelSpeakerMeter.Name = "panelSpeakerMeter";
            // 
            // panelMicMeter
            // 
            resources.ApplyResources(panelMicMeter, "panelMicMeter");
            errorProvider.SetError(panelMicMeter, resources.GetString("panelMicMeter.Error"));
            errorProvider.SetIconAlignment(panelMicMeter, ((ErrorIconAlignment)(resources.GetObject("panelMicMeter.IconAlignment"))));
            errorProvider.SetIconPadding(panelMicMeter, ((int)(resources.GetObject("panelMicMeter.IconPadding"))));
            panelMicMeter.Name = "panelMicMeter";
            // 
            // comboBoxSpeakerSource
            // 
            resources.ApplyResources(comboBoxSpeakerSource, "comboBoxSpeakerSource");
            comboBoxSpeakerSource.DropDownStyle = ComboBoxStyle.DropDownList;
            errorProvider.SetError(comboBoxSpeakerSource, resources.GetString("comboBoxSpeakerSource.Error"));
            comboBoxSpeakerSource.FormattingEnabled = true;
            errorProvider.SetIconAlignment(comboBoxSpeakerSource, ((ErrorIconAlignment)(resources.GetObject("comboBoxSpeakerSource.IconAlignment"))));
            errorProvider.SetIconPadding(comboBoxSpeakerSource, ((int)(resources.GetObject("comboBoxSpeakerSource.IconPadding"))));
            comboBoxSpeakerSource.Name = "comboBoxSpeakerSource";
            comboBoxSpeakerSource.SelectedIndexChanged += comboBoxSpeakerSource_SelectedIndexChanged;
            // 
            // comboBoxMicSource
            // 
            resources.ApplyResources(comboBoxMicSource, "comboBoxMicSource");
            comboBoxMicSource.DropDownStyle = ComboBoxStyle.DropDownList;
            errorProvider.SetError(comboBoxMicSource, resources.GetString("comboBoxMicSource.Error"));
            comboBoxMicSource.FormattingEnabled = true;
            errorProvider.SetIconAlignment(comboBoxMicSource, ((ErrorIconAlignment)(resources.GetObject("comboBoxMicSource.IconAlignment"))));
            errorProvider.SetIconPadding(comboBoxMicSource, ((int)(resources.GetObject("comboBoxMicSource.IconPadding"))));
            comboBoxMicSource.Name = "comboBoxMicSource";
            comboBoxMicSource.SelectedIndexChanged += comboBoxMicSource_SelectedIndexChanged;
            // 
            // checkBoxRecordSpeakers
            // 
            resources.ApplyResources(checkBoxRecordSpeakers, "checkBoxRecordSpeakers");
            errorProvider.SetError(checkBoxRecordSpeakers, resources.GetString("checkBoxRecordSpeakers.Error"));
            errorProvider.SetIconAlignment(checkBoxRecordSpeakers, ((ErrorIconAlignment)(resources.GetObject("checkBoxRecordSpeakers.IconAlignment"))));
            errorProvider.SetIconPadding(checkBoxRecordSpeakers, ((int)(resources.GetObject("checkBoxRecordSpeakers.IconPadding"))));
            checkBoxRecordSpeakers.Name = "checkBoxRecordSpeakers";
            checkBoxRecordSpeakers.WordWrap = false;
            // 
            // checkBoxRecordMicrophone
            // 
            resources.ApplyResources(checkBoxRecordMicrophone, "checkBoxRecordMicrophone");
            errorProvider.SetError(checkBoxRecordMicrophone, resources.GetString("checkBoxRecordMicrophone.Error"));
            errorProvider.SetIconAlignment(checkBoxRecordMicrophone, ((ErrorIconAlignment)(resources.GetObject("checkBoxRecordMicrophone.IconAlignment"))));
            errorProvider.SetIconPadding(checkBoxRecordMicrophone, ((int)(resources.GetObject("checkBoxRecordMicrophone.IconPadding"))));
            checkBoxRecordMicrophone.Name = "checkBoxRecordMicrophone";
            checkBoxRecordMicrophone.WordWrap = false;
            // 
            // errorProvider
            // 
            errorProvider.ContainerControl = this;
            resources.ApplyResources(errorProvider, "errorProvider");
            // 
            // shortcutsLabel
            // 
            resources.ApplyResources(shortcutsLabel, "shortcutsLabel");
            errorProvider.SetError(shortcutsLabel, resources.GetString("shortcutsLabel.Error"));
            errorProvider.SetIconAlignment(shortcutsLabel, ((ErrorIconAlignment)(resources.GetObject("shortcutsLabel.IconAlignment"))));
            errorProvider.SetIconPadding(shortcutsLabel, ((int)(resources.GetObject("shortcutsLabel.IconPadding"))));
            shortcutsLabel.LabelType = MetroLabelType.Header;
            shortcutsLabel.Name = "shortcutsLabel";
            // 
            // soundRecordingLabel
            // 
            resources.ApplyResources(soundRecordingLabel, "soundRecordingLabel");
            errorProvider.SetError(soundRecordingLabel, resources.GetString("soundRecordingLabel.Error"));
            errorProvider.SetIconAlignment(soundRecordingLabel, ((ErrorIconAlignment)(resources.GetObject("soundRecordingLabel.IconAlignment"))));
            errorProvider.SetIconPadding(soundRecordingLabel, ((int)(resources.GetObject("soundRecordingLabel.IconPadding"))));
            soundRecordingLabel.LabelType = MetroLabelType.Header;
            soundRecordingLabel.Name = "soundRecordingLabel";
            // 
            // optionsLabel
            // 
            resources.ApplyResources(optionsLabel, "optionsLabel");
            errorProvider.SetError(optionsLabel, resources.GetString("optionsLabel.Error"));
            errorProvider.SetIconAlignment(optionsLabel, ((ErrorIconAlignment)(resources.GetObject("optionsLabel.IconAlignment"))));
            errorProvider.SetIconPadding(optionsLabel, ((int)(resources.GetObject("optionsLabel.IconPadding"))));
            optionsLabel.LabelType = MetroLabelType.Header;
            optionsLabel.Name = "optionsLabel";
            // 
            // hotKeyScreenshot
            // 
            resources.ApplyResources(hotKeyScreenshot, "hotKeyScreenshot");
            errorProvider.SetError(hotKeyScreenshot, resources.GetString("hotKeyScreenshot.Error"));
            errorProvider.SetIconAlignment(hotKeyScreenshot, ((ErrorIconAlignment)(resources.GetObject("hotKeyScreenshot.IconAlignment"))));
            errorProvider.SetIconPadding(hotKeyScreenshot, ((int)(resources.GetObject("hotKeyScreenshot.IconPadding"))));
            hotKeyScreenshot.Name = "hotKeyScreenshot";
            hotKeyScreenshot.Validating += hotKeyScreenshot_Validating;
            // 
            // hotKeyPauseResume
            // 
            resources.ApplyResources(hotKeyPauseResume, "hotKeyPauseResume");
            errorProvider.SetError(hotKeyPauseResume, resources.GetString("hotKeyPauseResume.Error"));
            errorProvider.SetIconAlignment(hotKeyPauseResume, ((ErrorIconAlignment)(resources.GetObject("hotKeyPauseResume.IconAlignment"))));
            errorProvider.SetIconPadding(hotKeyPauseResume, ((int)(resources.GetObject("hotKeyPauseResume.IconPadding"))));
            hotKeyPauseResume.Name = "hotKeyPauseResume";
            hotKeyPauseResume.Validating += hotKeyPauseResume_Validating;
            // 
            // hotKeyStop
            // 
            resources.ApplyResources(hotKeyStop, "hotKeyStop");
            errorProvider.SetError(hotKeyStop, resources.GetString("hotKeyStop.Error"));
            errorProvider.SetIconAlignment(hotKeyStop, ((ErrorIconAlignment)(resources.GetObject("hotKeyStop.IconAlignment"))));
            errorProvider.SetIconPadding(hotKeyStop, ((int)(resources.GetObject("hotKeyStop.IconPadding"))));
            hotKeyStop.Name = "hotKeyStop";
            hotKeyStop.Validating += hotKeyStop_Validating;
            // 
            // ScreenRecordingOptionsDialog
            // 
            resources.ApplyResources(this, "$this");
            Controls.Add(optionsLabel);
            Controls.Add(soundRecordingLabel);
            Controls.Add(shortcutsLabel);
            Controls.Add(hotKeyScreenshot);
            Controls.Add(hotKeyPauseResume);
            Controls.Add(hotKeyStop);
            Controls.Add(labelEx3);
            Controls.Add(labelEx4);
            Controls.Add(labelEx5);
            Controls.Add(checkBoxNewWindowsToRecordingArea);
            Controls.Add(checkBoxHideFromSystemTray);
            Controls.Add(comboBoxSpeakerSource);
            Controls.Add(comboBoxMicSource);
            Controls.Add(checkBoxRecordSpeakers);
            Controls.Add(checkBoxRecordMicrophone);
            Controls.Add(panelMicMeter);
            Controls.Add(panelSpeakerMeter);
            Name = "ScreenRecordingOptionsDialog";
            ShowHelpLink = true;
            Controls.SetChildIndex(bottomPanel, 0);
            Controls.SetChildIndex(panelSpeakerMeter, 0);
            Controls.SetChildIndex(panelMicMeter, 0);
            Controls.SetChildIndex(checkBoxRecordMicrophone, 0);
            Controls.SetChildIndex(checkBoxRecordSpeakers, 0);
            Controls.SetChildIndex(comboBoxMicSource, 0);
            Controls.SetChildIndex(comboBoxSpeakerSource, 0);
            Controls.SetChildIndex(checkBoxHideFromSystemTray, 0);
            Controls.SetChildIndex(checkBoxNewWindowsToRecordingArea, 0);
            Controls.SetChildIndex(labelEx5, 0);
            Controls.SetChildIndex(labelEx4, 0);
            Controls.SetChildIndex(labelEx3, 0);
            Controls.SetChildIndex(hotKeyStop, 0);
            Controls.SetChildIndex(hotKeyPauseResume, 0);
            Controls.SetChildIndex(hotKeyScreenshot, 0);
            Controls.SetChildIndex(shortcutsLabel, 0);
            Controls.SetChildIndex(soundRecordingLabel, 0);
            Controls.SetChildIndex(optionsLabel, 0);
            bottomPanel.ResumeLayout(false);
            ((ISupportInitialize)errorProvider).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
