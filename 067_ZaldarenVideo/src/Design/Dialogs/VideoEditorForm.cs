using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Zaldaren.Configuration;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Model.Licensing;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Ribbon.Items.Containers.Strips;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Ribbon.ToolTips;
using Zaldaren.Translation;
using Zaldaren.Video.Design.CustomControls;
using Zaldaren.Video.Design.Interfaces;
using Zaldaren.Video.Design.UserControls;
using Zaldaren.Video.Encoder;
using Zaldaren.Video.Encoding;
using Zaldaren.Video.Properties;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Windows.Forms.VisualStyles;
using Autofac;
using Microsoft.VisualStudio.Threading;
using System;
using System.IO;
using System.Threading.Tasks;

namespace Zaldaren.Video.Design.Dialogs
{
    using ThreeStateButton = Zaldaren.Audio.ThreeStateButton;
    using ThreeStateButtonAction = Zaldaren.Audio.ThreeStateButtonAction;
    using Timeline = Zaldaren.Video.Design.UserControls.Timeline;
    /// <summary>
    /// Video editor form.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
    public sealed class VideoEditorForm : MainFormBase, IVideoEditorForm
    {
        private const int RibbonHeight = 143; //the height of the ribbon
        private bool loading;
        private string inputVideoFile;
        private readonly IEncodingPackage initialEncodingPackage;
        private readonly IEncodingPackage encodingPackage;
        private readonly IVideoChanger videoChanger;
        private readonly ILegacyAnalytics analytics;
        private readonly JoinableTaskFactory joinableTaskFactory;
        private IVideoInfo vidInfo;
        private readonly Zaldaren.Translation.ILanguage primaryLanguage;
        private readonly Zaldaren.Translation.ILanguage displayLanguage;
        private readonly PublishDialog pubDialog;
        private Zaldaren.Ribbon.Items.Label labelBrightness;
        private RibbonSpinner ribbonSpinnerBrightness;
        private Zaldaren.Ribbon.Items.Label labelContrast;
        private RibbonSpinner ribbonSpinnerContrast;
        private Zaldaren.Ribbon.Items.Label labelTransparency;
        private RibbonSpinner ribbonSpinnerWatermarkTransparency;
        private bool cleanedUp;
        private bool saveBeforeClosing;
        private bool playing;
        private ApplicationMenu applicationMenu;
        private Zaldaren.Ribbon.Items.MainMenuItem mainMenuItemFormClose;
        private Zaldaren.Ribbon.Items.MainMenuItem mainMenuItemFormSaveAndClose;
        private Zaldaren.Ribbon.Controls.RibbonTab ribbonTabHome;
        private Zaldaren.Ribbon.Items.Containers.Strips.RibbonChunk ribbonChunkClose;
        private Zaldaren.Ribbon.Items.Containers.Strips.RibbonChunk ribbonChunkEdit;
        private Zaldaren.Ribbon.Items.Containers.Strips.RibbonChunk ribbonChunkAdjust;
        private Zaldaren.Ribbon.Items.Containers.Strips.RibbonChunk ribbonChunkLogo;
        private Zaldaren.Ribbon.Items.Containers.Strips.RibbonChunk ribbonChunkVideo;
        private Zaldaren.Ribbon.Items.Button buttonTrim;
        private Zaldaren.Ribbon.Items.Button buttonCrop;
        private Zaldaren.Ribbon.Items.Button buttonVolume;
        private Zaldaren.Ribbon.Items.Button buttonInsertLogo;
        private Zaldaren.Ribbon.Items.Button buttonRemoveLogo;
        private Zaldaren.Ribbon.Items.Button buttonChangeVideo;
        private Zaldaren.Ribbon.Items.Button buttonResetVideo;
        private Zaldaren.Ribbon.Items.Button buttonSaveAndClose;

        public IEncodingPackage EncodingPackage => encodingPackage;

        /// <summary>
        /// Gets the original source video file.
        /// </summary>
        /// <value>
        /// The original source.
        /// </value>
        private string OriginalSourceVideoFilePath
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the source video file.
        /// </summary>
        /// <value>
        /// The source video file.
        /// </value>
        public string SourceVideoFilePath
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the type of the output.
        /// </summary>
        /// <value>
        /// The type of the output.
        /// </value>
        public ExportVideoFormat VideoEncodingFormat
        {
            get
            {
                // MP4 only when the opened video reports an H264 codec. With no video info yet, or
                // any other codec, the result is WMV.
                return (vidInfo?.VideoEncodingCodec?.H264 ?? false) ? ExportVideoFormat.H264MP4 : ExportVideoFormat.WMV;
            }
        }

        /// <summary>
        /// Gets or sets the video player.
        /// </summary>
        /// <value>
        /// The video player.
        /// </value>
        private IVideoPlayer VideoPlayer { get; set; }

        /// <summary>
        /// Initializes the license state.
        /// </summary>
        protected override void InitializeLicenseState()
        {
        }

        /// <summary>
        /// Checks the licensing.
        /// </summary>
        /// <returns>
        /// The licensing result.
        /// </returns>
        protected override bool CheckLicensing()
        {
            // The editor runs inside a host that handles licensing, so this check always passes.
            return true;
        }

        /// <summary>
        /// Deactivates the product.
        /// </summary>
        public override void DeactivateProduct()
        {
        }

        /// <summary>
        /// Checks the application for updates.
        /// </summary>
        protected override void CheckForUpdates()
        {
        }

        /// <summary>
        /// Ensures that the End User License Agreement is acceptaceptedby the user.
        /// </summary>
        protected override void EnforceEulaAcceptance()
        {
        }

        /// <summary>
        /// Creates the start page instance.
        /// </summary>
        /// <returns>
        /// The constructed <see cref="StartPage"/>.
        /// </returns>
        protected override IStartPage CreateStartPageInstance()
        {
            // This form has no start page.
            return null;
        }

        /// <summary>
        /// Initializes the <paramref name="startPage" />.
        /// </summary>
        /// <param name="startPage">The start page.</param>
        protected override void InitializeStartPage(IStartPage startPage)
        {
        }

        /// <summary>
        /// Allow the license to adjust the colors if the language is not supported
        /// </summary>
        public bool IsLanguageSupported =>
                !Features.LocalizationVideoTranslation.IsAvailable() || Equals(displayLanguage, primaryLanguage) ||
                Zaldaren.Globalization.Translation.VideoDubbingSupportedLanguages.GetSupportedLanguagesForSource(primaryLanguage)
                    .Contains(displayLanguage);

        /// <summary>
        /// Allow the license to show the text if the language is not supported
        /// </summary>
        public string UnsupportedLanguageText => string.Format(CultureInfo.InvariantCulture,
            Zaldaren.Resources.Properties.Resources.UnsupportedVideoDubbingLanguage,
            displayLanguage.DisplayName,
            primaryLanguage.DisplayName);

        /// <summary>
        /// Initializes a new instance of the <see cref="VideoEditorForm"/> class.
        /// </summary>
        public VideoEditorForm(IEncodingPackage encodingPackage, string sourceVideoFilePath, IVideoChanger videoChanger, Zaldaren.Translation.ILanguage primaryLanguage, Zaldaren.Translation.ILanguage displayLanguage)
        {
            analytics = Zaldaren.Instances.Analytics;
            // The task factory comes from the container, so async opens join the application's
            // main thread.
            joinableTaskFactory = ContainerFactoryBase.Container.Resolve<JoinableTaskFactory>();

            Enabled = true;
            //clone the settings made
            this.initialEncodingPackage = encodingPackage == null ? null : (IEncodingPackage)((IDeepCloneable)encodingPackage).DeepClone();

            this.encodingPackage = encodingPackage;
            this.OriginalSourceVideoFilePath = sourceVideoFilePath;
            this.SourceVideoFilePath = sourceVideoFilePath;
            this.videoChanger = videoChanger;
            this.primaryLanguage = primaryLanguage;
            this.displayLanguage = displayLanguage;
            this.ShowInTaskbar = false;
            this.InitializeComponent();
            this.MinimizeBox = false;
            this.PopulateCustomRibbonElements();
            this.VideoPlayer = this.compositeVideoPlayer;
            // The player is placed just below the ribbon, using the same 3 pixel offset as the
            // ribbon.
            this.compositeVideoPlayer.Location = new Point(3, RibbonHeight + 3);
            this.BackColor = MetroTheme.ColorTable.WindowColor;

            this.controlButtonsPanel.Font = MetroTheme.DefaultFont;
            this.controlButtonsPanel.Paint += this.ControlButtonsPanelOnPaint;
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            this.UpdateStyles();
            this.Ribbon.ShowArchitecture = false;
            this.Ribbon.HelpRequested += this.ribbon_HelpRequested;
            this.applicationMenu.Font = this.Ribbon.Font;
            this.pubDialog = new PublishDialog();

            // Pause sits on top of Play, and only one of the two is visible at a time.
            this.threeStateButtonPause.Location = this.threeStateButtonPlay.Location;
            this.threeStateButtonPause.Visible = false;
            
            this.PopulateTooltips();
            // The form starts in the empty state. OpenVideoAsync enables the UI only once a video
            // has loaded.
            this.ToggleUi(false);
            this.CreateBanner();
        }

        private void CreateBanner()
        {
            // The banner is built only once, in the constructor. A supported language leaves it
            // hidden with no children.
            if (!this.IsLanguageSupported)
            {
                this.banner.Visible = true;
                PictureBox pictureBox = new PictureBox();
                pictureBox.Size = new System.Drawing.Size(48, 32);
                pictureBox.Dock = DockStyle.Left;
                pictureBox.Image = Zaldaren.Video.Properties.Resources.UnsupportedLanguageWarning;
                pictureBox.SizeMode = PictureBoxSizeMode.CenterImage;
                pictureBox.Padding = new Padding(16, 0, 0, 0);
                System.Windows.Forms.Label label = new System.Windows.Forms.Label();
                label.Text = this.UnsupportedLanguageText;
                label.Dock = DockStyle.Fill;
                label.TextAlign = ContentAlignment.MiddleLeft;
                label.Padding = new Padding(60, 0, 16, 0);
                this.banner.Controls.Add(pictureBox);
                this.banner.Controls.Add(label);
                this.banner.Dock = DockStyle.Top;
                // Windows Forms docks controls from the back of the z-order forwards. Bringing the
                // fill-docked player to the front makes it dock last, so it takes only the space
                // left below the banner.
                this.compositeVideoPlayer.BringToFront();
            }
        }

        /// <summary>
        /// Creates an instance of the <see cref="RibbonStatusBar"/>.
        /// </summary>
        /// <returns>The constructed status bar.</returns>
        protected override RibbonStatusBar CreateStatusBarInstance()
        {
            // A zero-height, hidden status bar keeps the base form's layout code working without
            // showing a bar.
            var statusBar = new RibbonStatusBar { Height = 0, Manager = this.ribbonManager, Visible = false };
            return statusBar;
        }

        /// <summary>
        /// Raises the <see cref="Control.KeyDown" /> event.
        /// </summary>
        /// <param name="e">A <see cref="KeyEventArgs"/> that contains the event data.</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Escape)
            {
                this.Close();
            }
        }

        /// <summary>
        /// Paints the window status bar.
        /// </summary>
        /// <param name="graphics">The <see cref="Graphics" /> to paint to.</param>
        /// <param name="bounds">The <see cref="Rectangle" /> containing the bounds of the status bar area.</param>
        protected override void PaintStatusBar(Graphics graphics, Rectangle bounds)
        {
        }

        private void ControlButtonsPanelOnPaint(object sender, PaintEventArgs e)
        {
            MetroRenderer.DrawMetroBottomPanel(e.Graphics, this.controlButtonsPanel.ClientRectangle, false);
        }

        /// <summary>
        /// Raises the <see cref="MetroForm.PaintNonClient"/> event.
        /// </summary>
        /// <param name="graphics">The graphics.</param>
        /// <param name="bounds">The bounds.</param>
        protected override void OnPaintNonClient(Graphics graphics, Rectangle bounds)
        {
            base.OnPaintNonClient(graphics, bounds);
            // This repaints the bottom panel background into the non-client area, spanning the
            // button panel's height plus the 3 pixel border and inset by 1 pixel at the sides.
            var r = new Rectangle(1, bounds.Height - controlButtonsPanel.Height - 3, bounds.Width - 2, controlButtonsPanel.Height + 3 - 1);
            MetroRenderer.DrawMetroBottomPanel(graphics, r, false);
        }

        /// <summary>
        /// Gets the XML ribbon definition stream.
        /// </summary>
        /// <returns>The ribbon definition stream.</returns>
        protected override Stream GetRibbonXmlStream()
        {
            return null;
        }

        /// <summary>
        /// Gets the caption.
        /// </summary>
        /// <returns></returns>
        protected override string GetCaption()
        {
            return "";
        }

        /// <summary>
        /// Gets the name of the state.
        /// </summary>
        /// <value>The name of the state.</value>
        protected override string StateName => "Zaldaren.Video.Design.Dialogs.MainFormDefaultDialogForm";

        /// <summary>
        /// Closes the project.
        /// </summary>
        protected override bool CloseProject(params object[] values)
        {
            return true;
        }

        /// <summary>
        /// Resets the state of the application window.
        /// </summary>
        protected override void ResetState()
        {
            // The form goes back to its minimum size, centered and not maximized.
            if (!this.MinimumSize.IsEmpty)
            {
                this.Size = this.MinimumSize;
            }
            this.CenterToScreen();
            this.WindowState = FormWindowState.Normal;
        }

        /// <summary>
        /// Create the Ribbon GUI
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        private void PopulateCustomRibbonElements()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VideoEditorForm));
            this.applicationMenu = new ApplicationMenu();
            this.mainMenuItemFormClose = new Zaldaren.Ribbon.Items.MainMenuItem();
            this.mainMenuItemFormSaveAndClose = new Zaldaren.Ribbon.Items.MainMenuItem();
            this.ribbonTabHome = new RibbonTab(this.Ribbon);
            this.ribbonChunkClose = new Zaldaren.Windows.Forms.Ribbon.RibbonChunk();
            this.ribbonChunkEdit = new Zaldaren.Windows.Forms.Ribbon.RibbonChunk();
            this.ribbonChunkAdjust = new Zaldaren.Windows.Forms.Ribbon.RibbonChunk();
            this.ribbonChunkLogo = new Zaldaren.Windows.Forms.Ribbon.RibbonChunk();
            this.ribbonChunkVideo = new Zaldaren.Windows.Forms.Ribbon.RibbonChunk();
            this.buttonTrim = new Zaldaren.Ribbon.Items.Button();
            this.buttonCrop = new Zaldaren.Ribbon.Items.Button();
            this.buttonVolume = new Zaldaren.Ribbon.Items.Button();
            this.buttonInsertLogo = new Zaldaren.Ribbon.Items.Button();
            this.buttonRemoveLogo = new Zaldaren.Ribbon.Items.Button();
            this.buttonChangeVideo = new Zaldaren.Ribbon.Items.Button();
            this.buttonResetVideo = new Zaldaren.Ribbon.Items.Button();
            this.buttonSaveAndClose = new Zaldaren.Ribbon.Items.Button();

            this.Ribbon.SuspendLayout();
            this.Ribbon.AllowMinimize = false;
            this.Ribbon.ApplicationMenu = this.applicationMenu;
            this.Ribbon.Controls.Add(this.ribbonTabHome);
            this.Ribbon.Location = new System.Drawing.Point(3, 3);
            this.Ribbon.Size = new System.Drawing.Size(1018, RibbonHeight);

            this.ribbonTabHome.Chunks.AddRange(new WidgetBase[] {
                this.ribbonChunkClose,
                this.ribbonChunkEdit,
                this.ribbonChunkAdjust,
                this.ribbonChunkLogo,
                this.ribbonChunkVideo});
            this.ribbonTabHome.Location = new System.Drawing.Point(1, 50);
            this.ribbonTabHome.Manager = this.ribbonManager;
            this.ribbonTabHome.Name = "ribbonTabHome";
            this.ribbonTabHome.Size = new System.Drawing.Size(1016, 90);
            this.ribbonTabHome.TabIndex = 0;
            this.ribbonTabHome.Text = Zaldaren.Video.Properties.Resources.RibbonTabHomeText;
            // 
            // ribbonChunkClose
            // 
            this.ribbonChunkClose.FurtherOptions = false;
            this.ribbonChunkClose.Items.AddRange(new WidgetBase[] {this.buttonSaveAndClose});
            this.ribbonChunkClose.Text = Zaldaren.Video.Properties.Resources.RibbonChunkCloseText;
            // 
            // ribbonChunkEdit
            // 
            this.ribbonChunkEdit.FurtherOptions = false;
            this.ribbonChunkEdit.Items.AddRange(new WidgetBase[] {this.buttonTrim, this.buttonCrop, this.buttonVolume});
            this.ribbonChunkEdit.Text = Zaldaren.Video.Properties.Resources.RibbonChunkEditText;
            
            this.buttonSaveAndClose.AutoToggle = AutoToggleType.None;
            this.buttonSaveAndClose.Image = Zaldaren.Resources.StockResources.GetSharedImage(Zaldaren.Resources.StockImages.Save);
            this.buttonSaveAndClose.Padding = new Zaldaren.Ribbon.WidgetEdges(3, 2, 4, 6);
            this.buttonSaveAndClose.Text = Zaldaren.Video.Properties.Resources.ButtonSaveAndCloseText;
            this.buttonSaveAndClose.TextContentRelation = TextContentRelation.ImageAboveText;
            this.buttonSaveAndClose.Activate += this.buttonSaveAndClose_Activate;
            
            this.buttonTrim.AutoToggle = Zaldaren.Ribbon.AutoToggleType.Check;
            this.buttonTrim.Image = Zaldaren.Video.Properties.Resources.Trim;
            this.buttonTrim.Padding = new Zaldaren.Ribbon.WidgetEdges(3, 2, 4, 16);
            this.buttonTrim.Text = Zaldaren.Video.Properties.Resources.ButtonTrimText;
            this.buttonTrim.TextContentRelation = TextContentRelation.ImageAboveText;
            this.buttonTrim.Activate += this.buttonTrim_Activate;

            this.buttonCrop.AutoToggle = Zaldaren.Ribbon.AutoToggleType.Check;
            this.buttonCrop.Image = Zaldaren.Resources.StockResources.GetSharedImage(Zaldaren.Resources.StockImages.RotateFlipCropVid);
            this.buttonCrop.Padding = new Zaldaren.Ribbon.WidgetEdges(3, 2, 4, 16);
            this.buttonCrop.Text = Zaldaren.Video.Properties.Resources.ButtonCropText;
            this.buttonCrop.TextContentRelation = TextContentRelation.ImageAboveText;
            this.buttonCrop.Activate += this.buttonCrop_Activate;
            
            this.buttonVolume.Image = Zaldaren.Resources.StockResources.GetSharedImage(Zaldaren.Resources.StockImages.MediaVolumeFull);
            this.buttonVolume.Padding = new Zaldaren.Ribbon.WidgetEdges(3, 2, 4, 16);
            this.buttonVolume.Text = Zaldaren.Video.Properties.Resources.ButtonVolumeText;
            this.buttonVolume.TextContentRelation = TextContentRelation.ImageAboveText;
            this.buttonVolume.Activate += this.buttonVolume_Activate;
            // 
            // ribbonChunkAdjust
            // 
            this.ribbonChunkAdjust.FurtherOptions = false;
            this.ribbonChunkAdjust.Text = Zaldaren.Video.Properties.Resources.RibbonChunkAdjustText;
            // 
            // ribbonChunkLogo
            // 
            this.ribbonChunkLogo.CenterLayout = false;
            this.ribbonChunkLogo.FurtherOptions = false;
            this.ribbonChunkLogo.ItemJustification = ItemJustification.Center;
            this.ribbonChunkLogo.Items.AddRange(new WidgetBase[] { this.buttonInsertLogo, this.buttonRemoveLogo });
            this.ribbonChunkLogo.ItemSpacing = 0;
            this.ribbonChunkLogo.LayoutDirection = LayoutDirection.Vertical;
            this.ribbonChunkLogo.Text = Zaldaren.Video.Properties.Resources.RibbonChunkLogoText;

            this.buttonInsertLogo.Image = Zaldaren.Video.Properties.Resources.PictureFill;
            this.buttonInsertLogo.Text = Zaldaren.Video.Properties.Resources.ButtonInsertLogoText;
            this.buttonInsertLogo.Activate += this.buttonInsertWatermark_Activate;

            this.buttonRemoveLogo.Image = Zaldaren.Video.Properties.Resources.PictureReset;
            this.buttonRemoveLogo.Text = Zaldaren.Video.Properties.Resources.ButtonRemoveLogoText;
            this.buttonRemoveLogo.Activate += this.buttonRemoveWatermark_Activate;
            // 
            // ribbonChunkVideo
            // 
            this.ribbonChunkVideo.LayoutDirection = LayoutDirection.Vertical;
            this.ribbonChunkVideo.FurtherOptions = false;
            this.ribbonChunkVideo.Items.AddRange(new WidgetBase[] { this.buttonChangeVideo, this.buttonResetVideo });
            this.ribbonChunkVideo.Text = Zaldaren.Video.Properties.Resources.RibbonChunkVideoText;
            this.ribbonChunkVideo.ItemJustification = ItemJustification.Near;

            this.buttonChangeVideo.Image = Zaldaren.Video.Properties.Resources.VideoChange;
            this.buttonChangeVideo.Text = Zaldaren.Video.Properties.Resources.ButtonChangeVideoText;
            this.buttonChangeVideo.TextContentRelation = TextContentRelation.ImageBelowText;
            this.buttonChangeVideo.Activate += this.buttonChangeVideo_Activate;
            
            this.buttonResetVideo.Image = Zaldaren.Video.Properties.Resources.VideoReset;
            this.buttonResetVideo.Padding = new Zaldaren.Ribbon.WidgetEdges(4, 2, 14, 2);
            this.buttonResetVideo.Text = Zaldaren.Video.Properties.Resources.ButtonResetVideoText;
            this.buttonResetVideo.TextContentRelation = TextContentRelation.ImageBelowText;
            this.buttonResetVideo.Activate += this.buttonResetVideo_Activate;
            
            this.applicationMenu.Items.AddRange(new WidgetBase[] {
                this.mainMenuItemFormSaveAndClose,
                this.mainMenuItemFormClose});
            this.applicationMenu.DisplayAreaVisible = false;
            this.applicationMenu.DisplayAreaWidth = 200;
            this.applicationMenu.MinimumViewportSize = new Size(200, 20);
            this.applicationMenu.RecentDocumentsHeading = string.Empty;
            this.applicationMenu.ExitButtonVisible = false;
            this.applicationMenu.OptionsButtonVisible = false;

            this.mainMenuItemFormSaveAndClose.GroupName = Zaldaren.Video.Properties.Resources.RibbonChunkCloseText;
            this.mainMenuItemFormSaveAndClose.Image = Zaldaren.Resources.StockResources.GetSharedImage(Zaldaren.Resources.StockImages.Save);
            this.mainMenuItemFormSaveAndClose.Text = Zaldaren.Video.Properties.Resources.MainMenuItemFormSaveAndCloseText;
            this.mainMenuItemFormSaveAndClose.Activate += this.mainMenuItemFormSaveAndClose_Activate;

            this.mainMenuItemFormClose.GroupName = Zaldaren.Video.Properties.Resources.RibbonChunkCloseText;
            this.mainMenuItemFormClose.Image = Zaldaren.Video.Properties.Resources.Close;
            this.mainMenuItemFormClose.Text = Zaldaren.Video.Properties.Resources.RibbonChunkCloseText;
            this.mainMenuItemFormClose.Activate += this.mainMenuItemFormClose_Activate;

            var containerLayout = new StripLayout
            {
                LayoutDirection = LayoutDirection.Vertical,
                ItemJustification = ItemJustification.Center
            };

            this.labelBrightness = new Zaldaren.Ribbon.Items.Label
            {
                Text = Zaldaren.Video.Properties.Resources.LabelBrightnessText,
                TextSpace = 60,
                Image = Zaldaren.Resources.StockResources.GetSharedImage(Zaldaren.Resources.StockImages.ImagesColorChange),
                LabelAlignment = Zaldaren.Ribbon.Alignment.NearCenter
            };
            // Brightness and contrast are percent offsets from -100 to 100, with 0 meaning
            // unchanged.
            this.ribbonSpinnerBrightness = new RibbonSpinner { Minimum = -100.0, Maximum = 100.0, Value = 0.0 };
            this.ribbonSpinnerBrightness.SpinButtonEx.PostFix = Zaldaren.Resources.Properties.Resources.Percentage;
            this.ribbonSpinnerBrightness.SpinButtonEx.Size = new Size(55, 22);
            this.ribbonSpinnerBrightness.ValueChanged += this.ribbonSpinnerBrightness_ValueChanged;
            this.ribbonSpinnerBrightness.SpinButtonEx.TextBox.TextChanged += this.ribbonSpinnerBrightness_TextBox_TextChanged;
            this.ribbonSpinnerBrightness.SpinButtonEx.TextBox.KeyDown += this.ribbonSpinnerBrightness_TextBox_KeyDown;
            this.ribbonSpinnerBrightness.SpinButtonEx.TextBox.MaxLength = 4;

            this.labelContrast = new Zaldaren.Ribbon.Items.Label
            {
                Text = Zaldaren.Video.Properties.Resources.LabelContrastText,
                TextSpace = 60,
                Image = Zaldaren.Resources.StockResources.GetSharedImage(Zaldaren.Resources.StockImages.RedEyeCorrectionLarge),
                LabelAlignment = Zaldaren.Ribbon.Alignment.NearCenter
            };
            this.ribbonSpinnerContrast = new RibbonSpinner { Minimum = -100.0, Maximum = 100.0, Value = 0.0 };
            this.ribbonSpinnerContrast.SpinButtonEx.PostFix = Zaldaren.Resources.Properties.Resources.Percentage;
            this.ribbonSpinnerContrast.SpinButtonEx.Size = new Size(55, 22);
            this.ribbonSpinnerContrast.ValueChanged += this.ribbonSpinnerContrast_ValueChanged;
            this.ribbonSpinnerContrast.SpinButtonEx.TextBox.TextChanged += this.ribbonSpinnerContrast_TextBox_TextChanged;
            this.ribbonSpinnerContrast.SpinButtonEx.TextBox.KeyDown += this.ribbonSpinnerContrast_TextBox_KeyDown;
            this.ribbonSpinnerContrast.SpinButtonEx.TextBox.MaxLength = 4;

            containerLayout.Items.Add(new StripLayout(new WidgetBase[] { this.labelBrightness, this.ribbonSpinnerBrightness }, LayoutDirection.Horizontal));
            containerLayout.Items.Add(new StripLayout(new WidgetBase[] { this.labelContrast, this.ribbonSpinnerContrast }, LayoutDirection.Horizontal));

            this.ribbonChunkAdjust.Items.Add(containerLayout);

            var containerLayout2 = new StripLayout
            {
                LayoutDirection = LayoutDirection.Vertical,
                ItemJustification = ItemJustification.Center
            };

            // Transparency runs from 0 to 100 percent and stays disabled until a logo is inserted.
            this.ribbonSpinnerWatermarkTransparency = new RibbonSpinner { Minimum = 0.0, Maximum = 100.0, Value = 0.0 };
            this.ribbonSpinnerWatermarkTransparency.SpinButtonEx.PostFix = Zaldaren.Resources.Properties.Resources.Percentage;
            this.ribbonSpinnerWatermarkTransparency.SpinButtonEx.Size = new Size(55, 22);
            this.ribbonSpinnerWatermarkTransparency.SpinButtonEx.Enabled = false;
            this.ribbonSpinnerWatermarkTransparency.ValueChanged += this.ribbonSpinnerWatermarkTransparency_ValueChanged;
            this.ribbonSpinnerWatermarkTransparency.SpinButtonEx.TextBox.TextChanged += this.ribbonSpinnerWatermarkTransparency_TextBox_TextChanged;
            this.ribbonSpinnerWatermarkTransparency.SpinButtonEx.TextBox.KeyDown += this.ribbonSpinnerWatermarkTransparency_TextBox_KeyDown;
            this.ribbonSpinnerWatermarkTransparency.SpinButtonEx.TextBox.MaxLength = 4;
            this.ribbonSpinnerWatermarkTransparency.SpinButtonEx.Enter += this.ribbonSpinnerWatermarkTransparencySpinButtonEx_Enter;
            this.ribbonSpinnerWatermarkTransparency.SpinButtonEx.Leave += this.ribbonSpinnerWatermarkTransparencySpinButtonEx_Leave;

            this.labelTransparency = new Zaldaren.Ribbon.Items.Label
            {
                Text = Zaldaren.Video.Properties.Resources.LabelTransparencyText,
                TextSpace = 50,
                Image = Zaldaren.Video.Properties.Resources.Transparency,
                LabelAlignment = Zaldaren.Ribbon.Alignment.NearCenter,
                Enabled = false
            };

            containerLayout2.Items.Add(new StripLayout(new WidgetBase[] { this.labelTransparency, this.ribbonSpinnerWatermarkTransparency }, LayoutDirection.Horizontal));

            this.ribbonChunkLogo.Items.Add(containerLayout2);

            this.Ribbon.ResumeLayout(false);
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.SizeChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            this.ResizeControls();
        }

        /// <summary>
        /// Resize the controls.
        /// </summary>
        private void ResizeControls()
        {
            if (this.timeline != null)
            {
                this.timeline.Size = new System.Drawing.Size(DisplayRectangle.Width, this.timeline.Height);
            }
            if (this.controlButtonsPanel != null)
            {
                this.controlButtonsPanel.Size = new System.Drawing.Size(DisplayRectangle.Width, this.controlButtonsPanel.Height);
                this.controlButtonsPanel.Invalidate();
            }
            if (this.VideoPlayer != null)
            {
                // A maximized window loses the 3 pixel top offset used in the normal state.
                this.VideoPlayer.Control.Location = this.WindowState == FormWindowState.Maximized
                    ? new Point(this.VideoPlayer.Control.Location.X, RibbonHeight)
                    : new Point(this.VideoPlayer.Control.Location.X, RibbonHeight + 3);
                // The player takes what is left after the bottom panels and the ribbon. With the
                // designer sizes, that is 768 - 100 - 45 - 143 - 0 = 480 pixels of height. The
                // status bar counts as zero because CreateStatusBarInstance makes it zero height.
                this.VideoPlayer.Control.Size = new Size(
                    DisplayRectangle.Width, DisplayRectangle.Height - controlButtonsPanel.Height - this.timeline.Height - RibbonHeight - this.StatusBar.Height);
            }      
        }

        /// <summary>
        /// Raises the <see cref="E:FormClosing" /> event.
        /// </summary>
        /// <param name="e">A <see cref="FormClosingEventArgs"/> that contains the event data.</param>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);

            try
            {
                //closing is initiated by the titlebar [x] button or the ribbon dialog close menu item
                if (this.encodingPackage != null && !this.saveBeforeClosing)
                {
                    this.PopulateEncodingPackage(this.encodingPackage);
                    // A change of source file counts as an edit even if every setting matches. The
                    // path comparison ignores case, so a path differing only in letter case is not
                    // treated as a change.
                    if (!OriginalSourceVideoFilePath.Equals(this.SourceVideoFilePath, StringComparison.OrdinalIgnoreCase) || !this.encodingPackage.ContentEquals(this.initialEncodingPackage))
                    {
                        DialogResult result = MessageBoxEx.Show(
                            Zaldaren.Resources.Properties.Resources.ConfirmSaveChanges,
                            Zaldaren.Resources.Properties.Resources.Save,
                            MessageBoxButtons.YesNoCancel,
                            MessageBoxIcon.Question,
                            MessageBoxDefaultButton.Button3);

                        // Cancel keeps the form open. Yes saves through the same path as the Save
                        // and Close button. No, and any other result, falls through to
                        // Exit(false), which closes the video without writing the UI state into
                        // the package.
                        switch (result)
                        {
                            case DialogResult.Cancel:
                                e.Cancel = true;
                                return;
                            case DialogResult.Yes:
                                SaveCloseAndExit();
                                return;
                        }
                    }
                    // This closes without saving: the user answered No, or nothing had changed.
                    this.Exit(false);
                }
                else
                {
                    this.Exit(true);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.MouseClick"/> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.Windows.Forms.MouseEventArgs"/> that contains the event data.</param>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            // A click on the form body moves focus to the ribbon.
            this.Ribbon.Select();
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.Load"/> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // This makes sure continuations scheduled back onto the UI thread find a Windows Forms
            // synchronization context before any video is opened.
            if (!(SynchronizationContext.Current is WindowsFormsSynchronizationContext))
            {
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            }
            this.Initialize();
            if (this.encodingPackage != null)
            {
                // The video and its hidden trim come from the package given to the constructor.
                // Without a package, the form stays in its empty state.
                this.OpenVideo(this.encodingPackage.InputFileLocation, this.encodingPackage.HiddenTrimMilliseconds, false);
            }
        }

        /// <summary>
        /// Initialize the object.
        /// </summary>
        private void Initialize()
        {
            // Player, timeline and button panel are wired to each other before any event is hooked
            // or a video is opened.
            this.controlButtonsPanel.Initialize(this.timeline, this.VideoPlayer);
            this.VideoPlayer.Initialize(this.timeline);
            this.timeline.Initialize(this.VideoPlayer);
            this.VideoPlayer.PlaybackStopped += this.video_PlaybackStopped;
            this.VideoPlayer.PlaybackPaused += this.video_PlaybackPaused;
            this.VideoPlayer.CroppingRectangleDeleted += this.video_CroppingRectangleDeleted;
            this.VideoPlayer.ImageOverlayDeleted += this.video_ImageOverlayDeleted;
            this.timeline.TrimDisabled += this.timeline_TrimDisabled;
            this.timeline.ZoomChanged += this.timeline_ZoomChanged;

            this.ResizeControls();
        }

        /// <summary>
        /// Exit this instance.
        /// </summary>
        private void Exit(bool save = true)
        {
            // Exit can be reached more than once: from SaveCloseAndExit, and again from
            // OnFormClosing when the form actually closes. This flag makes every call after the
            // first a no-op. Without it, the player events would be unhooked twice and
            // VideoPlayer.Exit would run on an already exited player.
            if (this.cleanedUp)
            {
                return;
            }

            if (save && this.encodingPackage != null)
            {
                this.PopulateEncodingPackage(this.encodingPackage);
            }

            this.CloseVideo(save);

            this.VideoPlayer.PlaybackStopped -= this.video_PlaybackStopped;
            this.VideoPlayer.PlaybackPaused -= this.video_PlaybackPaused;
            this.VideoPlayer.CroppingRectangleDeleted -= this.video_CroppingRectangleDeleted;
            this.VideoPlayer.ImageOverlayDeleted -= this.video_ImageOverlayDeleted;
            this.timeline.TrimDisabled -= this.timeline_TrimDisabled;
            this.timeline.ZoomChanged -= this.timeline_ZoomChanged;

            this.VideoPlayer.Exit();
            this.cleanedUp = true;
        }

        /// <summary>
        /// Determines whether the specified video file is captured.
        /// </summary>
        /// <param name="videoFile">The video file.</param>
        /// <returns>
        /// 	<c>true</c> if the specified video file is captured; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsCaptured(string videoFile)
        {
            // A file counts as captured when its path contains the temp directory anywhere,
            // compared without regard to case.
            return videoFile.Contains(Zaldaren.Windows.Forms.Instances.FileEnvironmentSettings.TempDirectory, 
                StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Opens the video.
        /// </summary>
        /// <param name="videoName">Name of the video.</param>
        /// <param name="hiddenTrimMilliseconds">The number of milliseconds to trim away from the beginning of the video.</param>
        /// <param name="isChange">A value indicating whether this is a change video process.</param>
        private void OpenVideo(string videoName, int hiddenTrimMilliseconds, bool isChange)
        {
            // A null or empty name means the user is asked to pick a file. SourceVideoFilePath
            // changes only when a file is chosen and not vetoed. Cancelling the picker leaves
            // everything as it was.
            if (string.IsNullOrEmpty(videoName))
            {
                using (var openFileDialog = new OpenFileDialog())
                {
                    openFileDialog.InitialDirectory = Zaldaren.Windows.Forms.Instances.EnvironmentSettings.MovieDirectory;
                    openFileDialog.Filter = Zaldaren.Windows.Forms.Instances.EnvironmentSettings.MovieOpenFilterWithoutFlash;
                    openFileDialog.FilterIndex = Zaldaren.Windows.Forms.Instances.EnvironmentSettings.MovieOpenFilterDefaultIndex;
                    if (Dialog.ShowDialog(openFileDialog) != DialogResult.OK)
                    {
                        return;
                    }

                    videoName = openFileDialog.FileName;
                    Zaldaren.Windows.Forms.Instances.EnvironmentSettings.MovieDirectory = Path.GetDirectoryName(videoName);

                    // The video changer may replace the chosen path or veto the change. On a veto
                    // nothing is opened, though the last movie directory has already been
                    // remembered.
                    if (this.videoChanger != null && !this.videoChanger.Change(ref videoName))
                    {
                        return;
                    }

                    this.SourceVideoFilePath = videoName;
                }
            }

            // Opening runs as a joinable task that the caller does not wait for, so the UI thread
            // is not blocked. Any exception is routed to the error reporter, because nothing
            // awaits the task.
            joinableTaskFactory.RunAsync(async () =>
            {
                try
                {
                    await OpenVideoAsync(videoName, hiddenTrimMilliseconds, isChange)
                        .ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    await Zaldaren.Instances.ErrorReporter.HandleForegroundExceptionAsync(ex)
                        .ConfigureAwait(false);
                }
            }).Forget();
        }

        /// <summary>
        /// Opens the video.
        /// </summary>
        /// <param name="videoName">Name of the video.</param>
        /// <param name="hiddenTrimMilliseconds">The number of milliseconds to trim away from the beginning of the video.</param>
        /// <param name="isChange">A value indicating whether this is a change video process.</param>
        private async Task OpenVideoAsync(string videoName, int hiddenTrimMilliseconds, 
            bool isChange)
        {
            this.Cursor = Cursors.WaitCursor;

            this.loading = true;

            IEncodingPackage settingsPackage = null;
            // When changing the video, the current edits are captured into a fresh package before
            // CloseVideo tears the player down. The new video can then open with the same trim,
            // crop, overlay and adjustment settings. For a first open, the caller's package is
            // used as it stands.
            if (isChange)
            {
                //only preserve the settings if just this is a change video operation
                settingsPackage = new EncodingPackage();
                this.PopulateEncodingPackage(settingsPackage);
            }

            //close the current movie
            this.CloseVideo();
            this.inputVideoFile = videoName;

            if (!isChange)
            {
                settingsPackage = this.encodingPackage;
            }

            //if there are no passed encoding settings
            if (hiddenTrimMilliseconds == 0 && settingsPackage != null && settingsPackage.HiddenTrimMilliseconds != 0)
            {
                hiddenTrimMilliseconds = settingsPackage.HiddenTrimMilliseconds;
            }

            (PlaybackType playbackStatus, IVideoInfo vidInfo) = 
                await VideoPlayer.OpenVideoAsync(this.inputVideoFile, settingsPackage, hiddenTrimMilliseconds, isChange)
                    .ConfigureAwait(true);

            // vidInfo feeds VideoEncodingFormat, so the output format always reflects the most
            // recently opened video.
            this.vidInfo = vidInfo;

            switch (playbackStatus)
            {
                // On a media failure the UI is left in its empty state. inputVideoFile is cleared
                // so that a later CloseVideo finds nothing open and skips its teardown.
                case PlaybackType.FailedMedia:
                {
                    using (var dialog = new OpenErrorDialog())
                    {
                        await dialog.ShowDialogAsync()
                            .ConfigureAwait(true);
                    }

                    this.ToggleUi(false);
                    this.VideoPlayer.ShowOverlay(false);
                    this.Cursor = Cursors.Default;
                    this.loading = false;
                    this.inputVideoFile = "";
                    return;
                }
                
                // Still frames means the file opened but cannot play. The error text tells a
                // forced disable apart from a missing codec, and Play and Stop are disabled while
                // editing stays possible.
                case PlaybackType.StillFrames:
                {
                    if (VideoPlayer.ForceDisablePlayback)
                    {
                        this.controlButtonsPanel.Error = Properties.Resources.ERROR_VIDEO_PLAYBACK_DISABLED;
                    }
                    else
                    {
                        this.controlButtonsPanel.Error = Properties.Resources.ERROR_VIDEO_NOCODEC;
                    }

                    this.threeStateButtonPlay.Enabled = false;
                    this.threeStateButtonStop.Enabled = false;
                    break;
                }
                default:
                {
                    this.controlButtonsPanel.Error = "";
                    this.threeStateButtonPlay.Enabled = true;
                    this.threeStateButtonStop.Enabled = true;
                    break;
                }
            }

            this.controlButtonsPanel.OpenVideo(this.VideoPlayer);
            this.timeline.OpenVideo(this.VideoPlayer, settingsPackage, isChange);

            this.WindowTitleText = Properties.Resources.ZaldarenVideoEditor;
            this.AdditionalApplicationWindowTitleText = "";

            // This runs while loading is still true. The spinner values that ToggleUi copies from
            // the player are therefore ignored by the ValueChanged handlers.
            this.ToggleUi(true);
            this.VideoPlayer.ShowOverlay(false);

            // Share video info with dialogs
            this.pubDialog.Video = this.VideoPlayer;
            this.pubDialog.Package = settingsPackage;
            this.pubDialog.IsCaptured = IsCaptured(this.inputVideoFile);
            // The publish dialog gets the same package used to open the video. Captured files,
            // meaning those under the temp directory, are flagged separately.
            this.pubDialog.Initialize(isChange);

            this.loading = false;
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Close the current movie
        /// </summary>
        /// <param name="saveSettings">Whether or not to save encoding settings</param>
        private void CloseVideo(bool saveSettings = true)
        {
            if (!string.IsNullOrEmpty(this.inputVideoFile))
            {
                this.ToggleUi(false);

                this.WindowTitleText = string.Empty;

                if (!IsCaptured(this.inputVideoFile) & saveSettings)
                {
                    try
                    {
                        EncodingPackage package = new EncodingPackage();
                        this.PopulateEncodingPackage(package);
                    }
                    catch
                    {
                    }
                }

                this.timeline.Close();
                this.controlButtonsPanel.Close();
                this.VideoPlayer.Close();
                this.inputVideoFile = null;
            }
        }

        /// <summary>
        /// Populate an encoding package with all requested changes from the user.
        /// </summary>
        /// <param name="package">Package to populate</param>
        public void PopulateEncodingPackage(IEncodingPackage package)
        {
            // Ensure dialog properties are set from user input
            pubDialog.Video = this.VideoPlayer;
            pubDialog.OutputFormat = this.VideoEncodingFormat;

            IEncoder encoder = EncodingSettings.CreateEncoderFromUi(this.VideoPlayer, this.pubDialog.SettingName,
                this.pubDialog.OutputFormat);

            package.Encoder = encoder;
            package.EncodingSetting = this.pubDialog.SettingName;
            package.InputFileLocation = this.inputVideoFile;
            package.OutputFileLocation = this.pubDialog.OutputFileLocation;
            package.CropEnabled = this.VideoPlayer.CroppingEnabled;

            package.CroppingWindow = this.VideoPlayer.CroppingEnabled ?
                new VideoCroppingWindow(
                    new Point(this.VideoPlayer.CroppingRectangle.Left, this.VideoPlayer.CroppingRectangle.Top),
                    new Point(this.VideoPlayer.CroppingRectangle.Right, this.VideoPlayer.CroppingRectangle.Bottom)) : null;

            package.TrimEnabled = this.timeline.TrimEnabled;

            package.TimeSlice = this.timeline.TrimEnabled
                ? new VideoTimeSlice(this.VideoPlayer.TrimStartPositionMilliseconds, this.VideoPlayer.TrimEndPositionMilliseconds) : null;

            package.Brightness = this.VideoPlayer.Brightness;
            package.Contrast = this.VideoPlayer.Contrast;
            package.Volume = this.VideoPlayer.Volume;
                
            //we are not going to enumerate the video after re-loading...so keep the actual info here
            package.SourceVideoWidth = this.VideoPlayer.SourceVideoSize.Width;
            package.SourceVideoHeight = this.VideoPlayer.SourceVideoSize.Height;
            package.SourceVideoDuration = this.VideoPlayer.DurationMilliseconds;
            package.HiddenTrimMilliseconds = this.VideoPlayer.HiddenTrimMilliseconds;

            if (this.VideoPlayer.HasOverlay)
            {
                package.OverlayFileLocation = this.VideoPlayer.OverlayFile;
                package.OverlayLocation = this.VideoPlayer.OverlayLocation;
                package.OverlayOriginalLocation = this.VideoPlayer.OverlayOriginalLocation;
                package.OverlayOriginalSize = this.VideoPlayer.OverlayOriginalSize;
                package.OverlayMinimumSize = this.VideoPlayer.OverlayMinimumSize;
                package.OverlaySize = this.VideoPlayer.OverlaySize;

                //some settings are ints, some floats, so round the result so we don't have floating point issues when checking equality
                package.OverlayAlpha = (int)Math.Round((1.0f - this.VideoPlayer.OverlayTransparency) * 100.0f);
            }
            else
            {
                package.OverlayFileLocation = string.Empty;
                package.OverlayLocation = Point.Empty;
                package.OverlayOriginalLocation = Point.Empty;
                package.OverlayOriginalSize = Size.Empty;
                package.OverlayMinimumSize = Size.Empty;
                package.OverlaySize = Size.Empty;
                package.OverlayAlpha = 100;
            }
        }

        /// <summary>
        /// Buttons the trim_ activate.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void buttonTrim_Activate(object sender, EventArgs e)
        {
            this.LogCommand("Toolbar.Trim");
            // The trim toggle drives the timeline directly. Stopping puts the playhead back at the
            // start.
            this.timeline.TrimEnabled = this.buttonTrim.Checked;
            this.VideoPlayer.Stop();
        }

        /// <summary>
        /// Saves all the pages in the edit window.
        /// </summary>
        private void SaveCloseAndExit()
        {
            this.saveBeforeClosing = true;
            // Order matters. saveBeforeClosing is set before DialogResult. Setting DialogResult on
            // a modal form closes it and raises OnFormClosing. With the flag set, that handler
            // takes the branch that calls Exit(true). Exit(true) then returns at once because
            // cleanedUp is already true, so the package is not populated twice and no save prompt
            // appears.
            this.Exit(true);
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Buttons the save and close_ activate.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void buttonSaveAndClose_Activate(object sender, EventArgs e)
        {
            this.SaveCloseAndExit();
        }

        /// <summary>
        /// Timelines the trim_ disabled.
        /// </summary>
        private void timeline_TrimDisabled()
        {
            // This keeps the Trim toggle in step when the timeline turns trimming off on its own.
            this.buttonTrim.Checked = false;
        }

        /// <summary>
        /// Timelines the zoom_ changed.
        /// </summary>
        /// <param name="args">The args.</param>
        private void timeline_ZoomChanged(ZoomChangedEventArgs args)
        {
            this.LogCommand("Zoom");
        }

        /// <summary>
        /// Buttons the crop_ activate.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void buttonCrop_Activate(object sender, EventArgs e)
        {
            this.LogCommand("Toolbar.Crop");
            // Cropping follows the toggle, and playback pauses so the crop rectangle is edited on
            // a still frame.
            this.VideoPlayer.CroppingEnabled = this.buttonCrop.Checked;
            this.VideoPlayer.Pause();
            this.VideoPlayer.ShowOverlay(true);
        }

        /// <summary>
        /// Videos the cropping rectangle deleted.
        /// </summary>
        private void video_CroppingRectangleDeleted()
        {
            // This keeps the Crop toggle in step when the rectangle is deleted on the player
            // itself.
            this.buttonCrop.Checked = false;
        }

        /// <summary>
        /// Buttons the volume_ activate.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void buttonVolume_Activate(object sender, EventArgs e)
        {
            this.LogCommand("Toolbar.Volume");
            this.VideoPlayer.Pause();
            // The player keeps volume with 100 as the unchanged level, while the volume dialog
            // works with an offset from that level. For example, a player volume of 130 is passed
            // as 30. If the user picks -20 in the dialog, the player gets 80.
            int volume = this.VideoPlayer.Volume - 100;
            if (VideoChangeVolumeForm.ShowChangeVolumeFile(this, ref volume))
            {
                // The value is written back only when the dialog reports acceptance, so cancelling
                // leaves the volume untouched.
                this.VideoPlayer.Volume = volume + 100;
            }
        }

        /// <summary>
        /// Handles the ValueChanged event of the ribbonSpinnerContrast control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void ribbonSpinnerContrast_ValueChanged(object sender, EventArgs e)
        {
            // loading is true for the whole of OpenVideoAsync. During that time ToggleUi(true)
            // copies the player's brightness into this spinner, which raises ValueChanged. The
            // guard stops that programmatic update from being logged as a user command and from
            // pausing the player.
            if (this.loading)
            {
                return;
            }

            this.LogCommand("Toolbar.Contrast");
            this.VideoPlayer.Contrast = (int)this.ribbonSpinnerContrast.Value;
            this.VideoPlayer.Pause();
            this.VideoPlayer.ShowOverlay(true);
        }

        /// <summary>
        /// Ribbons the slider brightness_ value changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void ribbonSpinnerBrightness_ValueChanged(object sender, EventArgs e)
        {
            // Same loading guard as the contrast handler. Restoring the brightness from the opened
            // video must not count as a user edit.
            if (this.loading)
            {
                return;
            }

            this.LogCommand("Toolbar.Brightness");
            this.VideoPlayer.Brightness = (int)this.ribbonSpinnerBrightness.Value;
            this.VideoPlayer.Pause();
            this.VideoPlayer.ShowOverlay(true);
        }

        /// <summary>
        /// Handles the Command event of the buttonAddWatermark control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="CommandEventArgs"/> instance containing the event data.</param>
        private void buttonInsertWatermark_Activate(object sender, EventArgs e)
        {
            this.VideoPlayer.Pause();
            this.LogCommand("Toolbar.InsertLogo");
            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                string defaultImagesLocation = RegistrySettings.DefaultLogoLocation;
                // The last logo folder is used only if it still exists. Otherwise the dialog falls
                // back to the user's Pictures folder.
                openFileDialog.InitialDirectory = !string.IsNullOrEmpty(defaultImagesLocation) && Directory.Exists(defaultImagesLocation)
                    ? defaultImagesLocation : Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);

                openFileDialog.Filter = Properties.Resources.WatermarkFileFilter;
                if (Dialog.ShowDialog(openFileDialog) == DialogResult.OK)
                {
                    // An unsupported image is rejected before its folder is remembered or the
                    // player is touched.
                    if (!IsValidWatermarkFile(openFileDialog.FileName))
                    {
                        MessageBoxEx.ShowWarning(string.Format(CultureInfo.InvariantCulture, Zaldaren.Resources.Properties.Resources.UnsupportedImageX,
                            Path.GetFileName(openFileDialog.FileName)));
                        return;
                    }

                    RegistrySettings.DefaultLogoLocation = Path.GetDirectoryName(openFileDialog.FileName);
                    
                    this.VideoPlayer.OverlayFile = openFileDialog.FileName;
                    // A new logo always starts fully visible (0% transparency). The transparency
                    // controls are enabled only now that a logo exists.
                    this.ribbonSpinnerWatermarkTransparency.Value = 0.0;
                    this.buttonRemoveLogo.Enabled = true;
                    this.ribbonSpinnerWatermarkTransparency.SpinButtonEx.Enabled = true;
                    this.labelTransparency.Enabled = true;
                    this.VideoPlayer.ShowOverlay(false);
                }
            }
        }

        private static bool IsValidWatermarkFile(string fileName)
        {
            // The extension is lowercased before comparing. ".tif" and ".jpeg" are listed literally
            // alongside the asset type extensions.
            string ext = Path.GetExtension(fileName).ToLowerInvariant();
            return ext == CommonUtils.GetDescriptionAttribute(AssetType.Png) ||
                ext == ".tif" ||
                ext == CommonUtils.GetDescriptionAttribute(AssetType.Tiff) ||
                ext == CommonUtils.GetDescriptionAttribute(AssetType.Jpeg) ||
                ext == ".jpeg";
        }

        /// <summary>
        /// Handles the Command event of the buttonRemoveWatermark control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="CommandEventArgs"/> instance containing the event data.</param>
        private void buttonRemoveWatermark_Activate(object sender, EventArgs e)
        {
            this.LogCommand("Toolbar.RemoveLogo");
            this.VideoPlayer.Pause();
            this.VideoPlayer.OverlayFile = "";
        }

        /// <summary>
        /// Handles the ValueChanged event of the ribbonSpinnerWatermarkTransparency control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void ribbonSpinnerWatermarkTransparency_ValueChanged(object sender, EventArgs e)
        {
            // Same loading guard. ToggleUi(true) sets this spinner from the player's overlay
            // transparency while a video is opening.
            if (this.loading)
            {
                return;
            }

            // The command is logged only when a logo is present. The transparency is still pushed
            // to the player either way, for example when the value is reset to zero after the logo
            // is removed.
            if (!string.IsNullOrWhiteSpace(this.VideoPlayer.OverlayFile))
            {
                this.LogCommand("Toolbar.LogoTransparency");
            }
            // The spinner works in percent (0 to 100) and the player works in a 0 to 1 fraction.
            // For example, 40 on the spinner becomes an OverlayTransparency of 0.4.
            this.VideoPlayer.OverlayTransparency = this.ribbonSpinnerWatermarkTransparency.ValueAsFloat / 100.0f;
            this.VideoPlayer.Pause();
            this.VideoPlayer.ShowOverlay(true);
        }

        /// <summary>
        /// Ribbons the slider watermark transparency_ leave.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void ribbonSpinnerWatermarkTransparencySpinButtonEx_Leave(object sender, EventArgs e)
        {
            this.VideoPlayer.ShowOverlayHandles = false;
        }

        /// <summary>
        /// Ribbons the slider watermark transparency_ enter.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void ribbonSpinnerWatermarkTransparencySpinButtonEx_Enter(object sender, EventArgs e)
        {
            this.VideoPlayer.ShowOverlayHandles = true;
        }

        /// <summary>
        /// Videos the image overlay deleted.
        /// </summary>
        private void video_ImageOverlayDeleted()
        {
            // This mirrors the state when no logo is present. The transparency goes back to zero
            // and its controls are disabled until the next insert.
            this.ribbonSpinnerWatermarkTransparency.Value = 0.0;
            this.buttonRemoveLogo.Enabled = false;
            this.ribbonSpinnerWatermarkTransparency.SpinButtonEx.Enabled = false;
            this.labelTransparency.Enabled = false;
            this.VideoPlayer.ShowOverlay(true);
        }

        /// <summary>
        /// Change the video to edit
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void buttonChangeVideo_Activate(object sender, EventArgs e)
        {
            this.LogCommand("Toolbar.ChangeVideo");

            // A null name makes OpenVideo show the file picker. The true flag carries the current
            // edits over to the new video.
            this.OpenVideo(null, 0, true);
        }

        /// <summary>
        /// Handles the ChangeToDefaults event of the buttonResetVideo control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="CommandEventArgs"/> instance containing the event data.</param>
        private void buttonResetVideo_Activate(object sender, EventArgs e)
        {
            this.LogCommand("Toolbar.ResetVideo");
            this.VideoPlayer.Reset();
            this.timeline.Reset();
            // Resetting the spinners raises ValueChanged, which writes the zero brightness and
            // contrast back into the player and logs them as commands.
            this.ribbonSpinnerBrightness.Value = 0.0;
            this.ribbonSpinnerContrast.Value = 0.0;
        }

        /// <summary>
        /// Videos the playback paused.
        /// </summary>
        private void video_PlaybackPaused()
        {
            // Paused and stopped events from the player restore the Play button, so the button
            // state matches playback however it ended.
            this.playing = false;

            this.threeStateButtonPlay.Visible = true;
            this.threeStateButtonPause.Visible = false;
        }

        /// <summary>
        /// Videos the playback complete.
        /// </summary>
        private void video_PlaybackStopped()
        {
            this.playing = false;
            this.threeStateButtonPlay.Visible = true;
            this.threeStateButtonPause.Visible = false;
        }

        /// <summary>
        /// Handles the threeStateClickPlay event of the threeStateButtonPlay control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
        private void threeStateButtonPlay_MouseClick(object sender, MouseEventArgs e)
        {
            // The playing flag ignores repeated clicks while playback is already running.
            if (!this.playing)
            {
                this.LogCommand("Play");
                this.playing = true;
                this.threeStateButtonPlay.Visible = false;
                this.threeStateButtonPause.Visible = true;
                this.VideoPlayer.Play();
            }
        }

        /// <summary>
        /// Handles the threeStateClickPause event of the threeStateButtonPause control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
        private void threeStateButtonPause_MouseClick(object sender, MouseEventArgs e)
        {
            if (this.playing)
            {
                this.LogCommand("Pause");
                this.playing = false;
                this.threeStateButtonPlay.Visible = false;
                this.threeStateButtonPause.Visible = true;
                this.VideoPlayer.Pause();
                this.VideoPlayer.Control.Select();
            }
        }

        /// <summary>
        /// Handles the threeStateClickStop event of the threeStateButtonStop control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
        private void threeStateButtonStop_MouseClick(object sender, MouseEventArgs e)
        {
            // Stop works whether or not playback is running and always restores the Play button.
            this.LogCommand("Stop");
            this.playing = false;
            this.threeStateButtonPlay.Visible = true;
            this.threeStateButtonPause.Visible = false;
            this.VideoPlayer.Stop();
            this.VideoPlayer.Control.Select();
        }

        /// <summary>
        /// Menu item form Close activated.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void mainMenuItemFormClose_Activate(object sender, EventArgs e)
        {
            // The Close menu item reports Cancel and then closes through OnFormClosing, which
            // still asks about unsaved changes.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Handles the CommandActivate event of the mainMenuItemFormSaveAndClose control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="CommandEventArgs" /> instance containing the event data.</param>
        private void mainMenuItemFormSaveAndClose_Activate(object sender, EventArgs e)
        {
            this.SaveCloseAndExit();
        }

        /// <summary>
        /// Toggles the ribbon and other controls.
        /// </summary>
        /// <param name="videoLoaded">if set to <c>true</c> [video loaded].</param>
        private void ToggleUi(bool videoLoaded)
        {
            // With no video, the ribbon's tab is removed and the ribbon minimized. Only a loaded
            // video brings the Home tab and the playback controls back.
            if (!videoLoaded)
            {
                this.VideoPlayer.Control.Visible = false;
                this.timeline.Visible = false;
                this.Ribbon.SuspendLayout();
                this.Ribbon.Controls.Clear();
                this.Ribbon.ResumeLayout(true);
                this.buttonChangeVideo.Enabled = false;
                this.buttonResetVideo.Enabled = false;
                this.threeStateButtonPlay.Visible = false;
                this.threeStateButtonPause.Visible = false;
                this.threeStateButtonStop.Visible = false;
                this.controlButtonsPanel.Visible = false;
                this.Ribbon.Minimized = true;
            }
            else
            {
                this.VideoPlayer.Control.Visible = true;
                this.timeline.Visible = true;
                this.Ribbon.Controls.Clear();
                this.Ribbon.SuspendLayout();
                this.Ribbon.Controls.Add(this.ribbonTabHome);
                this.Ribbon.ResumeLayout(true);
                this.threeStateButtonPlay.Visible = true;
                this.threeStateButtonPause.Visible = false;
                this.threeStateButtonStop.Visible = true;
                this.controlButtonsPanel.Visible = true;
                this.buttonChangeVideo.Enabled = true;
                this.buttonResetVideo.Enabled = true;
                // The toggles are synced from the player and timeline state, which may come from a
                // saved package.
                this.buttonTrim.Checked = this.timeline.TrimEnabled;
                this.buttonCrop.Checked = this.VideoPlayer.CroppingEnabled;

                if (this.VideoPlayer.HasOverlay)
                {
                    this.buttonRemoveLogo.Enabled = true;
                    this.ribbonSpinnerWatermarkTransparency.SpinButtonEx.Enabled = true;
                    this.labelTransparency.Enabled = true;
                    // This is the reverse of the spinner handler's division by 100. A player
                    // transparency of 0.4 shows as 40 on the spinner.
                    this.ribbonSpinnerWatermarkTransparency.Value = this.VideoPlayer.OverlayTransparency * 100.0f;
                }
                else
                {
                    this.buttonRemoveLogo.Enabled = false;
                    this.ribbonSpinnerWatermarkTransparency.SpinButtonEx.Enabled = false;
                    this.labelTransparency.Enabled = false;
                    this.ribbonSpinnerWatermarkTransparency.Value = 0.0;
                }

                this.ribbonSpinnerBrightness.Value = this.VideoPlayer.Brightness;
                this.ribbonSpinnerContrast.Value = this.VideoPlayer.Contrast;

                this.Ribbon.Minimized = false;
            }
        }

        /// <summary>
        /// Populates the toolTips.
        /// </summary>
        public void PopulateTooltips()
        {
            //messy and long but it does the job
            this.Ribbon.ApplicationToolTip = new SuperToolTip(
                Properties.Resources.TOOLTIP_FILE_TITLE,
                Properties.Resources.TOOLTIP_FILE_DESCRIPTION,
                null,
                true);

            this.buttonTrim.ToolTip = new SuperToolTip(
                Properties.Resources.TOOLTIP_TRIM_TITLE,
                Properties.Resources.TOOLTIP_TRIM_DESCRIPTION);

            this.buttonCrop.ToolTip = new SuperToolTip(
                Properties.Resources.TOOLTIP_CROP_TITLE,
                Properties.Resources.TOOLTIP_CROP_DESCRIPTION);

            this.buttonVolume.ToolTip = new SuperToolTip(
                Properties.Resources.TOOLTIP_VOLUME_TITLE,
                Properties.Resources.TOOLTIP_VOLUME_DESCRIPTION);

            this.labelBrightness.ToolTip = new SuperToolTip(
                Properties.Resources.TOOLTIP_BRIGHTNESS_TITLE,
                Properties.Resources.TOOLTIP_BRIGHTNESS_DESCRIPTION);

            this.labelContrast.ToolTip = new SuperToolTip(
                Properties.Resources.TOOLTIP_CONTRAST_TITLE,
                Properties.Resources.TOOLTIP_CONTRAST_DESCRIPTION);

            this.buttonInsertLogo.ToolTip = new SuperToolTip(
                Properties.Resources.TOOLTIP_LOGO_INSERT_TITLE,
                Properties.Resources.TOOLTIP_LOGO_INSERT_DESCRIPTION);

            this.buttonRemoveLogo.ToolTip = new SuperToolTip(
                Properties.Resources.TOOLTIP_LOGO_REMOVE_TITLE,
                Properties.Resources.TOOLTIP_LOGO_REMOVE_DESCRIPTION);

            this.labelTransparency.ToolTip = new SuperToolTip(
                Properties.Resources.TOOLTIP_LOGO_TRANSPARENCY_TITLE,
                Properties.Resources.TOOLTIP_LOGO_TRANSPARENCY_DESCRIPTION);

            this.buttonChangeVideo.ToolTip = new SuperToolTip(
                Properties.Resources.TOOLTIP_CHANGE_VIDEO_TITLE,
                Properties.Resources.TOOLTIP_CHANGE_VIDEO_DESCRIPTION);
            
            this.buttonResetVideo.ToolTip = new SuperToolTip(
                Properties.Resources.TOOLTIP_RESET_VIDEO_TITLE,
                Properties.Resources.TOOLTIP_RESET_VIDEO_DESCRIPTION);
        }

        /// <summary>
        /// Handles the HelpRequested event of the ribbon control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="helpEventArgs">The help event args.</param>
        private void ribbon_HelpRequested(object sender, HelpEventArgs helpEventArgs)
        {
            // The ribbon help key opens the video styling help topic.
            helpEventArgs.Handled = Zaldaren.Instances.InProductContent.OpenHelpLink(
                Zaldaren.InProductContentId.StylingVideo, null);
        }

        /// <summary>
        /// Handles the KeyDown event of the ribbonSpinnerBrightnessTextBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="KeyEventArgs"/> instance containing the event data.</param>
        private void ribbonSpinnerBrightness_TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            ribbonSpinnerTextBox_KeyDown(ribbonSpinnerBrightness, e);
        }

        /// <summary>
        /// Handles the KeyDown event of the ribbonSpinnerContrastTextBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="KeyEventArgs"/> instance containing the event data.</param>
        private void ribbonSpinnerContrast_TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            ribbonSpinnerTextBox_KeyDown(ribbonSpinnerContrast, e);
        }

        /// <summary>
        /// Handles the KeyDown event of the ribbonSpinnerWatermarkTransparencyTextBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="KeyEventArgs"/> instance containing the event data.</param>
        private void ribbonSpinnerWatermarkTransparency_TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            ribbonSpinnerTextBox_KeyDown(ribbonSpinnerWatermarkTransparency, e);
        }

        /// <summary>
        /// Handles the KeyDown event of the ribbonSpinnerTextBoxes.
        /// </summary>
        /// <param name="ribbonSpinner">The ribbon spinner.</param>
        /// <param name="e">The <see cref="KeyEventArgs"/> instance containing the event data.</param>
        private void ribbonSpinnerTextBox_KeyDown(RibbonSpinner ribbonSpinner, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Enter)
            {
                try
                {
                    // Return commits typed text, clamped into the spinner's range. For example,
                    // "150" in the brightness box becomes 100, and "-250" becomes -100. Text that
                    // does not parse is ignored and leaves the value as it was. The parse uses the
                    // current culture.
                    float n = float.Parse(ribbonSpinner.SpinButtonEx.TextBox.Text);
                    if (n > ribbonSpinner.Maximum)
                        n = Convert.ToSingle(ribbonSpinner.Maximum);
                    else if (n < ribbonSpinner.Minimum)
                        n = Convert.ToSingle(ribbonSpinner.Minimum);
                    // Setting Value raises ValueChanged, which is what pushes the committed number
                    // to the player.
                    ribbonSpinner.Value = n;
                }
                catch { }//do nothing
            }
            else if (e.KeyCode == (Keys.OemMinus) || e.KeyCode == (Keys.Subtract))
            {
                // This raises the limit back to four as soon as a minus key is pressed. Otherwise
                // a box already holding three digits would refuse the '-' character.
                ribbonSpinner.SpinButtonEx.TextBox.MaxLength = 4;
            }
        }

        /// <summary>
        /// Handles the TextChanged event of the ribbonSpinnerBrightnessTextBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void ribbonSpinnerBrightness_TextBox_TextChanged(object sender, EventArgs e)
        {
            ribbonSpinnerTextBox_TextChanged(ribbonSpinnerBrightness, e);
        }

        /// <summary>
        /// Handles the TextChanged event of the ribbonSpinnerContrastTextBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void ribbonSpinnerContrast_TextBox_TextChanged(object sender, EventArgs e)
        {
            ribbonSpinnerTextBox_TextChanged(ribbonSpinnerContrast, e);
        }

        /// <summary>
        /// Handles the TextChanged event of the ribbonSpinnerWatermarkTransparencyTextBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void ribbonSpinnerWatermarkTransparency_TextBox_TextChanged(object sender, EventArgs e)
        {
            ribbonSpinnerTextBox_TextChanged(ribbonSpinnerWatermarkTransparency, e);
        }

        /// <summary>
        /// Handles the TextChanged event of the ribbonSpinnerTextBoxes.
        /// </summary>
        /// <param name="ribbonSpinner">The ribbon spinner.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void ribbonSpinnerTextBox_TextChanged(RibbonSpinner ribbonSpinner, EventArgs e)
        {
            // MaxLength follows the sign. A leading '-' allows four characters, so "-100" fits.
            // Otherwise three characters are allowed, so "100" fits. This matches the -100 to 100
            // spinner range.
            ribbonSpinner.SpinButtonEx.TextBox.MaxLength = ribbonSpinner.SpinButtonEx.TextBox.Text.IndexOf('-', StringComparison.Ordinal) == 0 ? 4 : 3;
        }

        protected override void OnDragEnter(DragEventArgs e)
        {
            base.OnDragEnter(e);
            // Dropping files onto the editor is refused.
            e.Effect = DragDropEffects.None;
        }

        /// <summary>
        /// Logs a command executed by the user within the video editor
        /// </summary>
        /// <param name="commandName"></param>
        private void LogCommand(string commandName)
        {
            var parameters = new Dictionary<string, object>
                             {
                                 { "command-name", commandName }
                             };

            // Every editor command is tracked under one event name, with the command as a
            // parameter.
            analytics.Track("video-editor-command", parameters);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"><c>true</c> if managed resources should be disposed; otherwise, <c>false</c>.</param>
        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed before the base form.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;
        private ControlButtonsPanel controlButtonsPanel;
        private Timeline timeline;
        private CompositeVideoPlayer compositeVideoPlayer;
        private Panel banner;
        private ThreeStateButton threeStateButtonPlay;
        private ThreeStateButton threeStateButtonPause;
        private ThreeStateButton threeStateButtonStop;
        private BufferedPanel containerPanel;

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VideoEditorForm));
            this.controlButtonsPanel = new ControlButtonsPanel();
            this.banner = new Panel();
            this.threeStateButtonPause = new ThreeStateButton();
            this.threeStateButtonStop = new ThreeStateButton();
            this.threeStateButtonPlay = new ThreeStateButton();
            this.timeline = new Timeline();
            this.compositeVideoPlayer = new CompositeVideoPlayer();
            this.containerPanel = new BufferedPanel();
            this.controlButtonsPanel.SuspendLayout();
            this.containerPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelProject
            // 
            this.panelProject.AccessibleName = "panelProject";
            // 
            // controlButtonsPanel
            // 
            this.controlButtonsPanel.Controls.Add(this.threeStateButtonPause);
            this.controlButtonsPanel.Controls.Add(this.threeStateButtonStop);
            this.controlButtonsPanel.Controls.Add(this.threeStateButtonPlay);
            this.controlButtonsPanel.CropSize = "0x0";
            this.controlButtonsPanel.CurrentPosition = 0F;
            this.controlButtonsPanel.Dock = DockStyle.Bottom;
            this.controlButtonsPanel.Error = "";
            this.controlButtonsPanel.Font = new Font("Tahoma", 8.25F);
            this.controlButtonsPanel.Location = new Point(0, 668);
            this.controlButtonsPanel.Margin = new Padding(0, 0, 0, 0);
            this.controlButtonsPanel.Name = "controlButtonsPanel";
            this.controlButtonsPanel.Size = new Size(1024, 100);
            this.controlButtonsPanel.SourceSize = "0x0";
            this.controlButtonsPanel.TabIndex = 12;
            this.controlButtonsPanel.TabStop = true;
            this.controlButtonsPanel.TotalDuration = 0F;
            this.controlButtonsPanel.TrimDuration = 0F;
            this.controlButtonsPanel.TrimEnd = 0F;
            this.controlButtonsPanel.TrimStart = 0F;
            // 
            // threeStateButtonPause
            // 
            this.threeStateButtonPause.Action = ThreeStateButtonAction.Pause;
            this.threeStateButtonPause.BackColor = Color.Transparent;
            this.threeStateButtonPause.Cursor = Cursors.Hand;
            this.threeStateButtonPause.Down = false;
            this.threeStateButtonPause.Image = Zaldaren.Video.Properties.Resources.Pause3State;
            this.threeStateButtonPause.Image2 = null;
            this.threeStateButtonPause.Location = new Point(105, 28);
            this.threeStateButtonPause.Name = "threeStateButtonPause";
            this.threeStateButtonPause.Size = new Size(44, 44);
            this.threeStateButtonPause.StateCount = 3;
            this.threeStateButtonPause.TabIndex = 4;
            this.threeStateButtonPause.TabStop = true;
            this.threeStateButtonPause.UseImage2 = false;
            this.threeStateButtonPause.MouseClick += this.threeStateButtonPause_MouseClick;
            // 
            // threeStateButtonStop
            // 
            this.threeStateButtonStop.Action = ThreeStateButtonAction.Stop;
            this.threeStateButtonStop.BackColor = Color.Transparent;
            this.threeStateButtonStop.Cursor = Cursors.Hand;
            this.threeStateButtonStop.Down = false;
            this.threeStateButtonStop.Image = Zaldaren.Video.Properties.Resources.Stop3State;
            this.threeStateButtonStop.Image2 = null;
            this.threeStateButtonStop.Location = new Point(55, 28);
            this.threeStateButtonStop.Name = "threeStateButtonStop";
            this.threeStateButtonStop.Size = new Size(44, 44);
            this.threeStateButtonStop.StateCount = 3;
            this.threeStateButtonStop.TabIndex = 3;
            this.threeStateButtonStop.TabStop = true;
            this.threeStateButtonStop.UseImage2 = false;
            this.threeStateButtonStop.MouseClick += this.threeStateButtonStop_MouseClick;
            // 
            // threeStateButtonPlay
            // 
            this.threeStateButtonPlay.Action = ThreeStateButtonAction.Play;
            this.threeStateButtonPlay.BackColor = Color.Transparent;
            this.threeStateButtonPlay.Cursor = Cursors.Hand;
            this.threeStateButtonPlay.Down = false;
            this.threeStateButtonPlay.Image = Zaldaren.Video.Properties.Resources.Play3State;
            this.threeStateButtonPlay.Image2 = null;
            this.threeStateButtonPlay.Location = new Point(12, 28);
            this.threeStateButtonPlay.Name = "threeStateButtonPlay";
            this.threeStateButtonPlay.Size = new Size(44, 44);
            this.threeStateButtonPlay.StateCount = 3;
            this.threeStateButtonPlay.TabIndex = 2;
            this.threeStateButtonPlay.TabStop = true;
            this.threeStateButtonPlay.UseImage2 = false;
            this.threeStateButtonPlay.MouseClick += this.threeStateButtonPlay_MouseClick;
            // 
            // timeline
            // 
            this.timeline.AccessibleName = "Timeline";
            this.timeline.AllowHitTest = true;
            this.timeline.BackColor = Color.Transparent;
            this.timeline.Dock = DockStyle.Bottom;
            this.timeline.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.timeline.ForeColor = Color.Black;
            this.timeline.Location = new Point(0, 623);
            this.timeline.Margin = new Padding(0, 0, 0, 0);
            this.timeline.Name = "timeline";
            this.timeline.PlayheadPosition = 0;
            this.timeline.Size = new Size(1024, 45);
            this.timeline.TabIndex = 14;
            this.timeline.TrimEnabled = false;
            // 
            // banner
            // 
            this.banner.Visible = false;
            this.banner.Dock = DockStyle.Top;
            this.banner.Height = 56;
            this.banner.BackColor = Color.FromArgb(255, 250, 240);
            this.banner.ForeColor = Color.FromArgb(84, 103, 110);
            // 
            // compositeVideoPlayer
            // 
            this.compositeVideoPlayer.AccessibleName = "CompositeVideoPlayer";
            this.compositeVideoPlayer.AllowHitTest = true;
            this.compositeVideoPlayer.BackColor = Color.Transparent;
            this.compositeVideoPlayer.Brightness = 0;
            this.compositeVideoPlayer.Contrast = 0;
            this.compositeVideoPlayer.CroppingEnabled = false;
            this.compositeVideoPlayer.Dock = DockStyle.Fill;
            this.compositeVideoPlayer.ForceDisablePlayback = false;
            this.compositeVideoPlayer.ForeColor = Color.Black;
            this.compositeVideoPlayer.Gamma = 40;
            this.compositeVideoPlayer.Location = new Point(0, 0);
            this.compositeVideoPlayer.Name = "compositeVideoPlayer";
            this.compositeVideoPlayer.OverlayFile = null;
            this.compositeVideoPlayer.OverlayTransparency = 0F;
            this.compositeVideoPlayer.PlaybackEnabled = true;
            this.compositeVideoPlayer.Size = new Size(1024, 623);
            this.compositeVideoPlayer.TabIndex = 15;
            this.compositeVideoPlayer.Visible = false;
            this.compositeVideoPlayer.Volume = 100;
            // 
            // containerPanel
            // 
            this.containerPanel.Controls.Add(this.banner);
            this.containerPanel.Controls.Add(this.compositeVideoPlayer);
            this.containerPanel.Controls.Add(this.timeline);
            this.containerPanel.Controls.Add(this.controlButtonsPanel);
            this.containerPanel.Dock = DockStyle.Fill;
            this.containerPanel.Location = new Point(0, 0);
            this.containerPanel.Name = "containerPanel";
            this.containerPanel.Size = new Size(1024, 768);
            this.containerPanel.BackColor = Color.Transparent;
            this.containerPanel.TabIndex = 39;
            // 
            // VideoEditorForm
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.ClientSize = new Size(1024, 768);
            this.Controls.Add(this.containerPanel);
            this.MinimumSize = new Size(800, 600);
            this.Name = "VideoEditorForm";
            this.Controls.SetChildIndex(this.panelProject, 0);
            this.Controls.SetChildIndex(this.containerPanel, 0);
            this.controlButtonsPanel.ResumeLayout(false);
            this.containerPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
