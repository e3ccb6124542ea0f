/*
 * Publish target page that switches between an error view and an online view, based on a factory's
 * current target context. The constructor hides the standard publish controls, captures the UI
 * synchronization context, and subscribes to the factory's Updated event. Each update is posted
 * back to that context and rebuilds the page in UpdateControls. That method hides everything, then
 * either shows the error control or lays out the online control with mobile and properties
 * controls as supported, and throws for any other context. In multi-language projects the language
 * controls move into the online control, and the chosen languages decide whether backup is
 * allowed.
 */
using System;
using System.Drawing;
using Zaldaren.Design.Publish.ThreeSixty.ViewModel;
using Zaldaren.Windows.Forms.ViewModel;
using System.Threading;
using System.Windows.Forms;

namespace Zaldaren.Design.Publish.ThreeSixty.View;

public partial class Target : PublishMobileTarget
{
    /// <summary>
    /// Used as both the control name and its accessible name.
    /// </summary>
    private const string TargetName = "LandaraTarget";
    private const int FlashDisclaimerOffset = 40;
    private readonly SynchronizationContext? synchronizationContext;
    private readonly int labelMobileOnlineTop;
    private readonly int labelLanguagesOnlineLeft;

    /// <summary>
    /// This target reports a fixed legacy audio compression prefix.
    /// </summary>
    public override string LegacyAudioCompressionPrefix => "a360_";

    private IFactory Factory => (Target as IFactory)!;

    /// <summary>
    /// Leaves the readonly layout fields at zero and does not build any child controls.
    /// </summary>
    protected Target()
    {

    }

    public Target(Windows.Forms.Publishing.IPublishTarget target) : base(target)
    {
        InitializeComponent();
        // Both positions are taken from the designer layout before any update moves the labels, so
        // later updates assign fixed values rather than adding to earlier ones.
        labelMobileOnlineTop = labelMobile.Top + 150;
        labelLanguagesOnlineLeft = labelLanguages.Left - 1;

        Name = AccessibleName = TargetName;
        labelLocation.Text = Zaldaren.Design.Properties.Resources.Publish;

        HidePublishControls();
        // Captured on the constructing thread; Updated may fire elsewhere, and the handler posts
        // to this context so the rebuild runs on the UI thread.
        synchronizationContext = SynchronizationContext.Current;

        Factory.Updated += (sender, args) =>
        {
            synchronizationContext.Post(UpdateControls, null);
        };

        // The retry button is wired once here, while the error text is applied again on each
        // update.
        errorControl.Initialize(Factory.ConnectionStatusButton);
    }

    /// <summary>
    /// Title changes are ignored by this target.
    /// </summary>
    public override void UpdateTitle(string? value)
    {
    }

    private void UpdateControls(object state)
    {
        // Layout changes to controls must happen on the main thread, and any other caller fails
        // here.
        if (!ThreadHelper.IsMainThread)
        {
            throw new InvalidOperationException();
        }
        // Everything is hidden first, so each update starts from the same blank state whichever
        // view was shown before.
        HideMobileControls();
        HidePropertiesControls();

        labelLocation.Hide();
        onlineControl.Hide();
        errorControl.Hide();
        loadingPicture.Hide();

        var errorTargetContext = Factory.TargetContext as IErrorTargetContext;
        var onlineTargetContext = Factory.TargetContext as IOnlineTargetContext;

        // Validity follows the context on every update, whether it is an error or an online
        // context.
        IsValid = Factory.TargetContext.IsValid;

        if (errorTargetContext != null)
        {
            errorControl.Initialize(errorTargetContext);

            errorControl.Show();
        }
        else if (onlineTargetContext != null)
        {
            labelLocation.Show();
            // The mobile label is placed 150 below its initial position on every update with an
            // online context.
            labelMobile.Top = labelMobileOnlineTop;

            onlineControl.Initialize(onlineTargetContext);
            // The online control fills the gap between the location and mobile labels; for
            // example, a location bottom of 40 and a mobile top of 420 give a control at y=40 that
            // is 380 pixels high.
            onlineControl.SetBounds(0, labelLocation.Bottom, ClientSize.Width, labelMobile.Top - labelLocation.Bottom);
            onlineControl.Show();

            if (Target.SupportsMobileControls)
            {
                ShowMobileControls();

            }

            if (Target.SupportsPropertiesControls)
            {
                ShowPropertiesControls();
            }

            loadingPicture.Show();

            UpdateMobileUI();

            if (ProjectProvider.Current?.IsMultiLanguageProject ?? false)
            {
                labelLanguages.Text = Zaldaren.Design.Properties.Resources.PublishReviewLanguagesLabel;
                // The language controls are reparented into the online control, so their
                // coordinates below are relative to it.
                labelLanguages.Parent = onlineControl;
                comboBoxLanguages.Parent = onlineControl;
                radioButtonSinglePackage.Parent = onlineControl;
                radioButtonMultiplePackages.Parent = onlineControl;
                labelLanguages.Top = 90;
                labelLanguages.Left = labelLanguagesOnlineLeft;
                // Example: the language label is 1 pixel left of its designer position and the
                // combo is 4 to its right, a net 3-pixel shift that lines up with the online
                // control's name box, which is also 338 wide.
                comboBoxLanguages.Left = labelLanguages.Left + 4;
                comboBoxLanguages.Top = labelLanguages.Bottom;
                comboBoxLanguages.Width = 338;
                radioButtonSinglePackage.Left = comboBoxLanguages.Left;
                radioButtonSinglePackage.Width = comboBoxLanguages.Width;
                radioButtonMultiplePackages.Left = comboBoxLanguages.Left;
                radioButtonMultiplePackages.Width = comboBoxLanguages.Width;
                labelProperties.Top = comboBoxLanguages.Bottom + 20;
                onlineControl.Height = 240;

                // The handler is removed before it is added so that it is attached only once.
                comboBoxLanguages.ItemCheck -= ComboBoxLanguagesItemCheck;
                comboBoxLanguages.ItemCheck += ComboBoxLanguagesItemCheck;

            }

            // The properties label and panel are stacked under the online control after its height
            // is final, with gaps of 20 and 8 pixels.
            labelProperties.Top = onlineControl.Bottom + 20;
            panelProperties.Top = labelProperties.Bottom + 8;
        }

        else
        {
            // Only error and online contexts are expected; any other context type stops the update
            // here.
            throw new InvalidOperationException();
        }
    }

    /// <summary>
    /// Backup is allowed only while the project's primary language is among the selected languages.
    /// </summary>
    private void ComboBoxLanguagesItemCheck(object? sender, ItemCheckEventArgs e)
    {
        onlineControl.IsBackupEnabled = comboBoxLanguages.SelectedLanguages.Contains(ProjectProvider.Current!.Languages.PrimaryLanguage);
    }

    private void HidePublishControls()
    {
        buttonMetadata.Hide();
        labelFolder.Hide();
        textBoxFolder.Hide();
        buttonBrowse.Hide();
        labelTitle.Hide();
        textBoxTitle.Hide();
        labelDescription.Hide();
        textBoxDescription.Hide();
        labelLanguages.Hide();
        comboBoxLanguages.Hide();
        radioButtonSinglePackage.Hide();
        radioButtonMultiplePackages.Hide();
    }

    private void HidePropertiesControls()
    {
        labelProperties.Hide();
        panelProperties.Hide();
    }

    private void ShowPropertiesControls()
    {
        labelLanguages.Show();
        comboBoxLanguages.Show();
        // Both packaging options stay hidden whenever combining languages is unsupported, which is
        // always the case for this target.
        radioButtonSinglePackage.Visible = SupportsCombiningLanguagesIntoSinglePackage;
        radioButtonMultiplePackages.Visible = SupportsCombiningLanguagesIntoSinglePackage;
        labelProperties.Show();
        panelProperties.Show();
    }

    private void HideMobileControls()
    {
        labelMobile.Hide();
        linkLabelLearnMore.Hide();
    }

    private void ShowMobileControls()
    {
        labelMobile.Show();
        linkLabelLearnMore.Show();
    }

    public override bool SupportsCombiningLanguagesIntoSinglePackage => false;

    /// <summary>
    /// Builds the three child controls. The error control and loading picture are docked to fill
    /// the page, and the online control starts at zero size until UpdateControls sets its bounds.
    /// Each SetChildIndex(x, 0) brings x to the front, so the last call leaves the loading picture
    /// on top of all other controls.
    /// </summary>
    private void InitializeComponent()
    {
        var resources = new System.ComponentModel.ComponentResourceManager(typeof(Target));
        errorControl = new ErrorControl();
        onlineControl = new OnlineControl();
        loadingPicture = new PictureBox();
        ((System.ComponentModel.ISupportInitialize)(loadingPicture)).BeginInit();
        SuspendLayout();
        // 
        // labelMobile
        // 
        labelMobile.AccessibleName = "labelMobile";
        // 
        // linkLabelLearnMore
        // 
        linkLabelLearnMore.AccessibleName = "linkLabelLearnMore";
        linkLabelLearnMore.Location = new System.Drawing.Point(30, 297);
        progressBar.Location = new Point(30, 232);
        progressBar.Size = new Size(568, 23);
        labelProgress.Location = new Point(30, 263);
        labelProgress.Size = new Size(568, 20);
        // 
        // errorControl
        // 
        errorControl.Dock = DockStyle.Fill;
        errorControl.Location = new Point(0, 0);
        errorControl.Name = nameof(errorControl);
        errorControl.Size = new Size(616, 488);
        errorControl.TabIndex = 0;
        // 
        // onlineControl
        // 
        onlineControl.Location = new Point(0, 0);
        onlineControl.Name = "onlineControl";
        onlineControl.Size = new Size(0, 0);
        onlineControl.TabIndex = 1;
        // 
        // loadingPicture
        // 
        loadingPicture.Location = new Point(0, 0);
        loadingPicture.Name = nameof(loadingPicture);
        loadingPicture.Size = new Size(0, 0);
        loadingPicture.Dock = DockStyle.Fill;
        loadingPicture.SizeMode = PictureBoxSizeMode.CenterImage;
        loadingPicture.Image = ContentLibrary.Resources.Properties.Resources.LoadingAnimation60px;
        loadingPicture.TabIndex = 2;
        // 
        // Target
        // 
        AutoScaleMode = AutoScaleMode.None;
        Controls.Add(onlineControl);
        Controls.Add(errorControl);
        Controls.Add(loadingPicture);
        Name = nameof(Target);
        Controls.SetChildIndex(errorControl, 0);
        Controls.SetChildIndex(onlineControl, 0);
        Controls.SetChildIndex(progressBar, 0);
        Controls.SetChildIndex(labelDescription, 0);
        Controls.SetChildIndex(textBoxDescription, 0);
        Controls.SetChildIndex(buttonMetadata, 0);
        Controls.SetChildIndex(labelLocation, 0);
        Controls.SetChildIndex(labelProperties, 0);
        Controls.SetChildIndex(labelFolder, 0);
        Controls.SetChildIndex(textBoxFolder, 0);
        Controls.SetChildIndex(buttonBrowse, 0);
        Controls.SetChildIndex(panelProperties, 0);
        Controls.SetChildIndex(labelProgress, 0);
        Controls.SetChildIndex(labelTitle, 0);
        Controls.SetChildIndex(textBoxTitle, 0);
        Controls.SetChildIndex(labelMobile, 0);
        Controls.SetChildIndex(linkLabelLearnMore, 0);
        Controls.SetChildIndex(loadingPicture, 0);
        ((System.ComponentModel.ISupportInitialize)(loadingPicture)).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }
}
