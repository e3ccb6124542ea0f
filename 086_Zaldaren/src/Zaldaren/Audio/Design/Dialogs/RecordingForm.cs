/*
 * A recording dialog built around an AudioPod control. StartRecording allows one open instance at
 * a time through the static recform, applies the caller's properties and temp folder, and shows
 * the form modally. On OK it stops the pod and saves into those properties only if the recording
 * has length. The form is disposed and the static is cleared on every path. While open, the form
 * shows the shared slide-notes window on its first activation, and forwards the pod's edit request
 * through DoEditAudio after stopping the pod and closing the notes.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Zaldaren.Audio.Design;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Audio.Design.Dialogs
{
    public sealed class RecordingForm : AudioBaseDialogForm
    {
        #region Constructors
        /// <summary>
        /// Created in InitializeComponent. The constructor must call InitializeComponent before
        /// HookUpEvents, which subscribes to this control's events.
        /// </summary>
        private AudioPod audioPod;

        public RecordingForm()
        {
            InitializeComponent();

            this.linklabelSettings.LinkColor = Drawing.ZaldarenColors.LinkColor;
            this.linklabelSettings.ActiveLinkColor = Drawing.ZaldarenColors.LinkColor;
            this.linklabelSettings.VisitedLinkColor = Drawing.ZaldarenColors.LinkColor;
            // The settings link is hidden and disabled here, so its LinkClicked handler is
            // attached but cannot be reached through the UI.
            this.linklabelSettings.Enabled = false;
            this.linklabelSettings.Visible = false;

            this.FormBorderStyle = FormBorderStyle.FixedSingle;

            HookUpEvents();
        }

        private void HookUpEvents()
        {
            FormClosing += new FormClosingEventHandler(RecordingForm_Closing);
            this.linklabelSettings.LinkClicked += new LinkLabelLinkClickedEventHandler(llabelFormat_LinkClicked);
            audioPod.EditAudioClick += new AudioNotifyEvent(audioPod_EditAudioClick);
            audioPod.NarrationClick += audioPod_NarrationClick;
            okButton.Click += okButton_Click;
        }

        #endregion


        #region Dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code
        private System.Windows.Forms.LinkLabel linklabelSettings;

        private readonly System.ComponentModel.Container components = null;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RecordingForm));
            this.linklabelSettings = new System.Windows.Forms.LinkLabel();
            this.audioPod = new Zaldaren.Audio.Design.Dialogs.AudioPod();
            this.bottomPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // bottomPanel
            // 
            resources.ApplyResources(this.bottomPanel, "bottomPanel");
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            // 
            // linklabelSettings
            // 
            resources.ApplyResources(this.linklabelSettings, "linklabelSettings");
            this.linklabelSettings.BackColor = System.Drawing.Color.Transparent;
            this.linklabelSettings.Name = "linklabelSettings";
            this.linklabelSettings.TabStop = true;
            // 
            // audioPod
            // 
            resources.ApplyResources(this.audioPod, "audioPod");
            this.audioPod.BackColor = System.Drawing.Color.Transparent;
            this.audioPod.Bitrate = Zaldaren.Audio.Design.EncodingBitrates.Br24Kbps;
            this.audioPod.Channels = Zaldaren.Audio.Design.Channels.Mono;
            this.audioPod.ConfirmOverwrite = false;
            this.audioPod.EditButtonVisible = true;
            this.audioPod.ForeColor = System.Drawing.Color.Black;
            this.audioPod.Frequency = Zaldaren.Audio.Design.Frequencies.Fq44KHz;
            this.audioPod.InitialDir = "";
            this.audioPod.LastDir = "";
            this.audioPod.LibraryButtonVisible = false;
            this.audioPod.Name = "audioPod";
            this.audioPod.NarrationButtonVisible = false;
            this.audioPod.OpenButtonVisible = true;
            this.audioPod.OpenFilter = resources.GetString("audioPod.OpenFilter");
            this.audioPod.OriginalFileName = null;
            this.audioPod.ProgressTintColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(227)))), ((int)(((byte)(227)))));
            this.audioPod.SettingsButtonVisible = false;
            this.audioPod.ShowConfirmations = true;
            this.audioPod.ShowConvertProgress = true;
            this.audioPod.ShowMilliSeconds = false;
            this.audioPod.ShowOpenProgress = false;
            this.audioPod.SimpleModeQuality = Zaldaren.Audio.Design.SimpleMode.None;
            this.audioPod.Status = Zaldaren.Audio.Design.AudioStatus.None;
            this.audioPod.TempFolder = null;
            this.audioPod.Uilayout = Zaldaren.Audio.Design.UiLayOut.ButtonsBottom;
            this.audioPod.ValidFileTypes = ".mp3;.wav;.m4a;.wma;.aac;.aiff;.aif;.ogg";
            this.audioPod.OpenClick += audioPod.OpenFileDialog;
            // 
            // RecordingForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.audioPod);
            this.Controls.Add(this.linklabelSettings);
            this.Name = "RecordingForm";
            this.Controls.SetChildIndex(this.linklabelSettings, 0);
            this.Controls.SetChildIndex(this.audioPod, 0);
            this.Controls.SetChildIndex(this.bottomPanel, 0);
            this.bottomPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        protected override InProductContentId? InProductContentId
        {
            get { return Zaldaren.InProductContentId.AudioRecordingForm; }
        }

        public AudioPod AudioPod
        {
            get { return audioPod; }
        }

        public IAudioProperties Props
        {
            get
            {
                // Only the getter guards against a missing pod; the setter writes straight through
                // to audioPod.
                if (audioPod == null) return null;
                return audioPod.RecordingProperties;
            }
            set { audioPod.RecordingProperties = value; }
        }

        public bool CanEditFromRecordForm
        {
            set { audioPod.EditButtonVisible = value; }
        }

        public bool ShowConfirmations
        {
            set { audioPod.ShowConfirmations = value;}
        }

        /// <summary>
        /// Backed by the static SlideNotesDialog.Notes, so the value is shared with the notes
        /// window rather than stored on this form.
        /// </summary>
        public string Notes
        {
            get { return SlideNotesDialog.Notes; }
            set { SlideNotesDialog.Notes = value; }
        }

        public bool ShowNotes
        {
            get { return audioPod.NarrationButtonVisible; }
            set { audioPod.NarrationButtonVisible = value; }
        }

        /// <summary>
        /// Raised with the pod's current file name when the pod's edit button is clicked; with no
        /// subscriber, the click only stops the pod and closes the notes.
        /// </summary>
        public event AudioDoEditEventHandler DoEditAudio;

        public void Stop()
        {
            audioPod.Stop();
        }

        /// <summary>
        /// Runs on every close path, including Cancel, so the pod is always stopped before the form
        /// goes away.
        /// </summary>
        void RecordingForm_Closing(object sender, CancelEventArgs e)
        {
            Stop();

            // wait inA few milliseconds for the wav device to close
            System.Threading.Thread.Sleep(200);
        }
        #region Event Handlers

        private void llabelFormat_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Ignored while recording. Otherwise playback is stopped first, and only if the
            // settings dialog returns true are the default sample rate and bits per sample copied
            // into the recording properties.
            if (audioPod.Status == AudioStatus.Recording) return;

            audioPod.Stop();

            if (AudioRecordingSettings.ShowAudioRecordingSettings(null, audioPod.RecordingProperties.CanChangeRecordingSettings))
            {
                audioPod.RecordingProperties.SamplesPerSecond = AudioDefaultsSettings.RecordingSampleRate;
                audioPod.RecordingProperties.Bits = AudioDefaultsSettings.RecordingBitsPerSample;
            }
        }

        private void audioPod_StatusChanged()
        {
        }

        void audioPod_EditAudioClick()
        {
            audioPod.Stop();
            SlideNotesDialog.CloseSlideNotes();
            if (DoEditAudio != null) DoEditAudio(audioPod.Filename);
        }

        /// <summary>
        /// The form is brought to front on every activation, but the notes window is considered
        /// only once per form instance, guarded by activated.
        /// </summary>
        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
            BringToFront();
            if (!activated)
            {
                ShowSlideNotesIfNeeded();
                activated = true;
            }
        }

        private void ShowSlideNotesIfNeeded()
        {
            if (SlideNotesDialog.shouldshownotes)
                SlideNotesDialog.ShowNotes(this, Notes);
        }

        private bool activated;

        #endregion

        /// <summary>
        /// Non-null only while StartRecording is running; it serves as the single-instance guard.
        /// </summary>
        public static RecordingForm recform = null;

        /// <summary>
        /// Returns false at once if a recording form is already open. Returns true only for OK with
        /// a recording longer than 0 ms. Example: OK with a 0 ms recording clears the temp data and
        /// falls through to return false.
        /// </summary>
        public static bool StartRecording(IAudioProperties props, Form parentform, string projectTempFolder="", bool canEditFromRecordForm= true)
        {
            if (recform != null) return (false);
            recform = new RecordingForm();
            try
            {
                recform.Props = props;

                recform.CanEditFromRecordForm = canEditFromRecordForm;

                if (!string.IsNullOrEmpty(projectTempFolder))
                    recform.audioPod.TempFolder = projectTempFolder;

                if (parentform != null)
                {
                    recform.Icon = parentform.Icon;
                }

                if (recform.ShowDialog(parentform) == DialogResult.OK)
                {
                    recform.Stop();
                    if (recform.audioPod.AudioLengthInMilliseconds() > 0)
                    {
                        recform.audioPod.SaveAs(props);
                        recform.audioPod.ClearRecordingTemp();
                        return (true);
                    }

                    recform.audioPod.ClearRecordingTemp();
                }
                else
                {
                    recform.Stop();
                }
            }
            finally
            {
                // The finally block releases the form and clears recform even if saving throws, so
                // a later call can open a new form.
                recform.Dispose();
                recform = null;
            }

            return (false);
        }

        void audioPod_NarrationClick()
        {
            SlideNotesDialog.ShowNotes(this, Notes);
        }

        void okButton_Click(object sender, System.EventArgs e)
        {
            Stop();

            // wait inA few milliseconds for the wav device to close
            System.Threading.Thread.Sleep(200);

            // Lets pending window messages be processed after the pause and before the click
            // handling finishes.
            Application.DoEvents();

        }
    }

}
