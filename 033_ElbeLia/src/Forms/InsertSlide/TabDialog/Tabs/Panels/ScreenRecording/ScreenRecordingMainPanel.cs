/*
 * Stacks three fill-docked child panels (progress, recordings list, and a no-recordings info
 * panel) in the same area and switches between them by hiding the others and bringing one to the
 * front. Clicks to create a recording from either the info panel or the recordings panel are
 * funnelled into a single StartRecording event. Most other members pass straight through to the
 * recordings panel: delete and selection events, import contexts, item count and recording name.
 * Progress updates go through a clamp that stops the percentage from moving backward until a zero
 * resets it.
 */
using System;
using System.Windows.Forms;
using Zaldaren.Capture.Recording;
using ElbeLia.Capture.Import;
using ElbeLia.Capture.Interfaces;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Forms.InsertSlide.TabDialog.Tabs.Panels.ScreenRecording
{
    public sealed partial class ScreenRecordingMainPanel : BaseTab
    {
        public ScreenRecordingMainPanel()
        {
            InitializeComponent();
            // AttachUIEvents must run after InitializeComponent, because the child panels it
            // subscribes to are only created there.
            AttachUIEvents();
        }

        private void AttachUIEvents()
        {
            infoPanel.CreateRecordingClicked += CreateRecordingClicked;
            screenRecordingPanel.CreateRecordingClicked += CreateRecordingClicked;
        }

        /// <summary>
        /// Both the info panel and the recordings panel route here, so either button raises the
        /// same StartRecording event.
        /// </summary>
        private void CreateRecordingClicked(object sender, EventArgs e)
        {
            NotifyStartRecording();
        }

        public event EventHandler StartRecording;

        internal void NotifyStartRecording()
        {
            OnStartRecording(EventArgs.Empty);
        }

        private void OnStartRecording(EventArgs args)
        {
            StartRecording?.Invoke(this, args);
        }

        /// <summary>
        /// The accessors add and remove handlers directly on the recordings panel's event, so this
        /// panel keeps no handler list of its own.
        /// </summary>
        public event EventHandler DeleteRecordingClicked
        {
            add => screenRecordingPanel.DeleteRecordingClicked += value;
            remove => screenRecordingPanel.DeleteRecordingClicked -= value;
        }

        /// <summary>
        /// All three child panels are docked Fill over the same area, so the other two are hidden
        /// and BringToFront puts the recordings panel on top before it is switched to preview mode.
        /// </summary>
        public void ShowPreviewMode(IRecordings recordings, IRecordingEditor recordingEditor)
        {
            infoPanel.Hide();
            progressPanel.Hide();
            screenRecordingPanel.Show();
            screenRecordingPanel.BringToFront();
            screenRecordingPanel.ShowPreviewMode(recordings, recordingEditor);
        }

        public void ShowInsertMode(string filename, IRecordingEditor recordingEditor)
        {
            infoPanel.Hide();
            progressPanel.Hide();
            screenRecordingPanel.Show();
            screenRecordingPanel.BringToFront();
            screenRecordingPanel.ShowInsertMode(filename, recordingEditor);
        }

        public void UpdateRecordingsList(IRecording deleted)
        {
            screenRecordingPanel.UpdateRecordingsList(deleted);
        }

        // ReSharper disable once AssignNullToNotNullAttribute
        public RecordingImportContext CreateImportContext(ScreenRecorder screenRecorder)
        {
            return screenRecordingPanel.CreateImportContext(screenRecorder);
        }

        internal RecordingImportContext CreateImportContext(IRecording recording)
        {
            return screenRecordingPanel.CreateImportContext(recording);
        }

        public int ItemCount => screenRecordingPanel.ItemCount;

        public IRecording Recording => screenRecordingPanel.Recording;

        public string RecordingName
        {
            get => screenRecordingPanel.RecordingName;
            set => screenRecordingPanel.RecordingName = value;
        }

        public event EventHandler SelectedRecordingChanged
        {
            add => screenRecordingPanel.SelectedRecordingChanged += value;
            remove => screenRecordingPanel.SelectedRecordingChanged -= value;
        }

        public void ShowInfoPanel()
        {
            progressPanel.Hide();
            screenRecordingPanel.Hide();
            infoPanel.BringToFront();
            infoPanel.Show();
        }

        public void ShowProgress()
        {
            infoPanel.Hide();
            screenRecordingPanel.Hide();
            progressPanel.Show();
            progressPanel.BringToFront();
        }

        /// <summary>
        /// ShowProgress gets the opposite of busy, so passing true turns the progress display off.
        /// </summary>
        public void ShowBusy(bool busy)
        {
            progressPanel.ShowProgress = !busy;
        }

        /// <summary>
        /// Highest percentage reported since the last zero, kept so the displayed progress never
        /// moves backward.
        /// </summary>
        private int lastPercent = 0;

        public void UpdateProgress(int percent)
        {
            // For example, after 40 a call with 30 still shows 40; a call with 0 resets and shows
            // 0, and a following 10 then shows 10.
            if (percent == 0)
            {
                // Reset
                lastPercent = 0;
            }
            else
            {
                // We always want to get to 100 %, so drop people down, but don't allow back. 
                percent = Math.Max(percent, lastPercent);
                lastPercent = percent;
            }

            progressPanel.UpdateProgress(percent);
        }

        public void SetStatusMessage(string message)
        {
            var action = message;
            progressPanel.SetStatusMessage(action);
        }
    }
}
