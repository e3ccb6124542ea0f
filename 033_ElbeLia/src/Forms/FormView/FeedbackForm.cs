/*
 * Runs a modal dialog that edits one feedback message: its rich text, an optional audio clip and a
 * branching target. The static Show method copies the caller's values into a new instance through
 * its properties, shows it, and on OK hands the text, sound file and branching back through the
 * ref parameters. Audio events set AudioChanged, which GetSoundFile later uses to decide whether
 * to overwrite the names in an existing SoundFile. The constructor stores the instance in a static
 * field that closing and disposing clear, so the embedded text box can read this form's hyperlinks
 * and triggers.
 */
using ElbeLia.Forms.FormView.QuestionControls;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Zaldaren.Windows.Forms;
using System.Linq;
using Zaldaren.Audio.Design;
using Zaldaren.Audio.Design.Dialogs;
using Zaldaren.Audio.Dialogs;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing.Text;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using ElbeLia.Commands.FormViewCommands;
using Zaldaren.Text.Forms;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Drawing;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Ribbon.Items.Containers.Strips;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Configuration;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using Zaldaren.Enums;
using Zaldaren;

namespace ElbeLia.Forms.FormView
{
    public sealed partial class FeedbackForm : BaseDialogForm
    {
        public FeedbackForm()
        {
            // Starts unchanged. Only the audio handlers, the OK-while-recording path and
            // InitializeAudio change this flag afterwards.
            AudioChanged = false;

            InitializeComponent();
            // FeedbackTextBox reads this static through Current to find its hyperlinks and
            // triggers, so it must be set before any of them are queried.
            current = this;
            richTextBoxCorrect.DisplayFont = new GdiFont(MetroTheme.Fontname, 12, FontStyle.Regular);
            // The text box overlaps the formatting control by 20 px and ends 10 px above the audio
            // label. For example, a control bottom of 60 and a label top of 300 give Top 40 and
            // Height 250.
            richTextBoxCorrect.Top = formattingControl.Bottom-20;
            richTextBoxCorrect.Height = labelExAudio.Top - 10 - richTextBoxCorrect.Top;
            richTextBoxCorrect.ForeColor = MetroTheme.ColorTable.WindowTextColor;
            richTextBoxCorrect.OnAddHyperLink += richTextBoxCorrect_OnAddHyperLink;
            richTextBoxCorrect.OnEditHyperLink += richTextBoxCorrect_OnEditHyperLink;
            richTextBoxCorrect.OnOpenHyperLink += richTextBoxCorrect_OnOpenHyperLink;
            richTextBoxCorrect.OnRemoveHyperLink += richTextBoxCorrect_OnRemoveHyperLink;
            richTextBoxCorrect.OnCopyHyperLink += richTextBoxCorrect_OnCopyHyperLink;
          

            audioControl.NarrationButtonVisible = false;
            formattingControl.AllowHyperlinks = true;
            formattingControl.HideFontSelector = true;
            formattingControl.HyperlinkClicked += formattingControl_HyperlinkClicked;
            
            ShowHelpLink = true;
            comboBoxBranching.SelectedIndexChanged +=ComboBoxBranchingSelectedIndexChanged;

            if (StoryFile.CurrentProject != null)
               audioControl.TempFolder = StoryFile.CurrentProject.TempDirectory;

            // The control keeps the inverse of the workspace setting. OnFormClosing inverts it
            // again when writing it back.
            audioControl.ConfirmOverwrite = !Zaldaren.Design.Workspace.ConfirmAudioDelete;
            // Built once per form. Dispose releases it.
            audioContextMenu = CreateAudioContextMenu();
           

        }

        /// <summary>
        /// Writes the chosen item's type and guid straight into the branching object passed to
        /// Show, so the selection is stored on that object as soon as it changes.
        /// </summary>
        private void ComboBoxBranchingSelectedIndexChanged(object sender, EventArgs e)
        {
            var selected = comboBoxBranching.SelectedItem as BranchingComboBoxItem;
            if (selected != null)
            {
                branch.BranchingType = selected.Type;
                branch.BranchGuid = selected.Guid;
            }
        }

        static FeedbackForm current;
        public static FeedbackForm Current
        {
            get
            {
                return current;

            }
        }



        /// <summary>
        /// Returns true only when the dialog closes with OK. In every other case the ref arguments
        /// keep the values the caller passed in.
        /// </summary>
        public static bool Show(ref string rtf, ref SoundFile soundFile, ISlide excludeFromBranching, ref IBranchingData branching, bool displayNoneOption, IHyperlinkList hyperlinks,
            List<ITriggerBase> triggers, ITextBaseFormat textBaseFormat, ITriggerProvider triggerProvider)
        {
            using (FeedbackForm formview = new FeedbackForm())
            {
                formview.Rtf = rtf;
                formview.SoundFile = soundFile;

                // The single slide to leave out of the branching list is wrapped in a one-element
                // array.
                formview.ExcludeFromBranching = new[] {excludeFromBranching};

                formview.ShowNoneOption = displayNoneOption;

                // Project, ShowNoneOption and the exclusion list are assigned before Branch,
                // because the Branch setter selects from the combo's items as they stand at that
                // moment.
                formview.Project = StoryFile.CurrentProject;
                formview.Branch = branching;
                formview.hyperlinks = hyperlinks;
                formview.triggers = triggers;
                formview.richTextBoxCorrect.TextBaseFormat = textBaseFormat;
                formview.richTextBoxCorrect.TextEditor.Hyperlinks = hyperlinks;
                formview.richTextBoxCorrect.TextEditor.Triggers = new TriggerList(triggers);
                formview.richTextBoxCorrect.TextEditor.TriggerProvider = triggerProvider;

                // A question host is attached only while a FormView instance exists.
                if (FormView.Instance != null)
                    formview.richTextBoxCorrect.Host = new QuestionTextHost(formview.richTextBoxCorrect, FormView.Instance.QuestionControl);

                if (formview.ShowDialog() == DialogResult.OK)
                {
                    rtf = formview.Rtf;
                    // GetSoundFile may create a recording asset and clears recording temp files,
                    // so it runs only on the OK path.
                    soundFile = formview.GetSoundFile();
                    branching = formview.Branch;

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The getter returns the document's State. The setter accepts either RTF or a saved state.
        /// </summary>
        public string Rtf
        {
            get { return richTextBoxCorrect.Document.State; }
            set { richTextBoxCorrect.LoadRtfOrState(value); }
        }

        public SoundFile SoundFile
        {
            get { return soundFile; }

            set
            {
                soundFile = value;
                // A null value only clears the field and leaves the audio control as it is.
                if (soundFile == null) return;

                var filename = value.FileName;
                // The local copy is passed by ref, so any change the control makes to the name
                // does not reach value.FileName.
                audioControl.OpenFile(ref filename);
                audioControl.OriginalFileName = value.OriginalFileName;
            }
        }

        public IHyperlinkList Hyperlinks
        {
            get { return hyperlinks; }
        }

        public List<Zaldaren.Design.Triggers.ITriggerBase> Triggers
        {
            get { return triggers; }
        }

        public IBranchingData Branch
        {
            get { return branch; }
            set
            {
                branch = value;
                // Disabling is one-way here: assigning a non-null branch later does not re-enable
                // the combo. SelectBranch ignores null.
                if(branch == null)
                    comboBoxBranching.Enabled = false;

                SelectBranch();
            }
        }

        public bool ShowNoneOption
        {
            get { return comboBoxBranching.ShowNoneOption; }
            set { comboBoxBranching.ShowNoneOption = value; }
        }

        public ISlide[] ExcludeFromBranching
        {
            get { return comboBoxBranching.ExcludeSlides; }
            set { comboBoxBranching.ExcludeSlides = value; }
        }

        /// <summary>
        /// Builds the result from the audio control's current file. A new recording turned into an
        /// asset supplies the original name in place of the control's.
        /// </summary>
        public SoundFile GetSoundFile()
        {
            string filename = audioControl.Filename;
            string originalFileName = audioControl.OriginalFileName;

            string recordingPath;
            if (CreateRecordingAsset(out recordingPath))
                originalFileName = recordingPath;

            if (soundFile == null)
                soundFile = new SoundFile(filename, originalFileName) { AudioChanged = true };
            else
            {
                // An existing sound file takes the form's AudioChanged value, and its names are
                // overwritten only when that value is true.
                soundFile.AudioChanged = AudioChanged;
                if (AudioChanged)
                {
                    soundFile.FileName = filename;
                    // After the audio is removed, the original name is cleared in both the control
                    // and the result.
                    if (string.IsNullOrEmpty(soundFile.FileName))
                    {
                        audioControl.OriginalFileName = string.Empty;
                        originalFileName = string.Empty;
                    }
                    soundFile.OriginalFileName = originalFileName;
                }
            }

            audioControl.ClearRecordingTemp();

            return soundFile;
        }

        /// <summary>
        /// Acts only when the control flags a pending recording. It saves the recording to the
        /// control's original file name, converts that PCM WAV to MP3 in the temp folder and
        /// imports the first result as a project audio asset. It returns false, with an empty path,
        /// when no recording is flagged, when the file is missing or has zero length, or when no
        /// MP3 exists afterwards.
        /// </summary>
        private bool CreateRecordingAsset(out string path)
        {
            if (audioControl.CreateRecordingAsset)
            {
                AudioListItem f = null;

                IAudioProperties properties = Zaldaren.Audio.DataModel.Design.AudioProperties.Create();
                properties.Filename = audioControl.OriginalFileName;

                if (File.Exists(properties.Filename) && (audioControl.AudioLengthInMilliseconds() > 0))
                {
                    audioControl.SaveAs(properties);
                    f = AudioProgress.ConvertPcmWavFileToMp3(properties.Filename, audioControl.TempFolder).First();
                }

                // Recording temp files are cleared here whether or not the conversion produced
                // anything.
                audioControl.ClearRecordingTemp();

                if (f == null)
                {
                    path = string.Empty;
                    return false;
                }

                if (f != null && !string.IsNullOrEmpty(f.Mp3FilePath) && File.Exists(f.Mp3FilePath))
                {
                    using (new WaitCursor())
                    {
                        var asset = Project.Assets.CreateAudioAsset(f.Mp3FilePath, f.OriginalFileName, AudioImportSource.Recording,
                        delegate (IMutableAudioAsset mutableAudioAsset)
                        {
                            // The asset gets a display name built from the recording resource
                            // string and an empty Source.
                            mutableAudioAsset.CalculateDisplayName(Zaldaren.Design.Properties.Resources.RecordingAssetName);
                            mutableAudioAsset.Source = string.Empty;
                        }, f.PcmWaveFileName
                        );

                        // The caller stores this working filename as the sound file's original
                        // name.
                        path = asset.WorkingFilename;
                        return true;
                    }
                }
            }


            path = string.Empty;
            return false;
        }

        /// <summary>
        /// Walks the combo's items and selects the first whose type matches. Slide entries must
        /// also match the guid, because many slides share that type. When nothing matches, the
        /// first item is selected.
        /// </summary>
        private void SelectBranch()
        {
            if (branch != null)
            {
                foreach (BranchingComboBoxItem item in comboBoxBranching.Items)
                {
                    if (item.Type == branch.BranchingType)
                    {

                        if (item.Type == ShapeBranchingType.Slide)
                        {
                            if (item.Guid == branch.BranchGuid)
                            {
                                comboBoxBranching.SelectedItem = item;
                                return;
                            }
                        }
                        else
                        {
                            comboBoxBranching.SelectedItem = item;
                            return;
                        }

                       
                    }
                }

                comboBoxBranching.SelectedIndex = 0;
            }
        }

        public IProject Project
        {
            get { return project; }
            set
            {
                project = value;

                // Swaps only the typeface for the project's prompt font and keeps the current
                // point size, which is 12 from the constructor.
                if (project != null)
                    richTextBoxCorrect.DisplayFont = Zaldaren.Drawing.Text.Fonts.CreateDefaultFont(project.PromptFontName, richTextBoxCorrect.DisplayFont.SizeInPoints);
                
                comboBoxBranching.Project = project;
            }
        }

        /// <summary>
        /// Assigning the same guid again does not reload the audio.
        /// </summary>
        public Guid AudioGuid
        {
            get { return audioguid; }
            set
            {
                if (audioguid != value)
                {
                    audioguid = value;
                    InitializeAudio();
                }
            }
        }

        public IAsset Asset
        {
            get { return asset; }
        }

        public bool AudioChanged
        { get; set; }

        public bool HasAudio
        {
            get
            {
                return audioControl != null && audioControl.AudioLengthInMilliseconds() > 0;
            }
        }

        /// <summary>
        /// Loads the asset for audioguid into the control. When the guid is empty or the asset
        /// cannot be found, audiotempfile keeps its previous value, which starts empty, and that
        /// value is still opened. AudioChanged is then reset, because a load is not a user edit.
        /// </summary>
        void InitializeAudio()
        {
            if (Project != null)
            {
                if (audioguid != Guid.Empty)
                {
                    asset = Project.Assets.FindAsset(audioguid);
                    if (asset != null)
                    {
                        audiotempfile = asset.SaveAssetToTempFile();
                    }
                }

                audioControl.OpenFile(ref audiotempfile, Project.TempDirectory);
               
            }
            AudioChanged = false;
        }
        /// <summary>
        /// When the editor returns an output file, it replaces the clip. The original name and the
        /// recording flag are read before the editor runs and are put back after the reload, so
        /// both survive the edit.
        /// </summary>
        void AudioControlEditAudioClick()
        {
            if (!string.IsNullOrEmpty(audioControl.Filename))
            {
                string outputfile = string.Empty;
                string durationstring = string.Empty;
                var originalFileName = audioControl.OriginalFileName;
                var createRecordingAsset = audioControl.CreateRecordingAsset;

                if (AudioEditorForm.Edit(Project.TempDirectory, audioControl.Filename, ref outputfile, ref durationstring))
                {
                    if (!string.IsNullOrEmpty(outputfile))
                    {
                        audioControl.OpenFile(ref outputfile);
                        audioControl.OriginalFileName = originalFileName;
                        audioControl.CreateRecordingAsset = createRecordingAsset;
                        AudioChanged = true;
                    }
                }
            }
        }

        void AudioControlAudioChanged()
        {
            AudioChanged = true;
        }
        void AudioControlAudioDeleted()
        {
            AudioChanged = true;
        }
        /// <summary>
        /// The open button shows a menu of audio sources instead of opening a file directly.
        /// </summary>
        void AudioControlOpenClick()
        {
            audioContextMenu.ShowStandalone(audioControl.openbutton);
        }

        /// <summary>
        /// Adds three audio-source commands to a single menu, and places the text-to-speech command
        /// in the "generate" group.
        /// </summary>
        private RibbonContextPopup CreateAudioContextMenu()
        {
            RibbonContextPopup contextMenu = new RibbonContextPopup();
            RibbonMenu menu = new RibbonMenu();
            contextMenu.Items.Add(menu);

            bpe<Zaldaren.Design.Commands.FeedbackFormAudioFromFileCommand>(menu);
            bpe<Zaldaren.Design.Commands.FeedbackFormMediaLibraryCommand>(menu);
            bpe<Zaldaren.Design.Commands.FeedbackFormTextToSpeechCommand>(menu,"generate");

            return contextMenu;
        }

        /// <summary>
        /// Only matters while recording. It stops the recording, pumps pending messages and waits
        /// 100 ms before flagging the audio as changed, so GetSoundFile sees the stopped recording.
        /// </summary>
        void OkButtonClick(object sender, EventArgs e)
        {
            if (!audioControl.IsRecording()) return;
            audioControl.Stop();
            Application.DoEvents();
            Thread.Sleep(100);
            AudioChanged = true;
        }

        void formattingControl_HyperlinkClicked(object sender, EventArgs e)
        {
            // The command is looked up by name, and the null-conditional call does nothing when no
            // such command exists.
            var command = Zaldaren.Design.Commands.Command.GetCommand("RibbonHyperlink") as Zaldaren.Design.Commands.Ribbon.RibbonHyperlinkCommand;
            command?.AddEditHyperlink(richTextBoxCorrect.TextEditor);
        }

        /// <summary>
        /// Stops any playback or recording and then waits 100 ms in every case. It then clears the
        /// static form reference and the shared formatter editor, and saves the
        /// overwrite-confirmation choice back to the workspace.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (audioControl.IsPlaying || audioControl.IsRecording())
            {
                audioControl.Stop();
                Application.DoEvents();
            }           

            Thread.Sleep(100);

            base.OnFormClosing(e);
            current = null;

            Zaldaren.Design.UI.Ribbon.FormatterContext.TextEditor = null;
            Zaldaren.Design.Workspace.ConfirmAudioDelete = !audioControl.ConfirmOverwrite;
        }
        
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Enter presses OK unless focus is in the text box, where it inserts a line, or on
            // another button, which handles Enter itself. Once OK is pressed the key is consumed.
            if (keyData == Keys.Enter && !richTextBoxCorrect.ContainsFocus &&
                (okButton.ContainsFocus || !(ActiveControl is IButtonControl)))
            {
                okButton.PerformClick();
                return true;
            }

            if (keyData == (Keys.Control | Keys.I) && Zaldaren.Design.UI.Ribbon.FormatterContext.TextEditor != null)
            {
                Zaldaren.Design.UI.Ribbon.FormatterContext.TextEditor.Control.Document.Selection.Font.Italic =
                    !Zaldaren.Design.UI.Ribbon.FormatterContext.TextEditor.Control.Document.Selection.Font.Italic;
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// The text editor is created at load time and published to the shared formatter context,
        /// which OnFormClosing clears again. The hyperlink button stays enabled only when Show
        /// supplied a hyperlink list.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            formattingControl.TextEditor = new TextEditor(richTextBoxCorrect);
            Zaldaren.Design.UI.Ribbon.FormatterContext.TextEditor = formattingControl.TextEditor;

            ActiveControl = richTextBoxCorrect;
            richTextBoxCorrect.Focus();

            formattingControl.AllowHyperlinks = hyperlinks != null;
        }

        /// <summary>
        /// The feedback-form hyperlink command is fetched from the command registry by name on each
        /// call. The five handlers below use it.
        /// </summary>
        FormViewHyperlinkCommand GetHyperlinkCommand()
        {
            return Zaldaren.Design.Commands.Command.GetCommand("FormViewHyperlinkFeedbackForm") as FormViewHyperlinkCommand;
        }

        void richTextBoxCorrect_OnRemoveHyperLink(object sender, EventArgs e)
        {
            GetHyperlinkCommand().RemoveHyperlink();
        }

        void richTextBoxCorrect_OnOpenHyperLink(object sender, EventArgs e)
        {
            GetHyperlinkCommand().OpenHyperlink();
        }

        /// <summary>
        /// Editing and adding both run the command's Execute.
        /// </summary>
        void richTextBoxCorrect_OnEditHyperLink(object sender, EventArgs e)
        {
            GetHyperlinkCommand().Execute();
        }

        void richTextBoxCorrect_OnAddHyperLink(object sender, EventArgs e)
        {
            GetHyperlinkCommand().Execute();
        }

        void richTextBoxCorrect_OnCopyHyperLink(object sender, EventArgs e)
        {
            GetHyperlinkCommand().CopyHyperlink();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The audio popup created in the constructor is released here, and the static form
                // reference is cleared as well as on close.
                audioContextMenu.Dispose();

                if (components != null)
                    components.Dispose();

                current = null;
            }

            base.Dispose(disposing);
        }

        protected override InProductContentId? InProductContentId => Zaldaren.InProductContentId.FeedbackForm;

        /// <summary>
        /// Label that draws its own text vertically centred and then draws the "leave blank"
        /// resource text in 13-point italic directly after it. In design mode it falls back to the
        /// base painting.
        /// </summary>
        sealed class LabelExFeedback : MetroLabel
        {
            protected override void OnPaint(PaintEventArgs e)
            {
                if (IDE.DesignMode)
                {
                    base.OnPaint(e);
                    return;
                }

                Color foreColor = this.ForeColor;

                if (!this.Enabled)
                    foreColor = SystemColors.GrayText;

                // Wraps words. Mnemonic prefixes are hidden when keyboard cues are off, and are
                // drawn literally when UseMnemonic is false.
                DrawTextFlags flags = DrawTextFlags.DT_WORDBREAK;
                if (this.UseMnemonic && !this.ShowKeyboardCues)
                {
                    flags |= DrawTextFlags.DT_HIDEPREFIX;
                }
                else if (!this.UseMnemonic)
                {
                    flags |= DrawTextFlags.DT_NOPREFIX;
                }

                Rectangle rectangle = this.ClientRectangle;

                var text = Text;
                var blankText = Resources.InteractionFeedbackLeaveBlank;
                // DT_CALCRECT measures the text height without drawing it. For example, a 40 px
                // client area and a 16 px text height shift the drawing rectangle down by 12.
                var calculatedHeight = gdi32.DrawText(e.Graphics, text, this.Font, this.ForeColor, rectangle, flags | DrawTextFlags.DT_CALCRECT);
                rectangle.Offset(0, (rectangle.Height - calculatedHeight) / 2);
                gdi32.DrawText(e.Graphics, text, this.Font, foreColor, rectangle, flags);

                var size = TextRenderer.MeasureText(text, this.Font);
                // gunna starts where the measured label text ends, on the same row, and takes the
                // remaining width for the blank hint.
                Rectangle gunna = new Rectangle(rectangle.X+size.Width, rectangle.Y,  rectangle.Width-size.Width,  rectangle.Height);

                using (var font = new DeviceIndependentFont(MetroTheme.Fontname, 13, FontStyle.Italic))
                    gdi32.DrawText(e.Graphics, blankText, font, foreColor, gunna, flags);
            }
        }
    }
}
