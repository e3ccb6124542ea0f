using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Common.Video.Encoding.UI.Properties;
using Zaldaren.Video.Encoding;
using Encoder = Zaldaren.Video.Encoding.Encoder;
namespace Zaldaren.Common.Video.Encoding.UI
{
    public class MainForm : CustomRibbonForm
    {
        private static readonly int RibbonHeight = 143;

        private bool loading;
        private string inputVideoFile;
        private string supportedVideoTypes;

        private EncodingPackage encodingPackage;
        private VideoInfo vidInfo;

        private Zaldaren.Windows.Forms.MruManager mruManager;
        private VideoSettings videoSettings;
        private PublishDialog pubDialog;

        private Zaldaren.Ribbon.Items.Label labelBrightness;
        private Zaldaren.Windows.Forms.Ribbon.RibbonSpinner ribbonSpinnerBrightness;
        private Zaldaren.Ribbon.Items.Label labelContrast;
        private Zaldaren.Windows.Forms.Ribbon.RibbonSpinner ribbonSpinnerContrast;
        private Zaldaren.Ribbon.Items.Label labelTransparency;
        private Zaldaren.Windows.Forms.Ribbon.RibbonSpinner ribbonSpinnerWatermarkTransparency;

        private bool playing;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private ControlButtonsPanel controlButtonsPanel;
        private Timeline timeline;
        private Video video;
        private StartPage startPage;
        private ThreeStateButton threeStateButtonPlay;
        private ThreeStateButton threeStateButtonPause;
        private ThreeStateButton threeStateButtonStop;
        private Zaldaren.Ribbon.Items.Menuing.ApplicationMenu applicationMenu;
        private Zaldaren.Ribbon.Items.MainMenuItem mainMenuItemImport;
        private Zaldaren.Ribbon.Items.MainMenuItem mainMenuItemCaptureWebCam;
        private Zaldaren.Ribbon.Items.MainMenuItem mainMenuItemPublish;
        private Zaldaren.Ribbon.Items.MainMenuItem mainMenuItemClose;
        private Zaldaren.Ribbon.Controls.RibbonTab ribbonTabHome;
        private Zaldaren.Ribbon.Items.Containers.Strips.RibbonChunk ribbonChunkEdit;
        private Zaldaren.Ribbon.Items.Containers.Strips.RibbonChunk ribbonChunkAdjust;
        private Zaldaren.Ribbon.Items.Containers.Strips.RibbonChunk ribbonChunkLogo;
        private Zaldaren.Ribbon.Items.Containers.Strips.RibbonChunk ribbonChunkVideo;
        private Zaldaren.Ribbon.Items.Containers.Strips.RibbonChunk ribbonChunkPublish;
        private Zaldaren.Ribbon.Items.Button buttonTrim;
        private Zaldaren.Ribbon.Items.Button buttonCrop;
        private Zaldaren.Ribbon.Items.Button buttonVolume;
        private Zaldaren.Ribbon.Items.Button buttonInsertLogo;
        private Zaldaren.Ribbon.Items.Button buttonRemoveLogo;
        private Zaldaren.Ribbon.Items.Button buttonChangeVideo;
        private Zaldaren.Ribbon.Items.Button buttonResetVideo;
        private Zaldaren.Ribbon.Items.Button buttonPublish;
        private Zaldaren.Ribbon.Controls.RibbonTab ribbonTabHelp;
        private Zaldaren.Ribbon.Items.Containers.Strips.RibbonChunk ribbonChunkSupport;
        private Zaldaren.Ribbon.Items.Containers.Strips.RibbonChunk ribbonChunkCommunity;
        private Zaldaren.Ribbon.Items.Containers.Strips.RibbonChunk ribbonChunkAbout;
        private Zaldaren.Ribbon.Items.Button buttonTutorials;
        private Zaldaren.Ribbon.Items.Button buttonProductSupport;
        private Zaldaren.Ribbon.Items.Button buttonDocumentation;
        private Zaldaren.Ribbon.Items.Button buttonForums;
        private Zaldaren.Ribbon.Items.Button buttonELearningBlog;
        private Zaldaren.Ribbon.Items.Button buttonWordOfMouthBlog;
        private Zaldaren.Ribbon.Items.Button buttonUpdates;
        private Zaldaren.Ribbon.Items.Button buttonActivate;
        private Zaldaren.Ribbon.Items.Button buttonWebsite;
        private Zaldaren.Ribbon.Items.Button buttonAbout;

        #region Public Constructors

        public MainForm() : this(null) { }
        public MainForm(EncodingPackage encodingPackage)
        {
            if (!Zaldaren.IDE.DesignMode)
            {
                Rectangle bounds = Zaldaren.Design.Workspace.GetFormBounds(this);
                Zaldaren.Windows.Forms.Splash.Show(bounds.Location);
            }

            System.Diagnostics.FileVersionInfo fvi = System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetEntryAssembly().Location);
            RegistrySettings.RegistryPath = string.Format(System.Globalization.CultureInfo.InvariantCulture,
                @"Software\Zaldaren\{0}\{1}.{2}", fvi.FileDescription.ToLower(), fvi.FileMajorPart, fvi.FileMinorPart);


            InitializeComponent();
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            this.UpdateStyles();

            this.ribbon.HelpRequested += new HelpEventHandler(ribbon_HelpRequested);

            this.applicationMenu.Font = ribbon.Font;
            applicationMenu.OptionsButtonVisible = true;
            applicationMenu.OptionsButtonText = "Video Encoder Options";

            if (encodingPackage != null)
            {
                this.encodingPackage = encodingPackage;
                inputVideoFile = encodingPackage.InputFileLocation;
            }

            DetermineSupportedVideoTypes();

            mruManager = new Zaldaren.Windows.Forms.MruManager(Application.ExecutablePath,
                fvi.FileDescription, fvi.FileMajorPart, fvi.FileMinorPart, "");
            startPage.Initialize(this, mruManager);
            mruManager.MruListChanged += new Zaldaren.Windows.Forms.ChangedEventHandler(mruManager_MruListChanged);
            mruManager.RefreshList();

            videoSettings = new VideoSettings(fvi.FileDescription, fvi.FileMajorPart, fvi.FileMinorPart);

            EncodingSettings.UserSettingsPath = System.IO.Path.Combine(Zaldaren.Design.Workspace.ApplicationData,
                string.Format(System.Globalization.CultureInfo.InvariantCulture, @"{0}\{1}.{2}\UserSettings", fvi.FileDescription.ToLower(), fvi.FileMajorPart, fvi.FileMinorPart));
            EncodingSettings.CreateInitialUserSettings();

            pubDialog = new PublishDialog();
            threeStateButtonPlay.Video = video;
            threeStateButtonPause.Video = video;
            threeStateButtonStop.Video = video;
            threeStateButtonPause.Location = threeStateButtonPlay.Location;
            threeStateButtonPause.Visible = false;

            PopulateCustomRibbonElements();
            PopulateTooltips();
            ToggleUI(false, true);
        }


        private void PopulateCustomRibbonElements()
        {
            //Populate brightness custom control
            Zaldaren.Ribbon.Items.Containers.Strips.StripLayout stripLayoutBrightness = new Zaldaren.Ribbon.Items.Containers.Strips.StripLayout();
            stripLayoutBrightness.LayoutDirection = Zaldaren.Ribbon.LayoutDirection.Vertical;
            stripLayoutBrightness.ItemJustification = Zaldaren.Ribbon.ItemJustification.Center;

            labelBrightness = new Zaldaren.Ribbon.Items.Label();
            labelBrightness.Text = "Brightness:";
            labelBrightness.TextSpace = 60;
            labelBrightness.Image = Resources.PictureBrightness;
            labelBrightness.LabelAlignment = Zaldaren.Ribbon.Alignment.TopLeft;

            ribbonSpinnerBrightness = new Zaldaren.Windows.Forms.Ribbon.RibbonSpinner();
            ribbonSpinnerBrightness.Minimum = -100;
            ribbonSpinnerBrightness.Maximum = 100;
            ribbonSpinnerBrightness.Value = 0;
            ribbonSpinnerBrightness.SpinButtonEx.PostFix = "%";
            ribbonSpinnerBrightness.SpinButtonEx.Size = new Size(55, 22);
            ribbonSpinnerBrightness.ValueChanged += new EventHandler(ribbonSpinnerBrightness_ValueChanged);
            ribbonSpinnerBrightness.SpinButtonEx.TextBox.TextChanged += new EventHandler(ribbonSpinnerBrightness_TextBox_TextChanged);
            ribbonSpinnerBrightness.SpinButtonEx.TextBox.KeyDown += new KeyEventHandler(ribbonSpinnerBrightness_TextBox_KeyDown);
            ribbonSpinnerBrightness.SpinButtonEx.TextBox.MaxLength = 4;


            // Populate contrast custom control
            labelContrast = new Zaldaren.Ribbon.Items.Label();
            labelContrast.Text = "Contrast:";
            labelContrast.TextSpace = 60;
            labelContrast.Image = Resources.PictureContrast;
            labelContrast.LabelAlignment = Zaldaren.Ribbon.Alignment.TopLeft;

            ribbonSpinnerContrast = new Zaldaren.Windows.Forms.Ribbon.RibbonSpinner();
            ribbonSpinnerContrast.Minimum = -100;
            ribbonSpinnerContrast.Maximum = 100;
            ribbonSpinnerContrast.Value = 0;
            ribbonSpinnerContrast.SpinButtonEx.PostFix = "%";
            ribbonSpinnerContrast.SpinButtonEx.Size = new Size(55, 22);
            ribbonSpinnerContrast.ValueChanged += new EventHandler(ribbonSpinnerContrast_ValueChanged);
            ribbonSpinnerContrast.SpinButtonEx.TextBox.TextChanged += new EventHandler(ribbonSpinnerContrast_TextBox_TextChanged);
            ribbonSpinnerContrast.SpinButtonEx.TextBox.KeyDown += new KeyEventHandler(ribbonSpinnerContrast_TextBox_KeyDown);
            ribbonSpinnerContrast.SpinButtonEx.TextBox.MaxLength = 4;


            stripLayoutBrightness.Items.Add(new Zaldaren.Ribbon.Items.Containers.Strips.StripLayout(new Zaldaren.Ribbon.Items.WidgetBase[] { labelBrightness, ribbonSpinnerBrightness }, Zaldaren.Ribbon.LayoutDirection.Horizontal));
            stripLayoutBrightness.Items.Add(new Zaldaren.Ribbon.Items.Containers.Strips.StripLayout(new Zaldaren.Ribbon.Items.WidgetBase[] { labelContrast, ribbonSpinnerContrast }, Zaldaren.Ribbon.LayoutDirection.Horizontal));

            this.ribbonChunkAdjust.Items.Add(stripLayoutBrightness);

            Zaldaren.Ribbon.Items.Containers.Strips.StripLayout stripLayoutTransparency = new Zaldaren.Ribbon.Items.Containers.Strips.StripLayout();
            stripLayoutTransparency.LayoutDirection = Zaldaren.Ribbon.LayoutDirection.Vertical;
            stripLayoutTransparency.ItemJustification = Zaldaren.Ribbon.ItemJustification.Center;

            ribbonSpinnerWatermarkTransparency = new Zaldaren.Windows.Forms.Ribbon.RibbonSpinner();
            ribbonSpinnerWatermarkTransparency.Minimum = 0;
            ribbonSpinnerWatermarkTransparency.Maximum = 100;
            ribbonSpinnerWatermarkTransparency.Value = 0;
            ribbonSpinnerWatermarkTransparency.SpinButtonEx.PostFix = "%";
            ribbonSpinnerWatermarkTransparency.SpinButtonEx.Size = new Size(55, 22);
            ribbonSpinnerWatermarkTransparency.SpinButtonEx.Enabled = false;
            ribbonSpinnerWatermarkTransparency.ValueChanged += new EventHandler(ribbonSpinnerWatermarkTransparency_ValueChanged);
            ribbonSpinnerWatermarkTransparency.SpinButtonEx.TextBox.TextChanged += new EventHandler(ribbonSpinnerWatermarkTransparency_TextBox_TextChanged);
            ribbonSpinnerWatermarkTransparency.SpinButtonEx.TextBox.KeyDown += new KeyEventHandler(ribbonSpinnerWatermarkTransparency_TextBox_KeyDown);
            ribbonSpinnerWatermarkTransparency.SpinButtonEx.TextBox.MaxLength = 4;
            ribbonSpinnerWatermarkTransparency.SpinButtonEx.Enter += new EventHandler(ribbonSpinnerWatermarkTransparencySpinButtonEx_Enter);
            ribbonSpinnerWatermarkTransparency.SpinButtonEx.Leave += new EventHandler(ribbonSpinnerWatermarkTransparencySpinButtonEx_Leave);

            // Populate transparency custom control
            labelTransparency = new Zaldaren.Ribbon.Items.Label();
            labelTransparency.Text = "Transparency:";
            labelTransparency.TextSpace = 50;
            labelTransparency.Image = Resources.Transparency;
            labelTransparency.LabelAlignment = Zaldaren.Ribbon.Alignment.TopLeft;
            labelTransparency.Enabled = false;

            stripLayoutTransparency.Items.Add(new Zaldaren.Ribbon.Items.Containers.Strips.StripLayout(new Zaldaren.Ribbon.Items.WidgetBase[] { labelTransparency, ribbonSpinnerWatermarkTransparency }, Zaldaren.Ribbon.LayoutDirection.Horizontal));

            this.ribbonChunkLogo.Items.Add(stripLayoutTransparency);
        }


        #endregion

        #region Events

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            ResizeControls();
        }

        private void ResizeControls()
        {
            if (timeline != null)
            {
                timeline.Size = new Size(DisplayRectangle.Width, timeline.Height);
            }
            if (controlButtonsPanel != null)
            {
                controlButtonsPanel.Size = new Size(DisplayRectangle.Width, controlButtonsPanel.Height);
                controlButtonsPanel.Invalidate();
            }

            if (video != null)
            {
                if (WindowState == FormWindowState.Maximized)
                {
                    video.Location = new Point(video.Location.X, MainForm.RibbonHeight);
                }
                else
                {
                    video.Location = new Point(video.Location.X, MainForm.RibbonHeight + 3);
                }
                video.Size = new Size(DisplayRectangle.Width,
                        DisplayRectangle.Height
                        - controlButtonsPanel.Height
                        - timeline.Height
                        - MainForm.RibbonHeight - statusbar.Height);
            }

            if (startPage != null)
            {
                startPage.Location = new Point(this.Size.Width / 2 - (startPage.Width / 2),
                    this.Size.Height / 2 - (startPage.Height / 2));
            }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);

            try
            {
                Exit();
            }
            catch (Exception)
            {
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            using (Zaldaren.Drawing.Drawing2D.LinearBrush brush = new Zaldaren.Drawing.Drawing2D.LinearBrush(DisplayRectangle,
                Color.FromArgb(210, 218, 226),
                Color.FromArgb(175, 180, 186),
                System.Drawing.Drawing2D.LinearGradientMode.Vertical))
            {
                e.Graphics.FillRectangle(brush.Brush, DisplayRectangle);
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            ribbon.Select();
        }

        protected override void OnLoad(System.EventArgs e)
        {
            if (!Zaldaren.IDE.DesignMode)
            {
                Zaldaren.Windows.Forms.Splash.Hide(1500);
            }
            base.OnLoad(e);

            Initialize();
        }

        private void Initialize()
        {
                Zaldaren.Windows.Forms.ZaldarenApplication.HeaderThemeColor = Color.FromArgb(199, 207, 216);
                controlButtonsPanel.Initialize(timeline, video);
                video.Initialize(timeline);
                timeline.Initialize(video, video);

                video.PlaybackStopped += new VideoPlayerPlaybackStoppedEventHandler(video_PlaybackStopped);
                video.PlaybackPaused += new VideoPlayerPlaybackPausedEventHandler(video_PlaybackPaused);
                video.CroppingRectangleDeleted += new VideoPlayerCroppingRectangleDeletedEventHandler(video_CroppingRectangleDeleted);
                video.ImageOverlayDeleted += new VideoPlayerImageOverlayDeletedEventHandler(video_ImageOverlayDeleted);
                video.WebcamAvailable += new VideoPlayerWebcamAvailableEventHandler(video_WebcamAvailable);
                video.WebcamUnavailable += new VideoPlayerWebcamUnavailableEventHandler(video_WebcamUnavailable);
                video.CheckforWebcam();
                timeline.TrimDisabled += new TimelineTrimDisabledEventHandler(timeline_TrimDisabled);
                ResizeControls();
        }

        private void video_WebcamUnavailable()
        {
            mainMenuItemCaptureWebCam.Enabled = false;
            startPage.DisableWebcamRecording();
        }

        private void video_WebcamAvailable()
        {
            mainMenuItemCaptureWebCam.Enabled = true;
            startPage.EnableWebcamRecording();
        }

        private void Exit()
        {
            CloseVideo();

            this.videoSettings.Save();
            video.Exit();
        }

        #endregion

        #region Public Methods

        public void OpenVideo()
        {
            OpenVideo(null, 0, false);
        }

        public void OpenVideo(string videoName)
        {
            OpenVideo(videoName, 0, false);
        }

        private void OpenVideo(string videoName, int hiddenTrimMilliseconds, bool isChange)
        {
            this.Cursor = Cursors.WaitCursor;
            loading = true;
            EncodingPackage package = null;

            Video.PlaybackType playbackType = Video.PlaybackType.None;
            if (string.IsNullOrEmpty(videoName))
            {
                using (OpenFileDialog openFiledialog = new OpenFileDialog())
                {
                    string defaultVideoLocation = RegistrySettings.ReadRegistryValue(RegistrySettings.RegistryPath, "DefaultVideoLocation");
                    string filter = "";

                    if (!string.IsNullOrEmpty(defaultVideoLocation) && System.IO.Directory.Exists(defaultVideoLocation))
                    {
                        openFiledialog.InitialDirectory = defaultVideoLocation;
                    }
                    else
                    {
                        openFiledialog.InitialDirectory = Zaldaren.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                    }

                    try
                    {
                        filter = AssemblySettings.GetConfig()["VideoFileFilter"].ToString();
                    }
                    catch
                    {
                        filter = "All Files (*.*) | *.*";
                    }
                    finally
                    {
                        openFiledialog.Filter = filter;
                    }

                    if (Zaldaren.Windows.Forms.VisualStyles.Dialog.ShowDialog(openFiledialog) == DialogResult.OK)
                    {
                        if (isChange)
                        {
                            package = new EncodingPackage();
                            PopulateEncodingPackage(package);
                        }

                        CloseVideo();
                        inputVideoFile = openFiledialog.FileName;

                        //save the users default video file path that they last opened
                        if (!RegistrySettings.WriteRegistryValue(RegistrySettings.RegistryPath, "DefaultVideoLocation", (System.IO.Path.GetDirectoryName(openFiledialog.FileName))))
                        {
                        }
                    }
                    else
                    {
                        this.Cursor = Cursors.Default;
                        loading = false;
                        return;
                    }
                }
            }
            else
            {
                CloseVideo();
                inputVideoFile = videoName; //pass in
            }

            if (!isChange)
            {
                package = videoSettings.LoadSettings(this.inputVideoFile);
            }

            if ((hiddenTrimMilliseconds == 0) && package != null && package.HiddenTrimMilliseconds != 0)
            {
                hiddenTrimMilliseconds = package.HiddenTrimMilliseconds;
            }

            playbackType = video.OpenVideo(inputVideoFile, out vidInfo, package, hiddenTrimMilliseconds, isChange);
            if (playbackType == Video.PlaybackType.None)
            {
                using (OpenErrorDialog openErrorDialog = new OpenErrorDialog())
                {
                    openErrorDialog.ShowDialog();
                }

                ToggleUI(false, true);
                this.Cursor = Cursors.Default;
                loading = false;
                inputVideoFile = "";
                return;
            }
            else if (playbackType == Video.PlaybackType.StillFrames)
            {
                // When Codec pack isn't installed, video can't be played - still frames are shown only  
                if (video.ForceDisablePlayback)
                {
                    controlButtonsPanel.Error = Resources.ERROR_VIDEO_PLAYBACK_DISABLED;
                    controlButtonsPanel.ShowLearnMore = false;
                }
                else
                {
                    controlButtonsPanel.Error = Resources.ERROR_VIDEO_NOCODEC;
                    controlButtonsPanel.ShowLearnMore =true;
                }

                threeStateButtonPlay.Enabled = false;
                threeStateButtonStop.Enabled = false;
            }
            else
            {
                controlButtonsPanel.Error = "";
                controlButtonsPanel.ShowLearnMore = false;
                threeStateButtonPlay.Enabled = true;
                threeStateButtonStop.Enabled = true;
            }

            controlButtonsPanel.OpenVideo(video);
            timeline.OpenVideo(video, package, isChange);

            if (WebCamDialog.IsCaptured(inputVideoFile))
            {
                this.Text = "Captured Video";
            }
            else
            {
                this.Text = System.IO.Path.GetFileName(inputVideoFile);
                mruManager.Add(inputVideoFile);
            }

            ToggleUI(true,false);

            pubDialog.Video = video;
            pubDialog.Package = package;
            pubDialog.IsCaptured = WebCamDialog.IsCaptured(inputVideoFile);
            pubDialog.Initialize(isChange);

            loading = false;
            this.Cursor = Cursors.Default;
        }

        private void LoadForm(EncodingPackage package)
        {
        }

        private void CloseVideo()
        {
            if (!string.IsNullOrEmpty(inputVideoFile))
            {
                ToggleUI(false, false);
                this.Text = "";

                if (!WebCamDialog.IsCaptured(inputVideoFile))
                {
                    try
                    {
                        EncodingPackage encodingPackage = new EncodingPackage();
                        PopulateEncodingPackage(encodingPackage);
                        videoSettings.SaveSettings(inputVideoFile, encodingPackage);
                    }
                    catch (Exception)
                    {
                    }
                }

                timeline.Close();
                controlButtonsPanel.Close();
                video.Close();
                inputVideoFile = null;
            }
        }

        private void PublishVideo()
        {
            if (video.SourceVideoInfo != null)
            {
                video.Pause();

                if (pubDialog.ShowDialog(this) == DialogResult.OK)
                {
                    if (!pubDialog.BatchMode)
                    {
                        string message = "\"" + System.IO.Path.GetFileName(pubDialog.EncodedVideoFile) + "\" was published successfully.";
                        Zaldaren.Windows.Forms.CustomPublishSuccess.Show(this, null, null, 5, message, "View Flash Video", System.IO.Path.GetDirectoryName(pubDialog.EncodedVideoFile), new string[] { pubDialog.EncodedVideoFile }, this.Bounds, false);
                    }
                    else
                    {
                        string message = this.pubDialog.BatchSuccessCount + " out of " + this.pubDialog.BatchAttemptCount + " videos were published successfully.";
                        Zaldaren.Windows.Forms.CustomPublishSuccess.Show(this, null, null, 5, message, "Open Output Folder", System.IO.Path.GetDirectoryName(pubDialog.EncodedVideoFile), null, this.Bounds, true);
                    }
                }
            }
        }

        public void RecordWebCam()
        {
            string capturedFile = "";
            video.Pause();
            if (WebCamDialog.Show(ref capturedFile))
            {
                OpenVideo(capturedFile, WebCamDialog.CountDownTimerStart, false);
            }
        }

        #endregion

        #region Private Methods [Video Encoding Library]

        private Encoder CreateEncoderFromUI()
        {
            Encoder encoder = null;
            return encoder;
        }

        public void PopulateEncodingPackage(EncodingPackage package)
        {
            pubDialog.Video = video;

            Encoder encoder = EncodingSettings.CreateEncoderFromUI(video, pubDialog.SettingName);

            //if encoder is null then setttings dont match
            package.Encoder = encoder;
            package.EncodingSetting = pubDialog.SettingName;
            package.InputFileLocation = inputVideoFile;
            package.OutputFileLocation = pubDialog.OutputFileLocation;
            package.CropEnabled = video.CroppingEnabled;
            package.TrimEnabled = timeline.TrimEnabled;
            package.Brightness = video.Brightness;
            package.Contrast = video.Contrast;
            package.SourceVideoWidth = video.SourceVideoWidth;
            package.SourceVideoHeight = video.SourceVideoHeight;
            package.SourceVideoDuration = video.DurationMilliseconds;
            package.HiddenTrimMilliseconds = video.HiddenTrimMilliseconds;
            if (video.HasOverlay)
            {
                package.OverlayFileLocation = video.OverlayFile;
                package.OverlayLocation = video.OverlayLocation;
                package.OverlayOriginalLocation = video.OverlayOriginalLocation;
                package.OverlayOriginalSize = video.OverlayOriginalSize;
                package.OverlayMinimumSize = video.OverlayMinimumSize;
                package.OverlaySize = video.OverlaySize;
                package.OverlayAlpha = (int)Math.Round((1 - video.OverlayTransparency) * 100);
            }
        }

        #endregion

        #region Control Event Handlers

        private void buttonTrim_Activate(object sender, EventArgs e)
        {
            if (buttonTrim.Checked)
            {
                timeline.TrimEnabled = true;
            }
            else
            {
                timeline.TrimEnabled = false;
            }

            video.Stop();
        }

        private void timeline_TrimDisabled()
        {
            buttonTrim.Checked = false;
        }

        private void buttonCrop_Activate(object sender, EventArgs e)
        {
            if (buttonCrop.Checked)
            {
                video.CroppingEnabled = true;
            }
            else
            {
                video.CroppingEnabled = false;
            }

            video.Pause();
            video.ShowOverlay(true);
        }

        private void video_CroppingRectangleDeleted()
        {
            buttonCrop.Checked = false;
        }

        private void buttonVolume_Activate(object sender, EventArgs e)
        {
            video.Pause();
            int volume = video.Volume - 100;

            if (ChangeVolumeForm.ShowChangeVolumeFile(this, ref volume))
            {
                video.Volume = volume + 100;
            }
        }

        private void ribbonSpinnerContrast_ValueChanged(object sender, EventArgs e)
        {
            if (loading) { return; }

            video.Contrast = (int)ribbonSpinnerContrast.Value;
            video.Pause();
            video.ShowOverlay(true);
        }


        private void ribbonSpinnerBrightness_ValueChanged(object sender, EventArgs e)
        {
            if (loading) { return; }

            video.Brightness = (int)ribbonSpinnerBrightness.Value;
            video.Pause();
            video.ShowOverlay(true);
        }


        private void buttonInsertWatermark_Activate(object sender, EventArgs e)
        {
            video.Pause();

            using (OpenFileDialog openFiledialog = new OpenFileDialog())
            {
                string defaultLogoLocation = RegistrySettings.ReadRegistryValue(RegistrySettings.RegistryPath, "DefaultLogoLocation");
                string filter = "";

                if (!string.IsNullOrEmpty(defaultLogoLocation) && System.IO.Directory.Exists(defaultLogoLocation))
                {
                    openFiledialog.InitialDirectory = defaultLogoLocation;
                }
                else
                {
                    openFiledialog.InitialDirectory = Zaldaren.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures);
                }

                try
                {
                    filter = AssemblySettings.GetConfig()["WatermarkFileFilter"].ToString();
                }
                catch
                {
                    filter = "All Files (*.*) | *.*";
                }
                finally 
                {
                    openFiledialog.Filter = filter;
                }

                if (Zaldaren.Windows.Forms.VisualStyles.Dialog.ShowDialog(openFiledialog) == DialogResult.OK)
                {
                    //save the users default watermark file path that they last opened
                    RegistrySettings.WriteRegistryValue(RegistrySettings.RegistryPath, "DefaultLogoLocation", (System.IO.Path.GetDirectoryName(openFiledialog.FileName)));

                    video.OverlayFile = openFiledialog.FileName;
                    ribbonSpinnerWatermarkTransparency.Value = 0;
                    buttonRemoveLogo.Enabled = true;
                    ribbonSpinnerWatermarkTransparency.SpinButtonEx.Enabled = true;
                    labelTransparency.Enabled = true;
                    video.ShowOverlay(false);
                }
            }
        }

        private void buttonRemoveWatermark_Activate(object sender, EventArgs e)
        {
            video.Pause();
            video.OverlayFile = "";
        }

        private void ribbonSpinnerWatermarkTransparency_ValueChanged(object sender, EventArgs e)
        {
            if (loading) { return; }
            video.OverlayTransparency = ribbonSpinnerWatermarkTransparency.Value / 100;
            video.Pause();
            video.ShowOverlay(true);
        }

        private void ribbonSpinnerWatermarkTransparencySpinButtonEx_Leave(object sender, EventArgs e)
        {
            video.ShowOverlayHandles = false;
        }

        private void ribbonSpinnerWatermarkTransparencySpinButtonEx_Enter(object sender, EventArgs e)
        {
            video.ShowOverlayHandles = true;
        }

        private void video_ImageOverlayDeleted()
        {
            ribbonSpinnerWatermarkTransparency.Value = 0;
            buttonRemoveLogo.Enabled = false;
            ribbonSpinnerWatermarkTransparency.SpinButtonEx.Enabled = false;
            labelTransparency.Enabled = false;
            video.ShowOverlay(true);
        }

        private void buttonChangeVideo_Activate(object sender, EventArgs e)
        {
            OpenVideo(null, 0, true);
        }

        private void buttonResetVideo_Activate(object sender, EventArgs e)
        {
            video.Reset();
            timeline.Reset();

            ribbonSpinnerBrightness.Value = 0;
            ribbonSpinnerContrast.Value = 0;
        }

        private void buttonPublish_Activate(object sender, EventArgs e)
        {
            PublishVideo();
        }

        private void video_PlaybackPaused()
        {
            playing = false;
            threeStateButtonPlay.Visible = true;
            threeStateButtonPause.Visible = false;
        }

        private void video_PlaybackStopped()
        {
            playing = false;
            threeStateButtonPlay.Visible = true;
            threeStateButtonPause.Visible = false;
        }

        private void threeStateButtonPlay_MouseClick(object sender, MouseEventArgs e)
        {
            if (!playing)
            {
                playing = true;
                threeStateButtonPlay.Visible = false;
                threeStateButtonPause.Visible = true;
                video.Play();
            }
        }

        private void threeStateButtonPause_MouseClick(object sender, MouseEventArgs e)
        {
            if (playing)
            {
                playing = false;
                threeStateButtonPlay.Visible = false;
                threeStateButtonPause.Visible = true;
                video.Pause();
                video.Select();
            }
        }

        private void threeStateButtonStop_MouseClick(object sender, MouseEventArgs e)
        {
            playing = false;
            threeStateButtonPlay.Visible = true;
            threeStateButtonPause.Visible = false;
            video.Stop();
            video.Select();
        }

        private void mainMenuItemImport_Activate(object sender, EventArgs e)
        {
            OpenVideo();
        }

        private void mainMenuItemCaptureWebCam_Activate(object sender, EventArgs e)
        {
            RecordWebCam();
        }

        private void mainMenuItemPublish_Activate(object sender, EventArgs e)
        {
            PublishVideo();
        }

        private void mainMenuItemClose_Activate(object sender, EventArgs e)
        {
            CloseVideo();

            ToggleUI(false, true);
        }

        private void applicationMenu_Exit(object sender, EventArgs e)
        {
            Exit();
            System.Windows.Forms.Application.Exit();
        }

        private void applicationMenu_LoadDocument(object sender, Zaldaren.Ribbon.DocumentInformationEventArgs e)
        {
            string docFile = e.Document.Path;
            if (System.IO.File.Exists(docFile))
            {
                OpenVideo(docFile, 0, false);
            }
            else
            {
                Zaldaren.Windows.Forms.MessageBoxEx.ShowError(string.Format(Resources.ERROR_FILE_NOTFOUND, docFile), MessageBoxButtons.OK);
            }
        }

        private void applicationMenu_ShowOptions(object sender, EventArgs e)
        {
            video.Pause();

            using (OptionsDialog optionsDialog = new OptionsDialog(mruManager, videoSettings, video))
            {
                bool forceDisablePlayback = video.ForceDisablePlayback;
                if ((optionsDialog.ShowDialog() == DialogResult.OK) && (forceDisablePlayback != video.ForceDisablePlayback))
                {
                    //check to see if video is open
                    string videoName = inputVideoFile;
                    if (!string.IsNullOrEmpty(inputVideoFile)) 
                    {
                        if (video.ForceDisablePlayback)
                        {
                            video.PlaybackEnabled = false;
                            controlButtonsPanel.Error = Resources.ERROR_VIDEO_PLAYBACK_DISABLED;
                            controlButtonsPanel.ShowLearnMore = false;
                            threeStateButtonPlay.Enabled = false;
                            threeStateButtonStop.Enabled = false;
                        }
                        else
                        {
                            //close video, open video
                            int playheadPosition = timeline.PlayheadPosition;
                            CloseVideo();
                            OpenVideo(videoName);
                            timeline.PlayheadPosition = playheadPosition;
                        }
                    }
                }
            }
        }

        #endregion

        #region UI Methods

        private void ToggleUI(bool videoLoaded, bool startPageVisible)
        {
            if (!videoLoaded)
            {
                video.Visible = false;
                timeline.Visible = false;

                ribbon.SuspendLayout();
                ribbon.Controls.Clear();

                ribbon.Controls.Add(this.ribbonTabHelp);
                ribbon.ResumeLayout();

                mainMenuItemClose.Enabled = false;
                mainMenuItemPublish.Enabled = false;

                buttonChangeVideo.Enabled = false;
                buttonResetVideo.Enabled = false;

                threeStateButtonPlay.Visible = false;
                threeStateButtonPause.Visible = false;
                threeStateButtonStop.Visible = false;
                controlButtonsPanel.Visible = false;

                ribbon.Minimized = true;
            }
            else
            {
                video.Visible = true;
                timeline.Visible = true;

                ribbon.Controls.Clear();

                ribbon.SuspendLayout();
                ribbon.Controls.Add(this.ribbonTabHome);
                ribbon.Controls.Add(this.ribbonTabHelp);
                ribbon.ResumeLayout();

                mainMenuItemPublish.Enabled = true;
                mainMenuItemClose.Enabled = true;

                threeStateButtonPlay.Visible = true;
                threeStateButtonPause.Visible = false;
                controlButtonsPanel.Visible = true;
                threeStateButtonStop.Visible = true;

                buttonChangeVideo.Enabled = true;
                buttonResetVideo.Enabled = true;

                if (timeline.TrimEnabled)
                {
                    buttonTrim.Checked = true;
                }
                else
                {
                    buttonTrim.Checked = false;
                }

                if (video.CroppingEnabled)
                {
                    buttonCrop.Checked = true;
                }
                else
                {
                    buttonCrop.Checked = false;
                }

                if (video.HasOverlay)
                {
                    buttonRemoveLogo.Enabled = true;
                    ribbonSpinnerWatermarkTransparency.SpinButtonEx.Enabled = true;
                    labelTransparency.Enabled = true;
                    ribbonSpinnerWatermarkTransparency.Value = (float)(video.OverlayTransparency) * 100;
                }
                else
                {
                    buttonRemoveLogo.Enabled = false;
                    ribbonSpinnerWatermarkTransparency.SpinButtonEx.Enabled = false;
                    labelTransparency.Enabled = false;
                    ribbonSpinnerWatermarkTransparency.Value = 0;
                }

                ribbonSpinnerBrightness.Value = video.Brightness;
                ribbonSpinnerContrast.Value = video.Contrast;

                ribbon.Minimized = false;

            }

            startPage.Visible = startPageVisible;
            startPage.SendToBack();
        }

        #endregion

        private void mruManager_MruListChanged(object sender, EventArgs e)
        {
            RefreshMRU();
            startPage.RefreshMRU();
        }

        private void RefreshMRU()
        {
            applicationMenu.RecentDocuments.Clear();
            for (int i = mruManager.Count - 1; i >= 0; i--)
            {
                string caption = (i + 1).ToString();
                if (i >= 9)
                {
                    caption = Convert.ToChar(65 + (i - 9)).ToString();
                }

                caption = "&" + caption + "  " + System.IO.Path.GetFileName(mruManager.FileNameAtPos(i));

                applicationMenu.RecentDocuments.Add(mruManager.FileNameAtPos(i), caption);
                System.Threading.Thread.Sleep(100);
            }
        }
        #region Tooltips

        public void PopulateTooltips()
        {
            this.ribbon.ApplicationToolTip = new Zaldaren.Ribbon.ToolTips.SuperToolTip(
                    Resources.TOOLTIP_FILE_TITLE, Resources.TOOLTIP_FILE_DESCRIPTION, null, true);
            this.buttonTrim.ToolTip = new Zaldaren.Ribbon.ToolTips.SuperToolTip(
                Resources.TOOLTIP_TRIM_TITLE, Resources.TOOLTIP_TRIM_DESCRIPTION, null, false);
            this.buttonCrop.ToolTip = new Zaldaren.Ribbon.ToolTips.SuperToolTip(
                Resources.TOOLTIP_CROP_TITLE, Resources.TOOLTIP_CROP_DESCRIPTION, null, false);
            this.buttonVolume.ToolTip = new Zaldaren.Ribbon.ToolTips.SuperToolTip(
                Resources.TOOLTIP_VOLUME_TITLE, Resources.TOOLTIP_VOLUME_DESCRIPTION, null, false);
            this.labelBrightness.ToolTip = new Zaldaren.Ribbon.ToolTips.SuperToolTip(
                Resources.TOOLTIP_BRIGHTNESS_TITLE, Resources.TOOLTIP_BRIGHTNESS_DESCRIPTION, null, false);
            this.labelContrast.ToolTip = new Zaldaren.Ribbon.ToolTips.SuperToolTip(
                Resources.TOOLTIP_CONTRAST_TITLE, Resources.TOOLTIP_CONTRAST_DESCRIPTION, null, false);
            this.buttonInsertLogo.ToolTip = new Zaldaren.Ribbon.ToolTips.SuperToolTip(
                Resources.TOOLTIP_LOGO_INSERT_TITLE, Resources.TOOLTIP_LOGO_INSERT_DESCRIPTION, null, false);
            this.buttonRemoveLogo.ToolTip = new Zaldaren.Ribbon.ToolTips.SuperToolTip(
                Resources.TOOLTIP_LOGO_REMOVE_TITLE, Resources.TOOLTIP_LOGO_REMOVE_DESCRIPTION, null, false);
            this.labelTransparency.ToolTip = new Zaldaren.Ribbon.ToolTips.SuperToolTip(
                Resources.TOOLTIP_LOGO_TRANSPARENCY_TITLE, Resources.TOOLTIP_LOGO_TRANSPARENCY_DESCRIPTION, null, false);
            this.buttonChangeVideo.ToolTip = new Zaldaren.Ribbon.ToolTips.SuperToolTip(
                Resources.TOOLTIP_CHANGE_VIDEO_TITLE, Resources.TOOLTIP_CHANGE_VIDEO_DESCRIPTION, null, false);
            this.buttonResetVideo.ToolTip = new Zaldaren.Ribbon.ToolTips.SuperToolTip(
                Resources.TOOLTIP_RESET_VIDEO_TITLE, Resources.TOOLTIP_RESET_VIDEO_DESCRIPTION, null, false);
            this.buttonPublish.ToolTip = new Zaldaren.Ribbon.ToolTips.SuperToolTip(
                Resources.TOOLTIP_PUBLISH_TITLE, Resources.TOOLTIP_PUBLISH_DESCRIPTION, null, false);

            this.mainMenuItemImport.ToolTip = new Zaldaren.Ribbon.ToolTips.SuperToolTip(
                Resources.TOOLTIP_IMPORT_TITLE, Resources.TOOLTIP_IMPORT_DESCRIPTION, null, false);
            this.mainMenuItemCaptureWebCam.ToolTip = new Zaldaren.Ribbon.ToolTips.SuperToolTip(
                Resources.TOOLTIP_CAPTURE_TITLE, Resources.TOOLTIP_CAPTURE_DESCRIPTION, null, false);
        }

        #endregion

        private void ribbon_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {

            using (System.Diagnostics.Process proc = new System.Diagnostics.Process())
            {
                proc.StartInfo.FileName = Resources.REDIRECT_LINK_APPLICATION_HELP;
                try
                {
                    proc.Start();
                    hlpevent.Handled = true;
                }
                catch
                {
                    hlpevent.Handled = false;
                }
            }

        }

        /// <summary>
        /// Launches Help files based on given URL
        /// </summary>
        public static void LaunchHelpURL(string URL)
        {
            Zaldaren.CommonUtils.OpenLink(URL);
        }

        private void buttonTutorials_Activate(object sender, EventArgs e)
        {
            LaunchHelpURL(Resources.REDIRECT_LINK_TUTORIALS);
        }

        private void buttonProductSupport_Activate(object sender, EventArgs e)
        {
            LaunchHelpURL(Resources.REDIRECT_LINK_SUPPORT);
        }

        private void buttonDocumentation_Activate(object sender, EventArgs e)
        {
            LaunchHelpURL (Resources.REDIRECT_LINK_DOCUMENTATION);
        }

        private void buttonForums_Activate(object sender, EventArgs e)
        {
            LaunchHelpURL(Resources.REDIRECT_LINK_FORUMS);
        }

        private void buttonELearningBlog_Activate(object sender, EventArgs e)
        {
            LaunchHelpURL(Resources.REDIRECT_LINK_RAPID_ELEARNING_BLOG);
        }

        private void buttonWordOfMouthBlog_Activate(object sender, EventArgs e)
        {
            LaunchHelpURL(Resources.REDIRECT_LINK_WORD_OF_MOUTH_BLOG);
        }

        private void buttonUpdates_Activate(object sender, EventArgs e)
        {
            CheckForUpdates(true);		
        }

        private void buttonActivate_Activate(object sender, EventArgs e)
        {
            if (FireballClient.Fireball.Instance.LicenseState == FireballClient.LicenseState.NotActivated)
            {
                ActivateProduct();		
            }
            else if(FireballClient.Fireball.Instance.LicenseState == FireballClient.LicenseState.OK)
            {
                DeactivateProduct();		
            }
            
        }

        private void buttonWebsite_Activate(object sender, EventArgs e)
        {
            LaunchHelpURL(Resources.REDIRECT_LINK_ZALDAREN_WEBSITE);
        }

        private void buttonAbout_Activate(object sender, EventArgs e)
        {
            bool showContactInformation = false;
            Zaldaren.Windows.Forms.AboutForm.ShowAbout(
				FireballClient.Fireball.Instance.SerialNumber, "Contact_Information", "Contact information", showContactInformation);
        }

        protected override bool VerifyLicense()
        {
            return true;
        }

        protected override string[] GetLicenseKeys() 
        {
            return new string[] {
					"VE1", 
					"V11", " V12", " V13", " V14", " V15",  " V16", " V17"};
        }
        protected override string GetUpdateVersion()
        {
            return "VE1";
        }

        protected override void LicenseStateChanged()
        {
            base.LicenseStateChanged();

            if (FireballClient.Fireball.Instance.LicenseState == FireballClient.LicenseState.NotActivated)
            {
                buttonActivate.Text = "Activate";
                buttonActivate.ToolTip.FeatureName = "Activate";
            
            }
            else if(FireballClient.Fireball.Instance.LicenseState == FireballClient.LicenseState.OK)
            {
                buttonActivate.Text = "Deactivate";
                buttonActivate.ToolTip.FeatureName = "Deactivate";
            }
        }

        protected override bool TrialExpired
        {
            get
            {
                return false;
            }
        }

        private void ribbonSpinnerBrightness_TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            ribbonSpinnerTextBox_KeyDown(ribbonSpinnerBrightness, e);
        }

        private void ribbonSpinnerContrast_TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            ribbonSpinnerTextBox_KeyDown(ribbonSpinnerContrast, e);
        }

        private void ribbonSpinnerWatermarkTransparency_TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            ribbonSpinnerTextBox_KeyDown(ribbonSpinnerWatermarkTransparency, e);
        }

        private void ribbonSpinnerTextBox_KeyDown(Zaldaren.Windows.Forms.Ribbon.RibbonSpinner ribbonSpinner, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Enter)
            {
                try
                {
                    float entryValue = float.Parse(ribbonSpinner.SpinButtonEx.TextBox.Text);
                    if (entryValue > ribbonSpinner.Maximum)
                    {
                        entryValue = ribbonSpinner.Maximum;
                    }
                    else if (entryValue < ribbonSpinner.Minimum)
                    {
                        entryValue = ribbonSpinner.Minimum;
                    }
                    ribbonSpinner.Value = entryValue;
                }
                catch { }
            }
            else if (e.KeyCode == Keys.OemMinus || e.KeyCode == Keys.Subtract)
            {
                ribbonSpinner.SpinButtonEx.TextBox.MaxLength = 4;
            }
        }


        private void ribbonSpinnerBrightness_TextBox_TextChanged(object sender, EventArgs e)
        {
            ribbonSpinnerTextBox_TextChanged(ribbonSpinnerBrightness, e);
        }

        private void ribbonSpinnerContrast_TextBox_TextChanged(object sender, EventArgs e)
        {
            ribbonSpinnerTextBox_TextChanged(ribbonSpinnerContrast, e);
        }

        private void ribbonSpinnerWatermarkTransparency_TextBox_TextChanged(object sender, EventArgs e)
        {
            ribbonSpinnerTextBox_TextChanged(ribbonSpinnerWatermarkTransparency, e);
        }

        private void ribbonSpinnerTextBox_TextChanged(Zaldaren.Windows.Forms.Ribbon.RibbonSpinner ribbonSpinner, EventArgs e)
        {            
            if (ribbonSpinner.SpinButtonEx.TextBox.Text.IndexOf('-') == 0)
            {
                ribbonSpinner.SpinButtonEx.TextBox.MaxLength = 4;
            }
            else
            {
                ribbonSpinner.SpinButtonEx.TextBox.MaxLength = 3;
            }
        }

        private void DetermineSupportedVideoTypes()
        {

            try
            {
                string videoFileFilter = AssemblySettings.GetConfig()["VideoFileFilter"].ToString();
                string[] videoFileFilterParts = videoFileFilter.Split(new char[] { '|' });
                if (videoFileFilterParts.Length >= 2)
                {
                    supportedVideoTypes = videoFileFilterParts[1];
                }
            }
            catch 
            {
                supportedVideoTypes = "";
            }
        }

        private bool IsSupportedVideoType(string extension)
        {
            if (string.IsNullOrEmpty(extension) || string.IsNullOrEmpty(supportedVideoTypes))
            {
                return false;
            }
            string[] videoFileFilterParts = supportedVideoTypes.Split(new char[] { ';' });
            foreach (string filter in videoFileFilterParts)
            {
                if (string.Equals(filter.Trim(), "*" + extension, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        protected override void OnDragDrop(DragEventArgs e)
        {
            base.OnDragDrop(e);

            if (e.Data.GetDataPresent(DataFormats.FileDrop, false) == true)
            {
                string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);

                if ((files.Length == 1) && IsSupportedVideoType(System.IO.Path.GetExtension(files[0])))
                {
                    OpenVideo(files[0]);
                }
            }
        }

        protected override void OnDragEnter(DragEventArgs e)
        {
            base.OnDragEnter(e);
            e.Effect = DragDropEffects.None;

            if (Zaldaren.IDE.DesignMode == false)
            {

                if (e.Data.GetDataPresent(DataFormats.FileDrop, false) == true)
                {
                    string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);

                    if ((files.Length == 1) && IsSupportedVideoType(System.IO.Path.GetExtension(files[0])))
                    {
                        e.Effect = DragDropEffects.Copy;
                    }
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.buttonProductSupport = new Zaldaren.Ribbon.Items.Button();
            this.buttonDocumentation = new Zaldaren.Ribbon.Items.Button();
            this.buttonELearningBlog = new Zaldaren.Ribbon.Items.Button();
            this.buttonWordOfMouthBlog = new Zaldaren.Ribbon.Items.Button();
            this.buttonActivate = new Zaldaren.Ribbon.Items.Button();
            this.buttonWebsite = new Zaldaren.Ribbon.Items.Button();
            this.buttonAbout = new Zaldaren.Ribbon.Items.Button();
            this.controlButtonsPanel = new ControlButtonsPanel();
            this.threeStateButtonPause = new ThreeStateButton();
            this.threeStateButtonStop = new ThreeStateButton();
            this.threeStateButtonPlay = new ThreeStateButton();
            this.timeline = new Timeline();
            this.video = new Video();
            this.startPage = new StartPage();
            this.ribbonTabHome = new Zaldaren.Ribbon.Controls.RibbonTab();
            this.ribbonChunkEdit = new Zaldaren.Ribbon.Items.Containers.Strips.RibbonChunk();
            this.buttonTrim = new Zaldaren.Ribbon.Items.Button();
            this.buttonCrop = new Zaldaren.Ribbon.Items.Button();
            this.buttonVolume = new Zaldaren.Ribbon.Items.Button();
            this.ribbonChunkAdjust = new Zaldaren.Ribbon.Items.Containers.Strips.RibbonChunk();
            this.ribbonChunkLogo = new Zaldaren.Ribbon.Items.Containers.Strips.RibbonChunk();
            this.buttonInsertLogo = new Zaldaren.Ribbon.Items.Button();
            this.buttonRemoveLogo = new Zaldaren.Ribbon.Items.Button();
            this.ribbonChunkVideo = new Zaldaren.Ribbon.Items.Containers.Strips.RibbonChunk();
            this.buttonChangeVideo = new Zaldaren.Ribbon.Items.Button();
            this.buttonResetVideo = new Zaldaren.Ribbon.Items.Button();
            this.ribbonChunkPublish = new Zaldaren.Ribbon.Items.Containers.Strips.RibbonChunk();
            this.buttonPublish = new Zaldaren.Ribbon.Items.Button();
            this.applicationMenu = new Zaldaren.Ribbon.Items.Menuing.ApplicationMenu();
            this.mainMenuItemImport = new Zaldaren.Ribbon.Items.MainMenuItem();
            this.mainMenuItemCaptureWebCam = new Zaldaren.Ribbon.Items.MainMenuItem();
            this.mainMenuItemPublish = new Zaldaren.Ribbon.Items.MainMenuItem();
            this.mainMenuItemClose = new Zaldaren.Ribbon.Items.MainMenuItem();
            this.ribbonTabHelp = new Zaldaren.Ribbon.Controls.RibbonTab();
            this.ribbonChunkSupport = new Zaldaren.Ribbon.Items.Containers.Strips.RibbonChunk();
            this.buttonTutorials = new Zaldaren.Ribbon.Items.Button();
            this.ribbonChunkCommunity = new Zaldaren.Ribbon.Items.Containers.Strips.RibbonChunk();
            this.buttonForums = new Zaldaren.Ribbon.Items.Button();
            this.ribbonChunkAbout = new Zaldaren.Ribbon.Items.Containers.Strips.RibbonChunk();
            this.buttonUpdates = new Zaldaren.Ribbon.Items.Button();
            Zaldaren.Ribbon.Items.Containers.Strips.StripLayout stripLayout11 = new Zaldaren.Ribbon.Items.Containers.Strips.StripLayout();
            Zaldaren.Ribbon.Items.Containers.Strips.StripLayout stripLayout12 = new Zaldaren.Ribbon.Items.Containers.Strips.StripLayout();
            Zaldaren.Ribbon.Items.Containers.Strips.StripLayout stripLayout13 = new Zaldaren.Ribbon.Items.Containers.Strips.StripLayout();
            this.ribbon.SuspendLayout();
            this.controlButtonsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // ribbon
            // 
            this.ribbon.AllowMinimize = false;
            this.ribbon.ApplicationMenu = this.applicationMenu;
            this.ribbon.Controls.Add(this.ribbonTabHome);
            this.ribbon.Controls.Add(this.ribbonTabHelp);
            this.ribbon.Location = new System.Drawing.Point(3, 3);
            this.ribbon.Size = new System.Drawing.Size(1018, RibbonHeight);
            // 
            // buttonProductSupport
            // 
            stripLayout11.Items.AddRange(new Zaldaren.Ribbon.Items.WidgetBase[] {
            this.buttonProductSupport,
            this.buttonDocumentation});
            stripLayout11.LayoutDirection = Zaldaren.Ribbon.LayoutDirection.Vertical;
            this.buttonProductSupport.Image = global::Zaldaren.Common.Video.Encoding.UI.Properties.Resources.productsupport;
            this.buttonProductSupport.Text = "Product Support";
            this.buttonProductSupport.Activate += new System.EventHandler(this.buttonProductSupport_Activate);
            this.buttonDocumentation.Image = global::Zaldaren.Common.Video.Encoding.UI.Properties.Resources.Help;
            this.buttonDocumentation.Text = "Documentation";
            this.buttonDocumentation.Activate += new System.EventHandler(this.buttonDocumentation_Activate);
            // 
            // buttonELearningBlog
            // 
            stripLayout12.Items.AddRange(new Zaldaren.Ribbon.Items.WidgetBase[] {
            this.buttonELearningBlog,
            this.buttonWordOfMouthBlog});
            stripLayout12.LayoutDirection = Zaldaren.Ribbon.LayoutDirection.Vertical;
            this.buttonELearningBlog.Image = global::Zaldaren.Common.Video.Encoding.UI.Properties.Resources.RssFeed;
            this.buttonELearningBlog.Text = "Rapid E-Learning Blog";
            this.buttonELearningBlog.Activate += new System.EventHandler(this.buttonELearningBlog_Activate);
            this.buttonWordOfMouthBlog.Image = global::Zaldaren.Common.Video.Encoding.UI.Properties.Resources.Blog;
            this.buttonWordOfMouthBlog.Text = "Word of Mouth Blog";
            this.buttonWordOfMouthBlog.Activate += new System.EventHandler(this.buttonWordOfMouthBlog_Activate);
            // 
            // buttonActivate
            // 
            stripLayout13.Items.AddRange(new Zaldaren.Ribbon.Items.WidgetBase[] {
            this.buttonActivate,
            this.buttonWebsite,
            this.buttonAbout});
            stripLayout13.LayoutDirection = Zaldaren.Ribbon.LayoutDirection.Vertical;
            this.buttonActivate.Image = global::Zaldaren.Common.Video.Encoding.UI.Properties.Resources.activate16x16;
            this.buttonActivate.Text = "Activate";
            this.buttonActivate.ToolTip = new Zaldaren.Ribbon.ToolTips.SuperToolTip("Activate");
            this.buttonActivate.Activate += new System.EventHandler(this.buttonActivate_Activate);
            this.buttonWebsite.Image = global::Zaldaren.Common.Video.Encoding.UI.Properties.Resources.web16x16;
            this.buttonWebsite.Text = "Zaldaren Website";
            this.buttonWebsite.Activate += new System.EventHandler(this.buttonWebsite_Activate);
            this.buttonAbout.Image = global::Zaldaren.Common.Video.Encoding.UI.Properties.Resources.VideoEncoder_16;
            this.buttonAbout.Text = "About Zaldaren Video Encoder '09";
            this.buttonAbout.Activate += new System.EventHandler(this.buttonAbout_Activate);
            // 
            // controlButtonsPanel
            // 
            this.controlButtonsPanel.Controls.Add(this.threeStateButtonPause);
            this.controlButtonsPanel.Controls.Add(this.threeStateButtonStop);
            this.controlButtonsPanel.Controls.Add(this.threeStateButtonPlay);
            this.controlButtonsPanel.CropSize = "0x0";
            this.controlButtonsPanel.CurrentPosition = ((float)(0));
            this.controlButtonsPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.controlButtonsPanel.Error = "";
            this.controlButtonsPanel.ShowLearnMore = false;
            this.controlButtonsPanel.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.controlButtonsPanel.Location = new System.Drawing.Point(3, 665);
            this.controlButtonsPanel.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.controlButtonsPanel.Name = "controlButtonsPanel";
            this.controlButtonsPanel.Size = new System.Drawing.Size(1018, 100);
            this.controlButtonsPanel.SourceSize = "0x0";
            this.controlButtonsPanel.TabIndex = 12;
            this.controlButtonsPanel.TabStop = true;
            this.controlButtonsPanel.TotalDuration = ((float)(0));
            this.controlButtonsPanel.TrimDuration = ((float)(0));
            this.controlButtonsPanel.TrimEnd = ((float)(0));
            this.controlButtonsPanel.TrimStart = ((float)(0));
            // 
            // threeStateButtonPause
            // 
            this.threeStateButtonPause.Action = ThreeStateButtonAction.Pause;
            this.threeStateButtonPause.BackColor = System.Drawing.Color.Transparent;
            this.threeStateButtonPause.Cursor = System.Windows.Forms.Cursors.Hand;
            this.threeStateButtonPause.Down = false;
            this.threeStateButtonPause.Image = global::Zaldaren.Common.Video.Encoding.UI.Properties.Resources.Pause3State;
            this.threeStateButtonPause.Image2 = null;
            this.threeStateButtonPause.Location = new System.Drawing.Point(105, 28);
            this.threeStateButtonPause.Name = "threeStateButtonPause";
            this.threeStateButtonPause.Size = new System.Drawing.Size(44, 44);
            this.threeStateButtonPause.StateCount = 3;
            this.threeStateButtonPause.TabIndex = 4;
            this.threeStateButtonPause.TabStop = true;
            this.threeStateButtonPause.UseImage2 = false;
            this.threeStateButtonPause.Video = null;
            this.threeStateButtonPause.MouseClick += new System.Windows.Forms.MouseEventHandler(this.threeStateButtonPause_MouseClick);
            // 
            // threeStateButtonStop
            // 
            this.threeStateButtonStop.Action = ThreeStateButtonAction.Stop;
            this.threeStateButtonStop.BackColor = System.Drawing.Color.Transparent;
            this.threeStateButtonStop.Cursor = System.Windows.Forms.Cursors.Hand;
            this.threeStateButtonStop.Down = false;
            this.threeStateButtonStop.Image = global::Zaldaren.Common.Video.Encoding.UI.Properties.Resources.Stop3State;
            this.threeStateButtonStop.Image2 = null;
            this.threeStateButtonStop.Location = new System.Drawing.Point(55, 28);
            this.threeStateButtonStop.Name = "threeStateButtonStop";
            this.threeStateButtonStop.Size = new System.Drawing.Size(44, 44);
            this.threeStateButtonStop.StateCount = 3;
            this.threeStateButtonStop.TabIndex = 3;
            this.threeStateButtonStop.TabStop = true;
            this.threeStateButtonStop.UseImage2 = false;
            this.threeStateButtonStop.Video = null;
            this.threeStateButtonStop.MouseClick += new System.Windows.Forms.MouseEventHandler(this.threeStateButtonStop_MouseClick);
            // 
            // threeStateButtonPlay
            // 
            this.threeStateButtonPlay.Action = ThreeStateButtonAction.Play;
            this.threeStateButtonPlay.BackColor = System.Drawing.Color.Transparent;
            this.threeStateButtonPlay.Cursor = System.Windows.Forms.Cursors.Hand;
            this.threeStateButtonPlay.Down = false;
            this.threeStateButtonPlay.Image = global::Zaldaren.Common.Video.Encoding.UI.Properties.Resources.Play3State;
            this.threeStateButtonPlay.Image2 = null;
            this.threeStateButtonPlay.Location = new System.Drawing.Point(12, 28);
            this.threeStateButtonPlay.Name = "threeStateButtonPlay";
            this.threeStateButtonPlay.Size = new System.Drawing.Size(44, 44);
            this.threeStateButtonPlay.StateCount = 3;
            this.threeStateButtonPlay.TabIndex = 2;
            this.threeStateButtonPlay.TabStop = true;
            this.threeStateButtonPlay.UseImage2 = false;
            this.threeStateButtonPlay.Video = null;
            this.threeStateButtonPlay.MouseClick += new System.Windows.Forms.MouseEventHandler(this.threeStateButtonPlay_MouseClick);
            // 
            // timeline
            // 
            this.timeline.BackColor = System.Drawing.Color.Transparent;
            this.timeline.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.timeline.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.timeline.ForeColor = System.Drawing.Color.Black;
            this.timeline.Location = new System.Drawing.Point(3, 620);
            this.timeline.Margin = new System.Windows.Forms.Padding(2, 3, 2, 0);
            this.timeline.Name = "timeline";
            this.timeline.Size = new System.Drawing.Size(1018, 45);
            this.timeline.TabIndex = 14;
            this.timeline.TrimEnabled = false;
            // 
            // video
            // 
            this.video.BackColor = System.Drawing.Color.Transparent;
            this.video.Brightness = 0;
            this.video.Contrast = 0;
            this.video.CroppingEnabled = false;
            this.video.CurrentPositionMilliseconds = 0;
            this.video.ForeColor = System.Drawing.Color.Black;
            this.video.Gamma = 40;
            this.video.LiveVideoEffects = false;
            this.video.Location = new System.Drawing.Point(3, RibbonHeight+3);
            this.video.Name = "video";
            this.video.OverlayFile = null;
            this.video.OverlayTransparency = ((float)(0));
            this.video.PlaybackEnabled = true;
            this.video.Size = new System.Drawing.Size(1016, 459);
            this.video.TabIndex = 15;
            this.video.TrimEndPositionMilliseconds = 0;
            this.video.TrimStartPositionMilliseconds = 0;
            this.video.Visible = false;
            this.video.Volume = 100;
            this.video.Padding = new System.Windows.Forms.Padding(0,0,0,0);           
            // 
            // startPage
            // 
            this.startPage.Anchor = System.Windows.Forms.AnchorStyles.None;
            // 
            // ribbonTabHome
            // 
            this.ribbonTabHome.Chunks.AddRange(new Zaldaren.Ribbon.Items.WidgetBase[] {
            this.ribbonChunkEdit,
            this.ribbonChunkAdjust,
            this.ribbonChunkLogo,
            this.ribbonChunkVideo,
            this.ribbonChunkPublish});
            this.ribbonTabHome.Location = new System.Drawing.Point(1, 50);
            this.ribbonTabHome.Manager = this.ribbonManager;
            this.ribbonTabHome.Name = "ribbonTabHome";
            this.ribbonTabHome.Size = new System.Drawing.Size(1016, 90);
            this.ribbonTabHome.TabIndex = 0;
            this.ribbonTabHome.Text = "Home";
            // 
            // ribbonChunkEdit
            // 
            this.ribbonChunkEdit.FurtherOptions = false;
            this.ribbonChunkEdit.Items.AddRange(new Zaldaren.Ribbon.Items.WidgetBase[] {
            this.buttonTrim,
            this.buttonCrop,
            this.buttonVolume});
            this.ribbonChunkEdit.Text = "Edit";
            // 
            // buttonTrim
            // 
            this.buttonTrim.AutoToggle = Zaldaren.Ribbon.AutoToggleType.Check;
            this.buttonTrim.Image = global::Zaldaren.Common.Video.Encoding.UI.Properties.Resources.Trim;
            this.buttonTrim.Padding = new Zaldaren.Ribbon.WidgetEdges(3, 2, 4, 16);
            this.buttonTrim.Text = "Trim";
            this.buttonTrim.TextContentRelation = Zaldaren.Ribbon.TextContentRelation.ImageAbove;
            this.buttonTrim.Activate += new System.EventHandler(this.buttonTrim_Activate);
            // 
            // buttonCrop
            // 
            this.buttonCrop.AutoToggle = Zaldaren.Ribbon.AutoToggleType.Check;
            this.buttonCrop.Image = global::Zaldaren.Common.Video.Encoding.UI.Properties.Resources.PictureCrop;
            this.buttonCrop.Padding = new Zaldaren.Ribbon.WidgetEdges(3, 2, 4, 16);
            this.buttonCrop.Text = "Crop";
            this.buttonCrop.TextContentRelation = Zaldaren.Ribbon.TextContentRelation.ImageAbove;
            this.buttonCrop.Activate += new System.EventHandler(this.buttonCrop_Activate);
            // 
            // buttonVolume
            // 
            this.buttonVolume.Image = global::Zaldaren.Common.Video.Encoding.UI.Properties.Resources.VOLUME;
            this.buttonVolume.Padding = new Zaldaren.Ribbon.WidgetEdges(3, 2, 4, 16);
            this.buttonVolume.Text = "Volume";
            this.buttonVolume.TextContentRelation = Zaldaren.Ribbon.TextContentRelation.ImageAbove;
            this.buttonVolume.Activate += new System.EventHandler(this.buttonVolume_Activate);
            // 
            // ribbonChunkAdjust
            // 
            this.ribbonChunkAdjust.FurtherOptions = false;
            this.ribbonChunkAdjust.Text = "Adjust";
            // 
            // ribbonChunkLogo
            // 
            this.ribbonChunkLogo.CenterLayout = false;
            this.ribbonChunkLogo.FurtherOptions = false;
            this.ribbonChunkLogo.ItemJustification = Zaldaren.Ribbon.ItemJustification.Near;
            this.ribbonChunkLogo.Items.AddRange(new Zaldaren.Ribbon.Items.WidgetBase[] {
            this.buttonInsertLogo,
            this.buttonRemoveLogo});
            this.ribbonChunkLogo.ItemSpacing = 0;
            this.ribbonChunkLogo.LayoutDirection = Zaldaren.Ribbon.LayoutDirection.Vertical;
            this.ribbonChunkLogo.Text = "Logo";
            // 
            // buttonInsertLogo
            // 
            this.buttonInsertLogo.Image = global::Zaldaren.Common.Video.Encoding.UI.Properties.Resources.PictureFill;
            this.buttonInsertLogo.Text = "Insert Logo";
            this.buttonInsertLogo.Activate += new System.EventHandler(this.buttonInsertWatermark_Activate);
            // 
            // buttonRemoveLogo
            // 
            this.buttonRemoveLogo.Image = global::Zaldaren.Common.Video.Encoding.UI.Properties.Resources.PictureReset;
            this.buttonRemoveLogo.Text = "Remove Logo";
            this.buttonRemoveLogo.Activate += new System.EventHandler(this.buttonRemoveWatermark_Activate);
            // 
            // ribbonChunkVideo
            // 
            this.ribbonChunkVideo.LayoutDirection = Zaldaren.Ribbon.LayoutDirection.Vertical;
            this.ribbonChunkVideo.FurtherOptions = false;
            this.ribbonChunkVideo.Items.AddRange(new Zaldaren.Ribbon.Items.WidgetBase[] {
            this.buttonChangeVideo,
            this.buttonResetVideo});
            this.ribbonChunkVideo.Text = "Video";
            // 
            // buttonChangeVideo
            // 
            this.buttonChangeVideo.Image = global::Zaldaren.Common.Video.Encoding.UI.Properties.Resources.VideoChange;
            this.buttonChangeVideo.Text = "Change Video";
            this.buttonChangeVideo.TextContentRelation = Zaldaren.Ribbon.TextContentRelation.ImageInline;
            this.buttonChangeVideo.Activate += new System.EventHandler(this.buttonChangeVideo_Activate);
            // 
            // buttonResetVideo
            // 
            this.buttonResetVideo.Image = global::Zaldaren.Common.Video.Encoding.UI.Properties.Resources.VideoReset;
            this.buttonResetVideo.Padding = new Zaldaren.Ribbon.WidgetEdges(4, 2, 14, 2);
            this.buttonResetVideo.Text = "Reset Video";
            this.buttonResetVideo.TextContentRelation = Zaldaren.Ribbon.TextContentRelation.ImageInline;
            this.buttonResetVideo.Activate += new System.EventHandler(this.buttonResetVideo_Activate);
            // 
            // ribbonChunkPublish
            // 
            this.ribbonChunkPublish.FurtherOptions = false;
            this.ribbonChunkPublish.Items.AddRange(new Zaldaren.Ribbon.Items.WidgetBase[] {
            this.buttonPublish});
            this.ribbonChunkPublish.Text = "Publish";
            // 
            // buttonPublish
            // 
            this.buttonPublish.Image = global::Zaldaren.Common.Video.Encoding.UI.Properties.Resources.Publish;
            this.buttonPublish.Padding = new Zaldaren.Ribbon.WidgetEdges(7, 4, 6, 14);
            this.buttonPublish.Text = "Publish";
            this.buttonPublish.TextContentRelation = Zaldaren.Ribbon.TextContentRelation.ImageAbove;
            this.buttonPublish.Activate += new System.EventHandler(this.buttonPublish_Activate);
            // 
            // applicationMenu
            // 
            this.applicationMenu.ExitButtonImage = ((System.Drawing.Image)(resources.GetObject("applicationMenu.ExitButtonImage")));
            this.applicationMenu.ExitButtonText = "E&xit Video Encoder";
            this.applicationMenu.Items.AddRange(new Zaldaren.Ribbon.Items.WidgetBase[] {
            this.mainMenuItemImport,
            this.mainMenuItemCaptureWebCam,
            this.mainMenuItemPublish,
            this.mainMenuItemClose});
            this.applicationMenu.OptionsButtonImage = ((System.Drawing.Image)(resources.GetObject("applicationMenu.OptionsButtonImage")));
            this.applicationMenu.OptionsButtonVisible = false;
            this.applicationMenu.RecentDocumentsHeading = "Recent Videos";
            this.applicationMenu.Exit += new System.EventHandler(this.applicationMenu_Exit);
            this.applicationMenu.LoadDocument += new Zaldaren.Ribbon.DocumentInformationEventHandler(this.applicationMenu_LoadDocument);
            this.applicationMenu.ShowOptions += new System.EventHandler(this.applicationMenu_ShowOptions);
            // 
            // mainMenuItemImport
            // 
            this.mainMenuItemImport.Image = global::Zaldaren.Common.Video.Encoding.UI.Properties.Resources.ImportVideo;
            this.mainMenuItemImport.Text = "Import";
            this.mainMenuItemImport.Activate += new System.EventHandler(this.mainMenuItemImport_Activate);
            // 
            // mainMenuItemCaptureWebCam
            // 
            this.mainMenuItemCaptureWebCam.Image = global::Zaldaren.Common.Video.Encoding.UI.Properties.Resources.WebCam;
            this.mainMenuItemCaptureWebCam.Text = "Record Webcam";
            this.mainMenuItemCaptureWebCam.Activate += new System.EventHandler(this.mainMenuItemCaptureWebCam_Activate);
            // 
            // mainMenuItemPublish
            // 
            this.mainMenuItemPublish.GroupName = "Publish";
            this.mainMenuItemPublish.Image = global::Zaldaren.Common.Video.Encoding.UI.Properties.Resources.Publish;
            this.mainMenuItemPublish.Text = "Publish";
            this.mainMenuItemPublish.Activate += new System.EventHandler(this.mainMenuItemPublish_Activate);
            // 
            // mainMenuItemClose
            // 
            this.mainMenuItemClose.GroupName = "Close";
            this.mainMenuItemClose.Image = global::Zaldaren.Common.Video.Encoding.UI.Properties.Resources.CloseItem32x32;
            this.mainMenuItemClose.Text = "Close";
            this.mainMenuItemClose.Activate += new System.EventHandler(this.mainMenuItemClose_Activate);
            // 
            // ribbonTabHelp
            // 
            this.ribbonTabHelp.Chunks.AddRange(new Zaldaren.Ribbon.Items.WidgetBase[] {
            this.ribbonChunkSupport,
            this.ribbonChunkCommunity,
            this.ribbonChunkAbout});
            this.ribbonTabHelp.Location = new System.Drawing.Point(1, 50);
            this.ribbonTabHelp.Manager = this.ribbonManager;
            this.ribbonTabHelp.Name = "ribbonTabHelp";
            this.ribbonTabHelp.Size = new System.Drawing.Size(1016, 90);
            this.ribbonTabHelp.TabIndex = 1;
            this.ribbonTabHelp.Text = "Help";
            // 
            // ribbonChunkSupport
            // 
            this.ribbonChunkSupport.FurtherOptions = false;
            this.ribbonChunkSupport.Items.AddRange(new Zaldaren.Ribbon.Items.WidgetBase[] {
            this.buttonTutorials,
            stripLayout11});
            this.ribbonChunkSupport.Text = "Help and Support";
            // 
            // buttonTutorials
            // 
            this.buttonTutorials.Image = global::Zaldaren.Common.Video.Encoding.UI.Properties.Resources.Tutorials;
            this.buttonTutorials.Padding = new Zaldaren.Ribbon.WidgetEdges(3, 2, 4, 16);
            this.buttonTutorials.Text = "Tutorials";
            this.buttonTutorials.TextContentRelation = Zaldaren.Ribbon.TextContentRelation.ImageAbove;
            this.buttonTutorials.Activate += new System.EventHandler(this.buttonTutorials_Activate);
            // 
            // ribbonChunkCommunity
            // 
            this.ribbonChunkCommunity.FurtherOptions = false;
            this.ribbonChunkCommunity.Items.AddRange(new Zaldaren.Ribbon.Items.WidgetBase[] {
            this.buttonForums,
            stripLayout12});
            this.ribbonChunkCommunity.Text = "Community";
            // 
            // buttonForums
            // 
            this.buttonForums.Image = global::Zaldaren.Common.Video.Encoding.UI.Properties.Resources.Forums;
            this.buttonForums.Padding = new Zaldaren.Ribbon.WidgetEdges(3, 2, 4, 16);
            this.buttonForums.Text = "Forums";
            this.buttonForums.TextContentRelation = Zaldaren.Ribbon.TextContentRelation.ImageAbove;
            this.buttonForums.Activate += new System.EventHandler(this.buttonForums_Activate);
            // 
            // ribbonChunkAbout
            // 
            this.ribbonChunkAbout.FurtherOptions = false;
            this.ribbonChunkAbout.Items.AddRange(new Zaldaren.Ribbon.Items.WidgetBase[] {
            this.buttonUpdates,
            stripLayout13});
            this.ribbonChunkAbout.Text = "Zaldaren Video Encoder '09";
            // 
            // buttonUpdates
            // 
            this.buttonUpdates.Image = global::Zaldaren.Common.Video.Encoding.UI.Properties.Resources.CheckForUpdates;
            this.buttonUpdates.Padding = new Zaldaren.Ribbon.WidgetEdges(3, 2, 4, 3);
            this.buttonUpdates.Text = "Check for \r\nUpdates";
            this.buttonUpdates.TextContentRelation = Zaldaren.Ribbon.TextContentRelation.ImageAbove;
            this.buttonUpdates.Activate += new System.EventHandler(this.buttonUpdates_Activate);
            // 
            // MainForm
            // 
            this.AllowDrop = true;
            this.ApplicationText = "Zaldaren Video Encoder '09";
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(1024, 768);
            this.Controls.Add(this.timeline);
            this.Controls.Add(this.video);
            this.Controls.Add(this.startPage);
            this.Controls.Add(this.controlButtonsPanel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(800, 600);
            this.Name = "MainForm";
            this.WindowText = "";
            this.Controls.SetChildIndex(this.ribbon, 0);
            this.Controls.SetChildIndex(this.controlButtonsPanel, 0);
            this.Controls.SetChildIndex(this.video, 0);
            this.Controls.SetChildIndex(this.startPage, 0);
            this.Controls.SetChildIndex(this.timeline, 0);
            this.ribbon.ResumeLayout(false);
            this.controlButtonsPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

    }
}
