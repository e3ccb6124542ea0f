/*
 * A modal dialog that lists one audio entry per slide. The user can browse for narration, remove
 * it, or export all audio to a single MP3 file. It runs in one of two modes, fixed on first
 * activation by whether Editor is set. With an Editor, it rebuilds the list from the editor's
 * slides, converts changed entries to PCM wave at the editor's sample rate and replaces each
 * slide's audio. Without one, it shows the caller's AudioListItems and converts changed entries to
 * MP3 files in TempPath. Window bounds are kept as a small XML string in the environment settings:
 * they are read in the constructor and written by Show after the dialog closes.
 */
namespace Zaldaren.Audio.Dialogs
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Zaldaren.Audio.Design;
    using Zaldaren.Audio.Design.Dialogs;
    using Zaldaren.Audio.Controls;
    using Zaldaren.Audio.Presenter;
    using Zaldaren.Runtime.InteropServices;
    using Zaldaren.Windows.Forms;
    using Zaldaren.Windows.Forms.Metro;
    using Zaldaren.Windows.Forms.VisualStyles;
    using Design.Dialogs;
    using System.IO;
    using System.Collections.Generic;
    using System.Linq;
    using Zaldaren.Xml;
    using Properties;

    /// <summary>
    /// Callers must set Editor or AudioListItems, plus TempPath, before the first activation,
    /// because OnActivated reads them once; the static Show does this through an object
    /// initializer.
    /// </summary>
    public sealed class ImportMultiSlidesList : AudioBaseDialogForm
    {
        private Zaldaren.Windows.Forms.Metro.MetroButton buttonRemove;
        private Zaldaren.Windows.Forms.Metro.MetroButton buttonBrowse;
        private AudioSlidesPanel listBoxSlides;
        private Zaldaren.Windows.Forms.Metro.MetroLabel labelTopic;
        private MetroButton buttonExport;

        protected override InProductContentId? InProductContentId => Zaldaren.InProductContentId.AudioPanel;

        private readonly System.ComponentModel.Container components;
        /// <summary>
        /// Stays false until the first OnActivated. It gates the one-time list loading and
        /// OK-handler wiring, and CheckButtons keeps OK, Cancel, Browse and Remove disabled while
        /// it is false.
        /// </summary>
        private bool loaded;
        /// <summary>
        /// Passed to AudioProgress.ConvertFiles in standalone mode only; the editor path ignores
        /// it.
        /// </summary>
        private bool audioConversionCancellable = true;

        /// <summary>
        /// Subscribing here lets every selection change in the panel re-run CheckButtons, and saved
        /// bounds are applied before the form is first shown.
        /// </summary>
        public ImportMultiSlidesList()
        {
            this.InitializeComponent();
            this.listBoxSlides.OnSelectionChange += this.listBoxSlides_OnSelectionChange;
            SetWindowLocation();
        }

        private void SetWindowLocation()
        {
            // Rectangle.Empty is what WindowBounds returns when nothing usable is stored. Manual
            // start position is required, or the form ignores the Location set here.
            WindowState = FormWindowState.Normal;
            var rect = WindowBounds();
            if (rect != Rectangle.Empty)
            {
                StartPosition = FormStartPosition.Manual;
                Location = new Point(rect.X, rect.Y);
                this.Width = rect.Width;
                this.Height = rect.Height;
            }
            else
            {
                StartPosition = FormStartPosition.CenterScreen;
            }
        }

        /// <summary>
        /// The key joins the full type name with the two-letter UI language, e.g.
        /// "Zaldaren.Audio.Dialogs.ImportMultiSlidesList_en", so each UI language keeps its own
        /// saved bounds.
        /// </summary>
        private string StateName => $@"{GetType().FullName}_{System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName}";

        /// <summary>
        /// Load Window location and size based on current data
        /// </summary>
        public Rectangle WindowBounds()
        {
            // Stays Empty when the setting is missing or blank, or when the document has no bounds
            // element. A missing x, y, w or h attribute defaults to 0.
            Rectangle rect = Rectangle.Empty;

            string data = Zaldaren.Windows.Forms.Instances.EnvironmentSettings.GetSetting(StateName, string.Empty);
            if (!string.IsNullOrEmpty(data))
            {
                var doc = new System.Xml.XmlDocument();
                try
                {
                    // There is no catch, so malformed stored XML, or an attribute Convert.ToInt32
                    // cannot parse, throws out of WindowBounds and therefore out of the
                    // constructor.
                    doc.LoadXml(data);
                    if (doc.DocumentElement != null)
                    {
                        var bounds = doc.DocumentElement.SelectSingleNode("bounds");

                        if (bounds != null)
                        {
                            // Location and size
                            var x = Convert.ToInt32(XmlHelper.GetAttribute(bounds, "x", 0));
                            var y = Convert.ToInt32(XmlHelper.GetAttribute(bounds, "y", 0));
                            var width = Convert.ToInt32(XmlHelper.GetAttribute(bounds, "w", 0));
                            var height = Convert.ToInt32(XmlHelper.GetAttribute(bounds, "h", 0));
                            // Only the saved top-left corner is tested. If x=-5000 lies outside
                            // the virtual screen, the form moves to (0,0) but keeps the saved
                            // width and height.
                            rect = new Rectangle(x, y, width, height);

                            // Make sure the location is on the visible screen
                            rect = SystemInformation.VirtualScreen.Contains(new Point(x, y)) ? rect : new Rectangle(0, 0, width, height);
                        }
                    }
                }
                finally
                {
                    doc = null;
                }
            }
            return rect;
        }

        private void SaveState()
        {
            // Show calls this after ShowDialog returns but before the form is disposed, so Left,
            // Top, Width and Height still reflect the closed window.
            var state = GetState();
            Zaldaren.Windows.Forms.Instances.EnvironmentSettings.SetSetting(StateName, state);
        }

        /// <summary>
        /// Get the dialog state
        /// </summary>
        public string GetState()
        {
            // Produces a single-line document such as <?xml version="1.0"
            // encoding="utf-16"?><form><bounds x="10" y="20" w="600" h="400"
            // /><windowstate>Normal</windowstate></form>. The encoding reads utf-16 because a
            // StringWriter reports UTF-16.
            using (StringWriter writer = new StringWriter())
            {
                var xml = new System.Xml.XmlTextWriter(writer) { Formatting = System.Xml.Formatting.None };
                xml.WriteStartDocument();
                xml.WriteStartElement("form");
                GetState(xml);
                xml.WriteEndElement();
                xml.WriteEndDocument();
                xml.Flush();
                xml.Close();

                return writer.ToString();
            }
        }

        /// <summary>
        /// Bounds are written only in Normal state, so closing while maximized or minimized stores
        /// no bounds and the next open is centred. The windowstate element is written but
        /// WindowBounds never reads it.
        /// </summary>
        private void GetState(System.Xml.XmlTextWriter writer)
        {
            if (writer == null)
            {
                throw new ArgumentNullException(nameof(writer));
            }

            // Bounds
            if (WindowState == FormWindowState.Normal)
            {
                writer.WriteStartElement("bounds");
                writer.WriteAttributeString("x", Convert.ToString(Left));
                writer.WriteAttributeString("y", Convert.ToString(Top));
                writer.WriteAttributeString("w", Convert.ToString(Width));
                writer.WriteAttributeString("h", Convert.ToString(Height));
                writer.WriteEndElement();
            }

            // State
            if (WindowState != FormWindowState.Minimized)
            {
                writer.WriteElementString("windowstate", Enum.GetName(typeof(FormWindowState), WindowState));
            }
        }

        /// <summary>
        /// Public callers can only set this; StandAloneOkButtonClick reads it through the private
        /// getter.
        /// </summary>
        public bool AudioConversionCancellable
        {
            private get { return audioConversionCancellable; }
            set { audioConversionCancellable = value; }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportMultiSlidesList));
            this.buttonRemove = new Zaldaren.Windows.Forms.Metro.MetroButton();
            this.buttonBrowse = new Zaldaren.Windows.Forms.Metro.MetroButton();
            this.labelTopic = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.buttonExport = new Zaldaren.Windows.Forms.Metro.MetroButton();
            this.listBoxSlides = new Zaldaren.Audio.AudioSlidesPanel();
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
            // learnMoreLabel
            // 
            resources.ApplyResources(this.learnMoreLabel, "learnMoreLabel");
            // 
            // buttonRemove
            // 
            resources.ApplyResources(this.buttonRemove, "buttonRemove");
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.Click += new System.EventHandler(this.ButtonRemoveClick);
            // 
            // buttonBrowse
            // 
            resources.ApplyResources(this.buttonBrowse, "buttonBrowse");
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.Click += new System.EventHandler(this.ButtonBrowseClick);
            // 
            // labelTopic
            // 
            resources.ApplyResources(this.labelTopic, "labelTopic");
            this.labelTopic.Name = "labelTopic";
            // 
            // buttonExport
            // 
            resources.ApplyResources(this.buttonExport, "buttonExport");
            this.buttonExport.Name = "buttonExport";
            this.buttonExport.Click += new System.EventHandler(this.buttonExport_Click);
            // 
            // listBoxSlides
            // 
            resources.ApplyResources(this.listBoxSlides, "listBoxSlides");
            this.listBoxSlides.Name = "listBoxSlides";
            this.listBoxSlides.TabStop = true;
            //
            // ImportMultiSlidesList
            //
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.buttonExport);
            this.Controls.Add(this.labelTopic);
            this.Controls.Add(this.buttonBrowse);
            this.Controls.Add(this.listBoxSlides);
            this.Controls.Add(this.buttonRemove);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ImportMultiSlidesList";
            this.Controls.SetChildIndex(this.buttonRemove, 0);
            this.Controls.SetChildIndex(this.listBoxSlides, 0);
            this.Controls.SetChildIndex(this.buttonBrowse, 0);
            this.Controls.SetChildIndex(this.labelTopic, 0);
            this.Controls.SetChildIndex(this.bottomPanel, 0);
            this.Controls.SetChildIndex(this.buttonExport, 0);
            this.bottomPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Returns true only when an OK handler set DialogResult.OK. Cancel, closing the window, or
        /// a failed editor conversion (Retry) all give false. parentWindow must be non-null because
        /// its Handle is used before ShowDialog.
        /// </summary>
        public static bool Show(Editor editor, string destinationFolder, IList<AudioListItem> audioListItems, IWin32Window parentWindow, string tempPath, bool cancellable = true)
        {
            using (var dlg = new ImportMultiSlidesList()
            {
                Editor = editor,
                TempPath = tempPath,
                DestinationAudioFolder = destinationFolder,
                AudioListItems = audioListItems,
                AudioConversionCancellable = cancellable
            })
            {
                dlg.UpdateDefaultStartPositionIfHighDpi();

                // Set the owner window
                user32.SetWindowLongPtr(dlg.Handle, (int)WindowLongs.GWL_HWNDPARENT, parentWindow.Handle);
                // Setting DialogResult to any value other than None inside an OK handler closes
                // this modal dialog, including Retry on the editor path.
                bool val = (dlg.ShowDialog(parentWindow) == DialogResult.OK);

                // Save State
                dlg.SaveState();

                return val;
            }
        }

        /// <summary>
        /// Runs on every activation, not just the first. Resetting okButton.DialogResult to None
        /// each time stops the OK button from closing the form by itself, so only the handlers
        /// wired below decide the result.
        /// </summary>
        protected override void OnActivated(System.EventArgs e)
        {
            base.OnActivated(e);

            // Default
            this.okButton.DialogResult = DialogResult.None;
            if (!this.loaded)
            {

                // The mode is chosen here once. The handler is attached only inside the !loaded
                // branch, so reactivating the window never wires OK twice.
                if (this.Editor != null)
                {
                    this.LoadEditorSlides();
                    this.okButton.Click += this.EditorOkButtonClick;
                }
                else
                {
                    this.LoadSlides();
                    this.okButton.Click += this.StandAloneOkButtonClick;
                }
            }
            this.ActiveControl = this.listBoxSlides;
            this.listBoxSlides.Focus();
            // Set before CheckButtons so the buttons enable on this first pass.
            this.loaded = true;
            this.CheckButtons();

        }

        /// <summary>
        /// Builds new AudioListItem objects from the editor's slides, so panel entries in this mode
        /// are separate from AudioListItems. That is why the OK handler looks the caller's items up
        /// again by Index. The int-cast Duration goes to the TimeSpan(long ticks) constructor, so
        /// 10,000,000 means one second.
        /// </summary>
        private void LoadEditorSlides()
        {
            // The try/finally makes sure EndUpdate runs even if reading a slide throws partway
            // through.
            this.listBoxSlides.BeginUpdate();
            try
            {
                this.listBoxSlides.Clear();
                if (this.Editor != null)
                {

                    foreach (AudioSlide slide in this.Editor.AudioSlides)
                    {
                        string file = slide.FileName;
                        this.listBoxSlides.Add(new AudioListItem(slide.Index, slide.Title, file, slide.OutputMp3FilePath, slide.OriginalAudioFilePath, slide.ThumbnailPath, "", new TimeSpan((int)slide.Duration)));
                    }
                }
            }
            finally
            {
                this.listBoxSlides.EndUpdate();
            }
            this.CheckButtons();
        }

        /// <summary>
        /// Adds the caller's own item objects, and StandAloneOkButtonClick later reads AudioChanged
        /// from AudioListItems rather than from the panel. AudioListItems must be non-null here or
        /// the foreach throws.
        /// </summary>
        private void LoadSlides()
        {
            this.listBoxSlides.BeginUpdate();
            try
            {
                this.listBoxSlides.Clear();
                foreach (var audioListItem in this.AudioListItems)
                {
                    this.listBoxSlides.Add(audioListItem);
                }
            }
            finally
            {
                this.listBoxSlides.EndUpdate();
            }
            this.CheckButtons();
        }

        public Editor Editor { get; set; }


        private void listBoxSlides_OnSelectionChange(object sender, System.EventArgs e)
        {
            this.CheckButtons();
        }

        /// <summary>
        /// Browse needs at least one selected entry. Remove needs at least one selected entry with
        /// a non-empty DisplayFileName; the loop stops at the first match, so deleteCount is only 0
        /// or 1.
        /// </summary>
        private void CheckButtons()
        {

            this.okButton.Enabled = this.loaded;
            this.cancelButton.Enabled = this.loaded;
            this.buttonBrowse.Enabled = this.loaded && this.listBoxSlides.SelectedCount > 0;

            int deleteCount = 0;
            foreach (AudioListItem item in this.listBoxSlides.ListBoxAudioSlide)
            {
                if (this.listBoxSlides.ItemSelected(item))
                {
                    if (!string.IsNullOrEmpty(item.DisplayFileName))
                    {
                        deleteCount++;
                        break;
                    }
                }
            }
            this.buttonRemove.Enabled = this.loaded && deleteCount > 0;
        }

        private void ButtonBrowseClick(object sender, System.EventArgs e)
        {
            this.listBoxSlides.DoBrowse();
        }

        /// <summary>
        /// Only an explicit Yes removes the selected entries; No leaves the list unchanged.
        /// </summary>
        private void ButtonRemoveClick(object sender, System.EventArgs e)
        {
            if (MessageBoxEx.ShowWarning(Zaldaren.Audio.Properties.Resources.ConfirmNarrationDelete, MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                this.listBoxSlides.RemoveSelectedItems();
            }
        }

        /// <summary>
        /// Only entries with AudioChanged are converted. Each gets TempPath plus a name built from
        /// the TrackXExtention format with its Index and the MP3 extension. An empty FileName gives
        /// an empty Mp3FilePath, marking the narration as removed. With no items the click does
        /// nothing and the dialog stays open.
        /// </summary>
        private void StandAloneOkButtonClick(object sender, EventArgs e)
        {
            if (this.AudioListItems != null && this.AudioListItems.Count > 0)
            {
                var convertCompletedItems = new List<AudioListItem>();
                foreach (AudioListItem item in this.AudioListItems)
                {
                    if (item.AudioChanged)
                    {
                        item.Mp3FilePath = (!String.IsNullOrEmpty(item.FileName)) ? Path.Combine(TempPath, String.Format(Properties.Resources.TrackXExtention, item.Index, AudioDefaultsSettings.FileExtentionMp3)) : String.Empty;
                        convertCompletedItems.Add(item);
                    }
                }

                if (StandaloneConvertFiles(convertCompletedItems, this.AudioConversionCancellable))
                {
                    this.DialogResult = DialogResult.OK;
                }
            }
        }

        /// <summary>
        /// Success is judged by checking files on disk, not by a return value. Every entry must
        /// have either an empty Mp3FilePath or an existing file, and an empty list counts as
        /// success, so OK with nothing changed closes the dialog.
        /// </summary>
        private bool StandaloneConvertFiles(List<AudioListItem> files, bool conversionCancellable)
        {
            AudioProgress.ConvertFiles(files, TempPath, conversionCancellable);
            return files.All(file => String.IsNullOrEmpty(file.Mp3FilePath) || File.Exists(file.Mp3FilePath));
        }

        /// <summary>
        /// Reads the panel's entries, which in this mode are the editor copies made by
        /// LoadEditorSlides. Each changed entry is given a wave path in TempPath named after its
        /// source file's base name, or an empty path when its file was removed.
        /// </summary>
        private void EditorOkButtonClick(object sender, System.EventArgs e)
        {
            List<AudioListItem> convertCompletedItems = new List<AudioListItem>();
            foreach (AudioListItem item in this.listBoxSlides.ListBoxAudioSlide)
            {
                if (item.AudioChanged)
                {
                    item.PcmWaveFileName = (String.IsNullOrEmpty(item.FileName)) ? String.Empty : Path.Combine(TempPath, Path.GetFileNameWithoutExtension(item.FileName) + AudioDefaultsSettings.FileExtentionWav);
                    convertCompletedItems.Add(item);
                }
            }

            // The editor's SampleRate, cast to int, becomes the conversion frequency. A failed
            // conversion leaves every slide untouched and sets Retry, which closes the dialog with
            // Show returning false.
            if (this.ConvertFilesToPcmWave(convertCompletedItems, (int)this.Editor.SampleRate))
            {
                // Now Need to save these slides
                foreach (AudioListItem item in convertCompletedItems)
                {
                    // Entries whose Index matches no editor slide are skipped without error.
                    AudioSlide slide = this.GetAudioSlide(item);
                    if (slide != null)
                    {
                        // Looks up the caller's entry with the same Index, which may be null, so
                        // its OriginalFileName can mirror the slide's.
                        AudioListItem audioListItem = this.GetAudioListItem(item.Index);
                        // An empty path marks a removal, so the slide loses its audio and is
                        // marked as deleted.
                        if (!String.IsNullOrEmpty(item.PcmWaveFileName) && File.Exists(item.PcmWaveFileName))
                        {
                            slide.OriginalAudioFilePath = item.OriginalFileName;
                            if (audioListItem != null)
                            {
                                audioListItem.OriginalFileName = item.OriginalFileName;
                            }

                            this.Editor.ReplaceAudio(slide, item.PcmWaveFileName);
                        }
                        else // Delete
                        {
                            slide.OriginalAudioFilePath = string.Empty;
                            slide.FileName = Properties.Resources.Deleted;
                            if (audioListItem != null)
                            {
                                audioListItem.OriginalFileName = string.Empty;
                            }

                            this.Editor.ReplaceAudio(slide, string.Empty);
                        }
                    }
                }

                // Tells the editor whether any slide was actually changed in this import.
                this.Editor.EndMultiImport(convertCompletedItems.Count > 0);
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                this.DialogResult = DialogResult.Retry;
            }
        }

        /// <summary>
        /// Returns null when Editor is null or no slide matches; with duplicate indices the first
        /// match wins.
        /// </summary>
        private AudioSlide GetAudioSlide(AudioListItem item)
        {
            return this.Editor?.AudioSlides.Cast<AudioSlide>().FirstOrDefault(slide => slide.Index == item.Index);
        }

        /// <summary>
        /// The null-conditional returns null when no caller list was supplied, as in editor-only
        /// use.
        /// </summary>
        private AudioListItem GetAudioListItem(int idx)
        {
            return this.AudioListItems?.FirstOrDefault(audioListItem => audioListItem.Index == idx);
        }

        /// <summary>
        /// An empty list returns true without creating a progress window. Entries with an empty
        /// PcmWaveFileName are removals and never cause a failure; any other entry whose wave file
        /// is missing does.
        /// </summary>
        private bool ConvertFilesToPcmWave(IList<AudioListItem> audioListItems, int frequency)
        {
            if (audioListItems.Count > 0)
            {
                using (var progress = new AudioProgress())
                {
                    progress.ConvertFilesToPcmWave(audioListItems, frequency, TempPath, AudioStatusType.Saving);
                    if (audioListItems.Any(item => !String.IsNullOrEmpty(item.PcmWaveFileName) && !File.Exists(item.PcmWaveFileName)))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        public IList<AudioListItem> AudioListItems { get; set; }


        public string DestinationAudioFolder { get; set; }

        public string TempPath { get; set; }

        /// <summary>
        /// Needs a caller list with at least one existing MP3. The cast below also requires
        /// AudioListItems to be a List&lt;AudioListItem&gt;, or it throws InvalidCastException.
        /// </summary>
        private void buttonExport_Click(object sender, EventArgs e)
        {
            if (AudioListItems == null || !PresentationHasAudio())
            {
                MessageBoxEx.Show(Properties.Resources.ImporMultiSlideListNoAudioAvailable);
                return;
            }

            string fileName = GetOutputFileName();

            if (string.IsNullOrEmpty(fileName))
            {
                return;
            }

            using (var progress = new AudioProgress())
            {
                var destination = (List<AudioListItem>)AudioListItems;
                // Whether export succeeded is judged only by whether the returned path exists on
                // disk.
                var result = progress.ConvertFilesToSingleMp3(destination, fileName);
                var message = File.Exists(result)
                    ? Properties.Resources.ImportMultiSlideListExportSucceeded
                    : Properties.Resources.ImportMultiSlideListExportFailed;
                MessageBoxEx.ShowInformation(message);
            }
        }

        /// <summary>
        /// The dialog's result is not checked. Cancelling leaves FileName empty, and that empty
        /// string is the caller's only signal to stop.
        /// </summary>
        private static string GetOutputFileName()
        {
            var saveFileDialog = new SaveFileDialog();
            try
            {
                saveFileDialog.Filter = AudioDefaultsSettings.FilterMp3;
                saveFileDialog.FilterIndex = 1;
                Dialog.ShowDialog(saveFileDialog, (IWin32Window)null);
                return saveFileDialog.FileName;
            }
            finally
            {
                saveFileDialog.Dispose();
            }
        }

        /// <summary>
        /// Returns true at the first entry whose Mp3FilePath exists. File.Exists returns false for
        /// null or empty paths, so entries without audio are passed over.
        /// </summary>
        private bool PresentationHasAudio()
        {
            foreach (var item in AudioListItems)
            {
                if (File.Exists(item.Mp3FilePath))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
