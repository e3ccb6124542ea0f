using System;
using System.ComponentModel;
using Zaldaren;
using Zaldaren.Configuration;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Design.Publish;

public partial class LmsLrsTarget
{
    protected PanelEx panelOutputOptions;

    protected override int ControlOffset => 155;

    protected MetroButton buttonReporting;

    protected MetroComboBox comboBoxLMS;

    protected MetroLabel labelOptions;

    public LmsType Lms
    {
        get => (LmsType)(comboBoxLMS.SelectedEnum ?? LmsType.Scorm1_2);
        set
        {
            if (Lms != value)
            {
                comboBoxLMS.SelectedEnum = value;
                MakeDirty();
            }
        }
    }

    public override string LegacyAudioCompressionPrefix => "lms_";

    private bool updating;

    private MetroCheckBox checkBoxLrs;

    private MetroCheckBox checkBoxLms;
        
    private readonly IContainer components = null;

    protected override Zaldaren.Windows.Forms.Publishing.PublishFormat PublishFormatDefault => PublishConstants.DefaultPublishFormat;

    protected override bool UseMobilePlayerDefault => false;

    /// <summary>
    /// Designer support
    /// </summary>
    protected LmsLrsTarget()
    {
        this.InitializeComponent();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="LmsLrsTarget"/> class.
    /// </summary>
    protected LmsLrsTarget(Zaldaren.Windows.Forms.Publishing.IPublishTarget target) : base(target)
    {
        this.InitializeComponent();
        Name = AccessibleName = "LMSLRSTarget";

        if (!IDE.DesignMode)
        {
            comboBoxLMS.LoadEnum(typeof(LmsType));
            comboBoxLMS.SelectedEnum = LmsType.Scorm1_2;
            panelOutputOptions.Top = panelProperties.Bottom;
        }

        buttonReporting.Click += this.buttonReporting_Click;
        comboBoxLMS.SelectedIndexChanged += comboBoxLMS_SelectedIndexChanged;
        checkBoxLms.CheckedChanged += CheckBoxLms_CheckedChanged;
        checkBoxLrs.CheckedChanged += CheckBoxLrs_CheckedChanged;

        UpdateMobileUI();
    }
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LmsLrsTarget));
        panelOutputOptions = new Zaldaren.Windows.Forms.PanelEx();
        comboBoxLMS = new Zaldaren.Windows.Forms.Metro.MetroComboBox();
        checkBoxLrs = new Zaldaren.Windows.Forms.Metro.MetroCheckBox();
        checkBoxLms = new Zaldaren.Windows.Forms.Metro.MetroCheckBox();
        buttonReporting = new Zaldaren.Windows.Forms.Metro.MetroButton();
        labelOptions = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        panelOutputOptions.SuspendLayout();
        SuspendLayout();
        // 
        // labelMobile
        // 
        resources.ApplyResources(this.labelMobile, "labelMobile");
        // 
        // linkLabelLearnMore
        // 
        resources.ApplyResources(this.linkLabelLearnMore, "linkLabelLearnMore");
        // 
        // buttonMetadata
        // 
        resources.ApplyResources(this.buttonMetadata, "buttonMetadata");
        // 
        // textBoxDescription
        // 
        resources.ApplyResources(this.textBoxDescription, "textBoxDescription");
        // 
        // labelProperties
        // 
        resources.ApplyResources(this.labelProperties, "labelProperties");
        // 
        // textBoxFolder
        // 
        resources.ApplyResources(this.textBoxFolder, "textBoxFolder");
        // 
        // buttonBrowse
        // 
        resources.ApplyResources(this.buttonBrowse, "buttonBrowse");
        // 
        // panelProperties
        // 
        resources.ApplyResources(this.panelProperties, "panelProperties");
        // 
        // textBoxTitle
        // 
        resources.ApplyResources(this.textBoxTitle, "textBoxTitle");
        // 
        // progressBar
        // 
        resources.ApplyResources(this.progressBar, "progressBar");
        // 
        // labelProgress
        // 
        resources.ApplyResources(this.labelProgress, "labelProgress");
        // 
        // panelOutputOptions
        // 
        panelOutputOptions.Controls.Add(comboBoxLMS);
        panelOutputOptions.Controls.Add(checkBoxLrs);
        panelOutputOptions.Controls.Add(checkBoxLms);
        panelOutputOptions.Controls.Add(buttonReporting);
        panelOutputOptions.Controls.Add(labelOptions);
        resources.ApplyResources(panelOutputOptions, "panelOutputOptions");
        panelOutputOptions.Name = "panelOutputOptions";
        // 
        // comboBoxLMS
        // 
        resources.ApplyResources(comboBoxLMS, "comboBoxLMS");
        comboBoxLMS.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        comboBoxLMS.Name = "comboBoxLMS";
        // 
        // checkBoxLrs
        // 
        resources.ApplyResources(checkBoxLrs, "checkBoxLrs");
        checkBoxLrs.Name = "checkBoxLrs";
        checkBoxLrs.WordWrap = false;
        // 
        // checkBoxLms
        // 
        resources.ApplyResources(checkBoxLms, "checkBoxLms");
        checkBoxLms.Name = "checkBoxLms";
        checkBoxLms.WordWrap = false;
        // 
        // buttonReporting
        // 
        resources.ApplyResources(buttonReporting, "buttonReporting");
        buttonReporting.Name = "buttonReporting";
        // 
        // labelOptions
        // 
        resources.ApplyResources(labelOptions, "labelOptions");
        labelOptions.LabelType = Zaldaren.Windows.Forms.Metro.MetroLabelType.SubHeader;
        labelOptions.Name = "labelOptions";
        // 
        // LmsLrsTarget
        // 
        this.Controls.Add(panelOutputOptions);
        this.Name = "LmsLrsTarget";
        resources.ApplyResources(this, "$this");
        this.Controls.SetChildIndex(labelDescription, 0);
        this.Controls.SetChildIndex(textBoxDescription, 0);
        this.Controls.SetChildIndex(linkLabelLearnMore, 0);
        this.Controls.SetChildIndex(buttonMetadata, 0);
        this.Controls.SetChildIndex(labelTitle, 0);
        this.Controls.SetChildIndex(textBoxTitle, 0);
        this.Controls.SetChildIndex(labelLanguages, 0);
        this.Controls.SetChildIndex(comboBoxLanguages, 0);
        this.Controls.SetChildIndex(labelMobile, 0);
        this.Controls.SetChildIndex(labelProperties, 0);
        this.Controls.SetChildIndex(panelProperties, 0);
        this.Controls.SetChildIndex(labelLocation, 0);
        this.Controls.SetChildIndex(labelFolder, 0);
        this.Controls.SetChildIndex(textBoxFolder, 0);
        this.Controls.SetChildIndex(buttonBrowse, 0);
        this.Controls.SetChildIndex(labelProgress, 0);
        this.Controls.SetChildIndex(progressBar, 0);
        this.Controls.SetChildIndex(panelOutputOptions, 0);
        panelOutputOptions.ResumeLayout(false);
        panelOutputOptions.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }
    public virtual void ShowReportingUI()
    {
         
    }

    public override void GetState(Zaldaren.Doubles.Xml.IXmlTextWriter writer)
    {
        base.GetState(writer);
    }

    public override void SetState(string state)
    {
        if (state == null)
        {
            throw new ArgumentNullException(nameof(state));
        }

        updating = true;
        try
        {
            LmsLrsData data = ((LmsLrsTargetContext)Target).LmsData;
            Lms = data.Lms;
            checkBoxLms.Checked = data.ReportToLms;
            checkBoxLrs.Checked = data.LrsData.ReportToLrs;
            UpdateEnabledControls();
        }
        finally
        {
            updating = false;
        }
        base.SetState(state);
    }

    public override void UpdateParts()
    {
        base.UpdateParts();
        Zaldaren.Player.PlayerParts mask = Zaldaren.Player.PlayerParts.Lms | Zaldaren.Player.PlayerParts.Report |  Zaldaren.Player.PlayerParts.ItemsToCompleteCount |
                                             Zaldaren.Player.PlayerParts.ScormUseExerciseVersion | Zaldaren.Player.PlayerParts.Cmi5 |
                                             Zaldaren.Player.PlayerParts.TinCanPublishing; 
        
        if (this.Target is LmsLrsTargetContext c)
        {
            if (!c.LmsData.ReportToLms)
            {
                //remove the masked values
                c.Parts &= ~mask;
                return; 
            }

            c.Parts |= Zaldaren.Player.PlayerParts.Lms;
            
            switch (c.LmsData.Lms)
            {
                case LmsType.TinCan:
                    {
                        c.Parts |= Zaldaren.Player.PlayerParts.TinCanPublishing;
                        
                        //remove the SCORM specific parts and the Cmi5 specific parts
                        c.Parts &= ~(Zaldaren.Player.PlayerParts.ScormUseExerciseVersion | Zaldaren.Player.PlayerParts.Cmi5);
                        return;
                    }
                case LmsType.Cmi5:
                {
                    c.Parts |= Zaldaren.Player.PlayerParts.Cmi5; 
                    
                    //remove the SCORM specific parts, and the tin can specific parts
                    c.Parts &= ~(Zaldaren.Player.PlayerParts.Report | Zaldaren.Player.PlayerParts.ItemsToCompleteCount
                                                                      | Zaldaren.Player.PlayerParts.ScormUseExerciseVersion
                                                                      | Zaldaren.Player.PlayerParts.TinCanPublishing); 
                    return;
                }
                default:
                {
                    c.Parts |= Zaldaren.Player.PlayerParts.ScormUseExerciseVersion;
                        
                    //remove TinCan specific parts
                    c.Parts &= ~(Zaldaren.Player.PlayerParts.TinCanPublishing |  Zaldaren.Player.PlayerParts.Cmi5); 
                    return;
                }
            }
        }
    }
    
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    protected void MakeDirty()
    {
        // Don't mark as dirty if setting the state
        if (updating == false)
        {
            var provider = ProjectProvider.Current;
            provider.MakeDirty(false);
        }
    }

    protected virtual void UpdateUIFromData(ILmsData lmsData)
    {
        checkBoxLms.Checked = lmsData.ReportToLms;
        checkBoxLrs.Checked = lmsData.LrsData.ReportToLrs;
        UpdateEnabledControls();
    }

    private void UpdateEnabledControls()
    {
        comboBoxLMS.Enabled = this.checkBoxLms.Checked;
    }


    #region Controls


    private void buttonReporting_Click(object sender, EventArgs e)
    {
        this.ShowReportingUI();
    }

    private void comboBoxLMS_SelectedIndexChanged(object sender, EventArgs e)
    {
        LmsLrsData data = ((LmsLrsTargetContext)this.Target).LmsData;
        if (data != null)
        {
            data.Lms = Lms;
            MakeDirty();
            Properties.Reload();
        }
    }

    private void CheckBoxLrs_CheckedChanged(object sender, EventArgs e)
    {
        ((LmsLrsTargetContext)this.Target).LmsData.LrsData.ReportToLrs = this.checkBoxLrs.Checked;
    }

    private void CheckBoxLms_CheckedChanged(object sender, EventArgs e)
    {
        ((LmsLrsTargetContext)this.Target).LmsData.ReportToLms = this.checkBoxLms.Checked;
        UpdateEnabledControls();
    }

    #endregion

}
