/*
 * A WinForms panel in the insert-slide dialog where the user picks or names a screen recording,
 * watches it in an embedded preview host, and chooses how it is inserted: as video, or step by
 * step in one of three modes, into a new or existing scene. ShowInsertMode or ShowPreviewMode sets
 * the panel up. Picking a recording in the selector loads its file into the preview, raises
 * SelectedRecordingChanged and stores the choice in ProgramState.Story.Recordings. The radios and
 * the step-mode combo save their choice in Workspace, and each change reruns UpdateControls.
 * CreateImportContext gathers the scene choice, mode, training settings, name and mouse flag into
 * a RecordingImportContext for the caller.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Capture.Controls.FlashbackPreviewControl;
using Zaldaren.Capture.Recording;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Enums;
using ElbeLia.Capture.Import;
using ElbeLia.Capture.Interfaces;
using ElbeLia.Capture.Settings;
using ElbeLia.Forms.CaptureSettings;
using ElbeLia.Properties;
using ElbeLia.Shared;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace ElbeLia.Forms.InsertSlide.TabDialog.Tabs.Panels.ScreenRecording
{
    // The insert-slide dialog's own Resources (its images) would hide the program's strings.
    using Resources = ElbeLia.Properties.Resources;

    public sealed class ScreenRecordingsPanel : UserControl
    {
        /// <summary>
        /// Stays null in design mode and after Dispose, so every use checks for null first.
        /// </summary>
        PreviewHost preview;
        /// <summary>
        /// Backing field for ShowMouseInVideoExport. It follows checkBoxShowMouse through the
        /// CheckedChanged handler.
        /// </summary>
        bool showMouseInVideoExport;

        public ScreenRecordingsPanel()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            InitializeComponent();

            // Hooked here rather than in the designer code. PopulateRecordingsCombo's selection
            // fires it, which loads the movie and updates the story.
            comboBoxRecordingSelector.SelectedIndexChanged += comboBoxRecordingSelector_SelectedIndexChanged;

            buttonRecordScreen.Image = SR.GetSharedImage(SharedImages.Record);            
            
            // Item order matters: View, Try and Test land at indices 0, 1 and 2, which InsertType
            // and Workspace.ScreenRecordingSelectedStepByStepMode use.
            LoadViewModeSteps();

            // The designer sets Checked = true before it attaches
            // checkBoxShowMouse_CheckedChanged, so that handler never ran for the initial value
            // and the property is synced here instead.
            ShowMouseInVideoExport = checkBoxShowMouse.Checked;

            CreatePreviewHost();
        }

        void CreatePreviewHost()
        {
            // In the designer no preview host is created.
            if (IDE.DesignMode) return;

            // Fixed pixel bounds inside panelEx1. Anchoring to all four sides makes the host
            // stretch when the panel resizes.
            preview = new PreviewHost 
            {
                Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top,
                Location = new Point(298, 17),
                Name = "preview",
                Padding = new Padding(1),
                Size = new Size(600, 407),
                TabIndex = 11,
                TabStop = false,
            };

            panelEx1.Controls.Add(preview);
        }

        void LoadViewModeSteps()
        {
            // Clearing first keeps repeated calls from stacking duplicate entries.
            comboBoxStepByStepMode.Items.Clear();
            comboBoxStepByStepMode.AddItem(Resources.ViewModeSteps);
            comboBoxStepByStepMode.AddItem(Resources.TryModeSteps);
            comboBoxStepByStepMode.AddItem(Resources.TestModeSteps);
        }

        #region public props
        public string RecordingName
        {
            get { return textBoxRecordingName.Text; }
            set
            {
                textBoxRecordingName.Text = value;
            }
        }

        public IRecording Recording
        {
            // Null when nothing is selected. A selected item that is not an IRecording makes the
            // cast throw.
            get { return (IRecording)comboBoxRecordingSelector.SelectedItem; }
        }
        #endregion  

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            
            // Invalidate(true) repaints the host and its child controls after a resize.
            if (preview != null) preview.Invalidate(true);           
        }

        public void LoadMovie(string filename)
        {
            // UpdateRecordingsList passes null here once its list becomes empty.
            if (this.preview != null) preview.LoadFBR(filename, false);
        }

        /// <summary>
        /// Releases the designer container and the preview host, then nulls both so later null
        /// checks skip them.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                    components = null;
                }

                if (preview != null)
                {
                    preview.Dispose();
                    preview = null;
                }
            }

            base.Dispose(disposing);
        }

        #region insert mode

        internal void ShowInsertMode(string fbrFileName, IRecordingEditor recordingEditor)
        {
            //hook editor then load FBR
            if (preview != null) preview.RecordingEditor = recordingEditor;

            LoadMovie(fbrFileName);
            // Insert mode shows the name textbox and hides the selector, the record button and the
            // delete link.
            UpdateControls(true);            
        }
        #endregion       
        
        #region preview mode

        internal void ShowPreviewMode(IRecordings recordings, IRecordingEditor recordingEditor)
        {
            // An empty collection leaves the panel unchanged. A null collection throws on Count.
            if(recordings.Count > 0)
            {
                //hook editor then load FBR
                if (preview != null) preview.RecordingEditor = recordingEditor;

                PopulateRecordingsCombo(recordings);
                UpdateControls(false);

                // PopulateRecordingsCombo always selects an item when Count is above zero, so
                // SelectedItem is set here.
                IRecording selected = (IRecording) comboBoxRecordingSelector.SelectedItem;
                LoadMovie(selected.FbrFilename);
            }
        }

        /// <summary>
        /// Appends every recording and preselects the one that is the story's SelectedRecording,
        /// falling back to index 0. Example: with three recordings where the second is the story's
        /// choice, index 1 is selected. ProgramState.Story must be non-null here.
        /// </summary>
        void PopulateRecordingsCombo(IRecordings recordings)
        { 
            if (recordings != null && recordings.Count > 0)
            {
                IRecordingBase toSelect = null;

                foreach (IRecordingBase recording in recordings)
                {
                    comboBoxRecordingSelector.Items.Add(recording);
                    
                    // Both sides are interface-typed, so == compares object identity.
                    if (recording == ProgramState.Story.Recordings.SelectedRecording)
                    {
                        toSelect = recording;
                    }
                }

                if (toSelect != null) comboBoxRecordingSelector.SelectedItem = toSelect;

                else comboBoxRecordingSelector.SelectedIndex = 0;
            }
        }
       
        /// <summary>
        /// Selections that are null or not IRecording are ignored. The order is: load the preview,
        /// notify listeners, then write the choice to the story. Listeners therefore still see the
        /// previous SelectedRecording in the story.
        /// </summary>
        void comboBoxRecordingSelector_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboBoxRecordingSelector.SelectedItem != null)
            {
                IRecording selected = comboBoxRecordingSelector.SelectedItem as IRecording;
                if (selected != null)
                {
                    LoadMovie(selected.FbrFilename); 
                    NotifySelectedRecordingChanged();
                    ProgramState.Story.Recordings.SelectedRecording = selected;
                }
            }
        }

        private void checkBoxShowMouse_CheckedChanged(object sender, EventArgs e)
        {
            ShowMouseInVideoExport = checkBoxShowMouse.Checked;
        }

        public bool ShowMouseInVideoExport
        {
            get { return showMouseInVideoExport; }
            private set { showMouseInVideoExport = value; }
        }

        /// <summary>
        /// Counts the selector's items even in insert mode, where the selector is hidden.
        /// </summary>
        public int ItemCount
        {
            get
            {
                return comboBoxRecordingSelector.Items.Count;
            }
        }
        #endregion

        public event EventHandler SelectedRecordingChanged;
        void NotifySelectedRecordingChanged()
        { 
            OnSelectedRecordingChanged(EventArgs.Empty);
        }
        void OnSelectedRecordingChanged(EventArgs args)
        {
            if (SelectedRecordingChanged != null) SelectedRecordingChanged(this, args);
        }

        /// <summary>
        /// Subscriptions go straight to the link label's Click, so handlers receive the link label
        /// as sender, not this panel.
        /// </summary>
        public event EventHandler DeleteRecordingClicked
        {
            add { linkLabelDeleteRecording.Click += value; }
            remove { linkLabelDeleteRecording.Click -= value; }
        }

        /// <summary>
        /// Forwarded to the record button's Click in the same way, so the sender is the button.
        /// </summary>
        public event EventHandler CreateRecordingClicked
        {
            add { buttonRecordScreen.Click += value; }
            remove { buttonRecordScreen.Click -= value;}
        }

        #region UpdateControls

        /// <summary>
        /// Switches between insert mode (true: a name to type) and preview mode (false: pick,
        /// record or delete recordings).
        /// </summary>
        void UpdateControls(bool isInsert)
        {
            if (isInsert)
            {
                labelInsert.Text = Resources.NameColon;

                textBoxRecordingName.Visible = true;
                comboBoxRecordingSelector.Visible = false;

                buttonRecordScreen.Visible = false;
                linkLabelDeleteRecording.Visible = false;
            }
            else
            {
                labelInsert.Text = Resources.InsertFromColon;

                textBoxRecordingName.Visible = false;
                comboBoxRecordingSelector.Visible = true;

                buttonRecordScreen.Visible = true;
                linkLabelDeleteRecording.Visible = true;
            }
        }
        #endregion

        /// <summary>
        /// Removes a deleted recording from the selector. The deleted item must be compared with
        /// the selection before Remove, because removal changes the selection.
        /// </summary>
        internal void UpdateRecordingsList(IRecording deleted)
        {
            bool deletedSelected = comboBoxRecordingSelector.SelectedItem == deleted;

            comboBoxRecordingSelector.Items.Remove(deleted);

            if (deletedSelected)
            {
                if (comboBoxRecordingSelector.Items.Count == 0)
                {
                    // When the list becomes empty, the preview gets a null file and the selection
                    // is cleared. The selector handler ignores the resulting null item.
                    LoadMovie(null);
                    comboBoxRecordingSelector.SelectedIndex = -1;
                }
                else
                {
                    // Falls back to the first remaining recording. Setting the index also fires
                    // the selector handler.
                    comboBoxRecordingSelector.SelectedIndex = 0;
                    LoadMovie(((IRecording)comboBoxRecordingSelector.SelectedItem).FbrFilename);
                }
            }
        }

        /// <summary>
        /// Load runs when the control is first shown. UpdateControls applies the saved Workspace
        /// mode and fills the scene list.
        /// </summary>
        void ScreenRecordingsPanel_Load(object sender, EventArgs e)
        {
            UpdateControls();
        }

        #region option controls

        /// <summary>
        /// The order matters: radios come first because InsertType reads them, then step options
        /// and scenes, which both use InsertType. The radio and combo handlers call back into this
        /// method when the values they set change.
        /// </summary>
        void UpdateControls()
        {            
            UpdateInsertModeRadios();
            UpdateStepByStepOptions();
            UpdateScenes();
        }

        void UpdateScenes()
        {
            // The scene list is filled only once. Index 0 is always the new-scene text entry,
            // followed by the current project's scenes.
            if (comboScene.Items.Count == 0) 
            {
                try
                {
                    comboScene.Items.Add(Resources.NewScene);

                    if(ProjectProvider.Current == null) return;

                    foreach(IScene scene in ProjectProvider.Current.Scenes)
                    {
                        comboScene.Items.Add(scene);
                    }

                } finally
                {
                    // Runs even when there is no project and the early return fires, so a
                    // selection always exists. It also fires comboScene_SelectedIndexChanged,
                    // which reenters here with the list already filled.
                    comboScene.SelectedIndex = 0;
                }
            }

            //First item in array is always new-item so show the name textbox
            bool showNewSceneName = comboScene.SelectedIndex == 0;

            labelSceneName.Visible = showNewSceneName;
            textBoxSceneName.Visible = showNewSceneName;

            // Overwrites the scene name only when it is empty or still one of the default names,
            // so a typed name survives mode changes. Example: switching Video to View turns the
            // VideoScene default into ViewScene, while a typed "Intro" stays.
            if (String.IsNullOrEmpty(textBoxSceneName.Text) ||
                textBoxSceneName.Text == Resources.ViewScene ||
                textBoxSceneName.Text == Resources.TryScene ||
                textBoxSceneName.Text == Resources.TestScene ||
                textBoxSceneName.Text == Resources.VideoScene)
            {
                switch (InsertType)
                {
                    case RecordingMode.None:  textBoxSceneName.Text = ""; break;
                    case RecordingMode.View:  textBoxSceneName.Text = Resources.ViewScene; break;
                    case RecordingMode.Try:   textBoxSceneName.Text = Resources.TryScene; break;
                    case RecordingMode.Test:  textBoxSceneName.Text = Resources.TestScene; break;
                    case RecordingMode.Video: textBoxSceneName.Text = Resources.VideoScene; break;
                    default: throw new ArgumentOutOfRangeException();
                }
            }
        }

        void UpdateStepByStepOptions()
        {
            if (radioStepByStep.Checked)
            {
                checkBoxShowMouse.Visible = false;
                comboBoxStepByStepMode.Visible = true;
                // Restores the saved step mode. It must lie in 0..2 to match the three items.
                comboBoxStepByStepMode.SelectedIndex = Workspace.ScreenRecordingSelectedStepByStepMode;
                linkLabelOptions.Visible = true;

                // Video needs no case here, because with radioStepByStep checked InsertType only
                // yields View, Try or Test.
                switch (InsertType)
                { 
                    case RecordingMode.View: linkLabelOptions.Text = Resources.ViewModeOptions; break;
                    case RecordingMode.Try: linkLabelOptions.Text = Resources.TryModeOptions; break;
                    case RecordingMode.Test: linkLabelOptions.Text = Resources.TestModeOptions; break;
                }
            }
            else
            {
                linkLabelOptions.Visible = false;
                comboBoxStepByStepMode.Visible = false;
                // If the index changes, its SelectedIndexChanged handler writes 0 back to
                // Workspace. After switching to Video, step-by-step therefore starts again in
                // View.
                comboBoxStepByStepMode.SelectedIndex = 0;
                checkBoxShowMouse.Visible = true;
            }
        }

        void UpdateInsertModeRadios()
        {
            // In Workspace, 0 means video and any other value means step by step.
            if (Workspace.ScreenRecordingInsertMode == 0) radioVideo.Checked = true;
            else radioStepByStep.Checked = true;
        }

        void radioVideo_CheckedChanged(object sender, EventArgs e)
        {
            // Both radios raise CheckedChanged on a switch. Only the one becoming checked saves
            // the mode and refreshes.
            if (radioVideo.Checked)
            {
                Workspace.ScreenRecordingInsertMode = 0;
                UpdateControls();
            }
        }

        void radioStepByStep_CheckedChanged(object sender, EventArgs e)
        {
            if (radioStepByStep.Checked)
            {
                Workspace.ScreenRecordingInsertMode = 1;
                UpdateControls();
            }
        }

        void comboBoxStepByStepMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Saves the chosen step mode so it is kept across panel instances that read Workspace.
            Workspace.ScreenRecordingSelectedStepByStepMode = comboBoxStepByStepMode.SelectedIndex;
            UpdateControls();
        }

        void comboScene_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateControls();
        }
        #endregion

       
        #region ToImportContext

        /// <summary>
        /// Create an import context for the selected recording
        /// </summary>
        public RecordingImportContext CreateImportContext(IRecording recording)
        {
            return CreateImportContext(recording, null);
        }

        /// <summary>
        /// Create an import context using the ScreenRecorder
        /// </summary>
        public RecordingImportContext CreateImportContext(ScreenRecorder screenRecorder)
        {
            return CreateImportContext(null, screenRecorder);
        }

        /// <summary>
        /// Maps the radios and the saved step index to a mode. Example: step by step with saved
        /// index 1 gives Try. It throws when neither radio is checked or the index is outside 0..2,
        /// and it never returns None.
        /// </summary>
        RecordingMode InsertType
        {
            get
            {
                if(radioVideo.Checked) return RecordingMode.Video;
                if(radioStepByStep.Checked)
                {
                    switch(Workspace.ScreenRecordingSelectedStepByStepMode)
                    {
                        case 0: return RecordingMode.View;
                        case 1: return RecordingMode.Try;
                        case 2: return RecordingMode.Test;
                        default: throw new ArgumentOutOfRangeException("InsertType");
                    }
                }

                throw new ArgumentOutOfRangeException("InsertType");
            }
        }

        RecordingImportContext CreateImportContext(IRecording recording, ScreenRecorder screenRecorder)
        {
            CreateSceneSettings createSceneSettings = new CreateSceneSettings();

            // Index 0 holds a string, so the cast yields null and a new scene is created with the
            // textbox's name. Any other item is an existing scene.
            IScene scene = comboScene.SelectedItem as IScene;

            if (scene != null)
            {
                createSceneSettings.InsertInNewScene = false;
                createSceneSettings.Scene = scene;
            }
            else
            {
                createSceneSettings.InsertInNewScene = true;
                createSceneSettings.NewSceneName = textBoxSceneName.Text;
            }
            
            RecordingImportContext context = null;

            // A recording takes precedence over a recorder. With both null no context is built and
            // null is returned.
            if (recording != null) context = new RecordingImportContext(recording, createSceneSettings);
            else if (screenRecorder != null) context = new RecordingImportContext(screenRecorder, createSceneSettings);

            if(context != null)
            {
                context.RecordingMode = InsertType;
                // The training settings depend on the mode just set, and they are null for Video.
                context.TrainingSettings = GetTrainingSettings(context.RecordingMode);  
                context.RecordingName = RecordingName;
                context.ShowMouseInVideoExport = ShowMouseInVideoExport;
            }

            return context;
        }

        /// <summary>
        /// Each training mode first loads its cached settings through the matching Get method, then
        /// returns the cached object.
        /// </summary>
        ITrainingSettings GetTrainingSettings(RecordingMode recordingMode)
        {
            switch(recordingMode)
            {
                case RecordingMode.View: GetViewSettings(); return ViewSettings;                
                case RecordingMode.Try: GetTrySettings(); return TrySettings;
                case RecordingMode.Test: GetTestSettings(); return TestSettings;
                case RecordingMode.Video: return null; //we don't have TrainingSettings for video
                default: throw new ArgumentOutOfRangeException("recordingMode");
            }
        }
        #endregion

        #region TrainingSettings

        /// <summary>
        /// Lazily filled caches for this panel. Once set, they are not reread from the story.
        /// </summary>
        ITrainingSettings ViewSettings { get; set; }
        ITrainingSettings TrySettings { get; set; }
        ITrainingSettings TestSettings { get; set; }

        /// <summary>
        /// Each option dialog edits the cached settings object. After the dialog closes, however it
        /// was closed, the cache is written back to the story. For Video nothing happens.
        /// </summary>
        void linkLabelOptions_Click(object sender, EventArgs e)
        {
            switch(InsertType)
            {
                case RecordingMode.View:
                    GetViewSettings();
                    ViewOptionsForm viewOptionsForm = new ViewOptionsForm(ViewSettings);
                    viewOptionsForm.ShowDialog(this);
                    viewOptionsForm.Dispose();
                    SetViewSettings();
                    break;
                case RecordingMode.Try:
                    GetTrySettings();
                    TryOptionsForm tryOptionsForm = new TryOptionsForm(TrySettings);
                    tryOptionsForm.ShowDialog(this);
                    tryOptionsForm.Dispose();
                    SetTrySettings();
                    break;
                case RecordingMode.Test:
                    GetTestSettings();
                    TestOptionsForm testOptionsForm = new TestOptionsForm(TestSettings);
                    testOptionsForm.ShowDialog(this);
                    testOptionsForm.Dispose();
                    SetTestSettings();
                    break;
            }
        }

        /// <summary>
        /// Uses the story's settings object when a story exists, otherwise a fresh default for
        /// Test. It does nothing once the cache is filled.
        /// </summary>
        void GetTestSettings()
        { 
            if(TestSettings == null)
            { 
                TestSettings = ProgramState.Story != null ? 
                    ProgramState.Story.TestSettings : TrainingSettings.CreateDefault(RecordingMode.Test);
            }
        }

        void GetTrySettings()
        { 
            if(TrySettings == null)
            {
                TrySettings = ProgramState.Story != null ? 
                    ProgramState.Story.TrySettings : TrainingSettings.CreateDefault(RecordingMode.Try);
            }
        }

        void GetViewSettings()
        { 
            if(ViewSettings == null)
            {
                ViewSettings = ProgramState.Story != null ? 
                    ProgramState.Story.ViewSettings : TrainingSettings.CreateDefault(RecordingMode.View);
            }
        }

        /// <summary>
        /// Without a story the edited settings live only in the panel cache, which
        /// CreateImportContext still uses.
        /// </summary>
        void SetTestSettings()
        { 
            if(ProgramState.Story != null)
            {
                ProgramState.Story.TestSettings = TestSettings;
            }
        }

        void SetTrySettings()
        { 
            if(ProgramState.Story != null)
            {
                ProgramState.Story.TrySettings= TrySettings;
            }
        }

        void SetViewSettings()
        { 
            if(ProgramState.Story != null)
            {
                ProgramState.Story.ViewSettings= ViewSettings;
            }
        }

        #endregion

        #region Component Designer generated code

        IContainer components;
        MetroLabel labelInsert;
        MetroTextBox textBoxRecordingName;
        MetroComboBox comboBoxRecordingSelector;
        MetroLinkLabel linkLabelDeleteRecording;
        MetroButton buttonRecordScreen;
        PanelEx panelEx1;
        MetroLinkLabel linkLabelOptions;
        MetroComboBox comboBoxStepByStepMode;
        MetroRadioButton radioStepByStep;
        MetroRadioButton radioVideo;
        MetroLabel labelEx1;
        MetroTextBox textBoxSceneName;
        MetroLabel labelSceneName;
        MetroComboBox comboScene;
        MetroLabel labelEx2;
        MetroCheckBox checkBoxShowMouse;

        /// <summary>
        /// Builds the child controls and applies their layout and text from the resource file.
        /// Initial Checked values are set before the change handlers are attached, so those
        /// handlers do not run during construction.
        /// </summary>
        void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ScreenRecordingsPanel));
            panelEx1 = new PanelEx();
            checkBoxShowMouse = new MetroCheckBox();
            textBoxSceneName = new MetroTextBox();
            labelSceneName = new MetroLabel();
            comboScene = new MetroComboBox();
            labelEx2 = new MetroLabel();
            linkLabelOptions = new MetroLinkLabel();
            comboBoxStepByStepMode = new MetroComboBox();
            radioStepByStep = new MetroRadioButton();
            radioVideo = new MetroRadioButton();
            labelEx1 = new MetroLabel();
            buttonRecordScreen = new MetroButton();
            linkLabelDeleteRecording = new MetroLinkLabel();
            comboBoxRecordingSelector = new MetroComboBox();
            textBoxRecordingName = new MetroTextBox();
            labelInsert = new MetroLabel();
            panelEx1.SuspendLayout();
            SuspendLayout();
            // 
            // panelEx1
            // 
            resources.ApplyResources(panelEx1, "panelEx1");
            panelEx1.Controls.Add(checkBoxShowMouse);
            panelEx1.Controls.Add(textBoxSceneName);
            panelEx1.Controls.Add(labelSceneName);
            panelEx1.Controls.Add(comboScene);
            panelEx1.Controls.Add(labelEx2);
            panelEx1.Controls.Add(linkLabelOptions);
            panelEx1.Controls.Add(comboBoxStepByStepMode);
            panelEx1.Controls.Add(radioStepByStep);
            panelEx1.Controls.Add(radioVideo);
            panelEx1.Controls.Add(labelEx1);
            panelEx1.Name = "panelEx1";
            // 
            // checkBoxShowMouse
            // 
            resources.ApplyResources(checkBoxShowMouse, "checkBoxShowMouse");
            checkBoxShowMouse.Checked = true;
            checkBoxShowMouse.CheckState = CheckState.Checked;
            checkBoxShowMouse.Name = "checkBoxShowMouse";
            checkBoxShowMouse.WordWrap = false;
            checkBoxShowMouse.CheckedChanged += checkBoxShowMouse_CheckedChanged;
            // 
            // textBoxSceneName
            // 
            resources.ApplyResources(textBoxSceneName, "textBoxSceneName");
            textBoxSceneName.Name = "textBoxSceneName";
            // 
            // labelSceneName
            // 
            resources.ApplyResources(labelSceneName, "labelSceneName");
            labelSceneName.Name = "labelSceneName";
            // 
            // comboScene
            // 
            resources.ApplyResources(comboScene, "comboScene");
            comboScene.DropDownStyle = ComboBoxStyle.DropDownList;
            comboScene.FormattingEnabled = true;
            comboScene.Name = "comboScene";
            comboScene.SelectedIndexChanged += comboScene_SelectedIndexChanged;
            // 
            // labelEx2
            // 
            resources.ApplyResources(labelEx2, "labelEx2");
            labelEx2.Name = "labelEx2";
            // 
            // linkLabelOptions
            // 
            resources.ApplyResources(linkLabelOptions, "linkLabelOptions");
            linkLabelOptions.LabelType = MetroLinkLabelType.Normal;
            linkLabelOptions.Name = "linkLabelOptions";
            linkLabelOptions.TabStop = true;
            linkLabelOptions.Click += linkLabelOptions_Click;
            // 
            // comboBoxStepByStepMode
            // 
            resources.ApplyResources(comboBoxStepByStepMode, "comboBoxStepByStepMode");
            comboBoxStepByStepMode.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxStepByStepMode.FormattingEnabled = true;
            comboBoxStepByStepMode.Name = "comboBoxStepByStepMode";
            comboBoxStepByStepMode.SelectedIndexChanged += comboBoxStepByStepMode_SelectedIndexChanged;
            // 
            // radioStepByStep
            // 
            resources.ApplyResources(radioStepByStep, "radioStepByStep");
            radioStepByStep.Name = "radioStepByStep";
            radioStepByStep.TabStop = true;
            radioStepByStep.CheckedChanged += radioStepByStep_CheckedChanged;
            // 
            // radioVideo
            // 
            resources.ApplyResources(radioVideo, "radioVideo");
            radioVideo.Checked = true;
            radioVideo.Name = "radioVideo";
            radioVideo.TabStop = true;
            radioVideo.CheckedChanged += radioVideo_CheckedChanged;
            // 
            // labelEx1
            // 
            resources.ApplyResources(labelEx1, "labelEx1");
            labelEx1.Name = "labelEx1";
            // 
            // buttonRecordScreen
            // 
            resources.ApplyResources(buttonRecordScreen, "buttonRecordScreen");
            buttonRecordScreen.Name = "buttonRecordScreen";
            // 
            // linkLabelDeleteRecording
            // 
            resources.ApplyResources(linkLabelDeleteRecording, "linkLabelDeleteRecording");
            linkLabelDeleteRecording.LabelType = MetroLinkLabelType.Normal;
            linkLabelDeleteRecording.Name = "linkLabelDeleteRecording";
            linkLabelDeleteRecording.TabStop = true;
            // 
            // comboBoxRecordingSelector
            // 
            resources.ApplyResources(comboBoxRecordingSelector, "comboBoxRecordingSelector");
            comboBoxRecordingSelector.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxRecordingSelector.FormattingEnabled = true;
            comboBoxRecordingSelector.Name = "comboBoxRecordingSelector";
            // 
            // textBoxRecordingName
            // 
            resources.ApplyResources(textBoxRecordingName, "textBoxRecordingName");
            textBoxRecordingName.Name = "textBoxRecordingName";
            // 
            // labelInsert
            // 
            resources.ApplyResources(labelInsert, "labelInsert");
            labelInsert.Name = "labelInsert";
            // 
            // ScreenRecordingsPanel
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.Transparent;
            Controls.Add(panelEx1);
            Controls.Add(buttonRecordScreen);
            Controls.Add(linkLabelDeleteRecording);
            Controls.Add(comboBoxRecordingSelector);
            Controls.Add(textBoxRecordingName);
            Controls.Add(labelInsert);
            Name = "ScreenRecordingsPanel";
            Load += ScreenRecordingsPanel_Load;
            panelEx1.ResumeLayout(false);
            panelEx1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
