using System.Drawing;
using System.ComponentModel;

using Zaldaren.Design.Properties;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.Publishing;
using System;
using System.Windows.Forms;

namespace Zaldaren.Design.Publish.ReachThreeSixty;

using Resources = Zaldaren.Design.Properties.Resources;

public abstract class Target : SwfTarget
{
    protected PanelEx panelOutputOptions;
    protected MetroButton buttonReporting;
    private PanelEx labelLastVersion;
    private MetroLabel labelVersion;
    private MetroLabel labelCourseOptions;
    private CourseOptionsControl panelCourseOptionsControl;
    private readonly IContainer components;

    public abstract void ShowReportingUI();

    /// <summary>
    /// Throws InvalidCastException if the base target is not a TargetContext.
    /// </summary>
    private TargetContext Context
    {
        get
        {
            return (TargetContext)Target;
        }
    }

    /// <summary>
    /// Always SCORM 2004, whatever the shown settings.
    /// </summary>
    public LmsType Lms
    {
        get
        {
            return LmsType.Scorm2004;
        }
    }

    public override string LegacyAudioCompressionPrefix
    {
        get
        {
            return "lms_";
        }
    }

    protected override PublishFormat PublishFormatDefault
    {
        get
        {
            return PublishFormat.Swf;
        }
    }

    protected override bool UseMobilePlayerDefault
    {
        get
        {
            return false;
        }
    }

    protected Target()
    {
        InitializeComponent();
    }

    protected Target(IPublishTarget target) : base(target)
    {
        InitializeComponent();

        // The constructor taking a target hides the folder and mobile controls; the parameterless
        // one does not.
        Name = AccessibleName = "ReachTarget";

        HideDestinationFolderControls();
        HideMobileControls();

        buttonReporting.Click += buttonReporting_Click;
        // Unhooked in Dispose so a disposed screen is not kept alive or updated by the context.
        Context.Updated += OnContextUpdated;

        labelLastVersion.Paint += LabelLastVersionPaint;
    }

    private void LabelLastVersionPaint(object sender, PaintEventArgs e)
    {
        Rectangle rectangle = labelLastVersion.ClientRectangle;
        // Shrunk by one pixel so DrawRectangle's right and bottom edges fall inside the client
        // area.
        rectangle.Width--;
        rectangle.Height--;

        using SolidBrush background = new(labelLastVersion.BackColor);
        e.Graphics.FillRectangle(background, rectangle);

        using Pen pen = new(MetroTheme.ColorTable.TextBoxBorderColor);
        e.Graphics.DrawRectangle(pen, rectangle);

        // Text is inset 12 pixels on each side of the border.
        rectangle.Inflate(-12, 0);

        TextRenderer.DrawText(e.Graphics, labelLastVersion.Text, labelTitle.Font, rectangle, labelTitle.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
    }

    /// <summary>
    /// Context updates may come from another thread, so the layout is marshalled to the UI thread.
    /// </summary>
    private void OnContextUpdated(object o, EventArgs eventArgs)
    {
        // Invoke needs a window handle; before it exists or after disposal there is nothing to
        // update.
        if (!IsHandleCreated || IsDisposed)
        {
            return;
        }

        try
        {
            Invoke(UpdateControls);
        }
        catch (ObjectDisposedException)
        {
            // Ignore.
            return;
        }
    }

    private void InitializeComponent()
    {
        ComponentResourceManager resources = new(typeof(Target));

        panelOutputOptions = new PanelEx();
        buttonReporting = new MetroButton();

        labelVersion = new MetroLabel();
        labelLastVersion = new PanelEx();

        panelCourseOptionsControl = new CourseOptionsControl();
        labelCourseOptions = new MetroLabel();

        panelOutputOptions.SuspendLayout();
        SuspendLayout();

        resources.ApplyResources(labelMobile, "labelMobile");
        resources.ApplyResources(linkLabelLearnMore, "linkLabelLearnMore");
        resources.ApplyResources(buttonMetadata, "buttonMetadata");
        resources.ApplyResources(labelDescription, "labelDescription");
        resources.ApplyResources(textBoxDescription, "textBoxDescription");
        resources.ApplyResources(labelLocation, "labelLocation");
        resources.ApplyResources(labelProperties, "labelProperties");
        resources.ApplyResources(labelFolder, "labelFolder");
        resources.ApplyResources(textBoxFolder, "textBoxFolder");
        resources.ApplyResources(buttonBrowse, "buttonBrowse");
        resources.ApplyResources(panelProperties, "panelProperties");
        resources.ApplyResources(textBoxTitle, "textBoxTitle");
        resources.ApplyResources(labelTitle, "labelTitle");
        resources.ApplyResources(progressBar, "progressBar");
        resources.ApplyResources(labelProgress, "labelProgress");

        panelOutputOptions.Controls.Add(buttonReporting);
        resources.ApplyResources(panelOutputOptions, "panelOutputOptions");
        panelOutputOptions.Name = "panelOutputOptions";

        resources.ApplyResources(buttonReporting, "buttonReporting");
        buttonReporting.Name = "buttonReporting";

        resources.ApplyResources(labelVersion, "labelVersion");
        labelVersion.LabelType = MetroLabelType.Header2;
        labelVersion.Name = "labelVersion";

        resources.ApplyResources(labelLastVersion, "labelLastVersion");
        labelLastVersion.Name = "labelLastVersion";
        labelLastVersion.BackColor = Color.FromArgb(245, 245, 245);
        labelLastVersion.BorderStyle = BorderStyle.None;

        panelCourseOptionsControl.AllowHitTest = true;
        resources.ApplyResources(panelCourseOptionsControl, "panelCourseOptionsControl");
        panelCourseOptionsControl.Name = "panelCourseOptionsControl";

        resources.ApplyResources(labelCourseOptions, "labelCourseOptions");
        labelCourseOptions.LabelType = MetroLabelType.Header2;
        labelCourseOptions.Name = "labelCourseOptions";

        BackColor = Color.Transparent;

        Controls.Add(labelCourseOptions);
        Controls.Add(panelCourseOptionsControl);
        Controls.Add(labelLastVersion);
        Controls.Add(labelVersion);
        Controls.Add(panelOutputOptions);
        resources.ApplyResources(this, "$this");
        Name = "Target";
        Controls.SetChildIndex(labelLocation, 0);
        Controls.SetChildIndex(labelFolder, 0);
        Controls.SetChildIndex(textBoxFolder, 0);
        Controls.SetChildIndex(labelDescription, 0);
        Controls.SetChildIndex(textBoxDescription, 0);
        Controls.SetChildIndex(linkLabelLearnMore, 0);
        Controls.SetChildIndex(buttonMetadata, 0);
        Controls.SetChildIndex(labelTitle, 0);
        Controls.SetChildIndex(textBoxTitle, 0);
        Controls.SetChildIndex(labelMobile, 0);
        Controls.SetChildIndex(labelProperties, 0);
        Controls.SetChildIndex(panelProperties, 0);
        Controls.SetChildIndex(buttonBrowse, 0);
        Controls.SetChildIndex(labelProgress, 0);
        Controls.SetChildIndex(progressBar, 0);
        Controls.SetChildIndex(panelOutputOptions, 0);
        Controls.SetChildIndex(labelVersion, 0);
        Controls.SetChildIndex(labelLastVersion, 0);
        Controls.SetChildIndex(panelCourseOptionsControl, 0);
        Controls.SetChildIndex(labelCourseOptions, 0);
        panelOutputOptions.ResumeLayout(false);
        panelOutputOptions.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }

    /// <summary>
    /// Course options take the saved Reach data before the base state is applied.
    /// </summary>
    public override void SetState(string state)
    {
        if (Target is TargetContext target)
        {
            panelCourseOptionsControl.Initialize(target.ReachData);
        }

        base.SetState(state);
    }

    public override void UpdateParts()
    {
        base.UpdateParts();
        if (Target is TargetContext target)
        {
            // Always includes the quiz part and drops the questions part for this target.
            target.Parts |= Zaldaren.Player.PlayerParts.Quiz;
            target.Parts &= ~Zaldaren.Player.PlayerParts.Questions;
        }
    }

    public override void DisableUi()
    {
        base.DisableUi();

        // Disabled UI always shows the new version prompt, even when a previous version exists.
        labelLastVersion.Text = Resources.SubmitANewVersion;

        panelCourseOptionsControl.DisableUi();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            components?.Dispose();
            Context.Updated -= OnContextUpdated;
        }

        base.Dispose(disposing);
    }

    protected void MakeDirty()
    {
        ProjectProvider.Current.MakeDirty(false);
    }

    /// <summary>
    /// Stacks controls top to bottom, so each Top reads the previous control's Bottom and the order
    /// must stay.
    /// </summary>
    private void UpdateControls()
    {
        if (Target is not TargetContext target || IsDisposed)
        {
            return;
        }

        // No last version means nothing has been submitted yet.
        bool isFirstVersion = target.LastVersion == null;

        labelLastVersion.Text = isFirstVersion ? Resources.SubmitANewVersion : string.Format(Resources.LastSubmittedOnFormatString, target.LastVersion.SubmittedAt.ToLocalTime(), target.LastVersion.SubmittedAt.ToLocalTime());

        labelLocation.Hide();

        labelLastVersion.Left = labelTitle.Left + 3;
        labelLastVersion.Width = textBoxDescription.Right - labelLastVersion.Left;

        textBoxTitle.Top = labelLastVersion.Bottom + 12;
        CenterLabelOnControl(labelTitle, textBoxTitle);

        buttonMetadata.Top = textBoxTitle.Top;

        if (ProjectProvider.Current?.IsMultiLanguageProject ?? false)
        {
            comboBoxLanguages.Top = textBoxTitle.Bottom + 8;
            comboBoxLanguages.Width = textBoxDescription.Width;
            CenterLabelOnControl(labelLanguages, comboBoxLanguages);

            radioButtonSinglePackage.Top = comboBoxLanguages.Bottom + 12;
            radioButtonMultiplePackages.Top = radioButtonSinglePackage.Bottom + 8;

            // Package choice radios sit between languages and description only when combining
            // languages is supported.
            if (SupportsCombiningLanguagesIntoSinglePackage)
            {
                textBoxDescription.Top = radioButtonMultiplePackages.Bottom + 10;
            }
            else
            {
                textBoxDescription.Top = comboBoxLanguages.Bottom + 10;
            }
        }
        else
        {
            textBoxDescription.Top = textBoxTitle.Bottom + 8;
        }

        labelDescription.Top = textBoxDescription.Top;

        labelProperties.Top = textBoxDescription.Bottom + 13;
        panelProperties.Top = labelProperties.Bottom;

        labelCourseOptions.Top = panelProperties.Bottom;
        panelCourseOptionsControl.Top = labelCourseOptions.Bottom;
        panelCourseOptionsControl.UpdateControls();
        // Admins are loaded after the options layout on every context update.
        panelCourseOptionsControl.InitializeAdmins();

        panelOutputOptions.Top = panelCourseOptionsControl.Bottom;

        buttonReporting.Top = 5;
    }

    private void HideDestinationFolderControls()
    {
        labelFolder.Hide();
        textBoxFolder.Hide();
        buttonBrowse.Hide();
    }

    private void HideMobileControls()
    {
        labelMobile.Hide();
        linkLabelLearnMore.Hide();
    }

    private void buttonReporting_Click(object sender, EventArgs e)
    {
        ShowReportingUI();
    }
}
