/*
 * Runs a publish target panel that lays out the title, language, description and folder fields and
 * keeps them in step with the target's project metadata and publish targets. Activate fills these
 * fields from the target with an updating flag set, so the folder change handler does not write
 * the loaded values back. Later folder edits by the user go to PublishTargets.DefaultFolder, and a
 * different value also marks the project dirty. Validation rejects a multi-language project with
 * no languages; otherwise it picks the language output type. Audio settings XML comes from the
 * base or, when that is empty, from the project's publish settings.
 */
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;

using Zaldaren.Design.Localization.Internal.UI;
using Zaldaren.Design.Publish.ReachThreeSixty;
using Zaldaren.Runtime;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.Publishing;
using Zaldaren.Xml;

using Publishing = Zaldaren.Windows.Forms.Publishing;
using System;

namespace Zaldaren.Design.Publish;

public class PublishTarget : PublishFileTargetBase
{
    protected PublishTarget()
    {
        this.InitializeComponent();
    }

    protected PublishTarget(Publishing.IPublishTarget target)
       : base(target)
    {
        this.InitializeComponent();

        // The title box's button is shown only in multi-language projects.
        _ = this.textBoxTitle.ButtonVisible = ProjectProvider.Current.IsMultiLanguageProject;
    }

    #region Instance Methods

    /// <summary>
    /// Stacks the controls with fixed pixel gaps: the language combo 8 below the title, the radio
    /// buttons 12 and then 8 below it, the description 12 below the last visible control, and the
    /// folder 8 below the description. For example, a title bottom of 40 puts the combo top at 48.
    /// </summary>
    protected void UpdateLanguagesUI()
    {
        if (ProjectProvider.Current?.IsMultiLanguageProject ?? false)
        {
            _ = this.labelLanguages.Text = Zaldaren.Design.Properties.Resources.PublishLanguagesLabel;
            this.comboBoxLanguages.Top = this.textBoxTitle.Bottom + 8;
            this.comboBoxLanguages.Left = this.textBoxDescription.Left;

            this.radioButtonSinglePackage.Top = this.comboBoxLanguages.Bottom + 12;
            this.radioButtonSinglePackage.Left = this.comboBoxLanguages.Left;

            this.radioButtonMultiplePackages.Top = this.radioButtonSinglePackage.Bottom + 8;
            this.radioButtonMultiplePackages.Left = this.radioButtonSinglePackage.Left;

            // The description goes below the radio buttons only when they stay visible; otherwise
            // it follows the combo directly.
            if (this.SupportsCombiningLanguagesIntoSinglePackage)
                this.textBoxDescription.Top = this.radioButtonMultiplePackages.Bottom + 12;
            else
                this.textBoxDescription.Top = this.comboBoxLanguages.Bottom + 12;

            this.textBoxFolder.Top = this.textBoxDescription.Bottom + 8;
            this.buttonBrowse.Top = this.textBoxFolder.Top;

            this.labelLanguages.Left = this.labelTitle.Left;
            this.CenterLabelOnControl(this.labelLanguages, this.comboBoxLanguages);
            this.labelDescription.Top = this.textBoxDescription.Top + 4;
            this.CenterLabelOnControl(this.labelFolder, this.textBoxFolder);

            this.comboBoxLanguages.Anchor = this.textBoxDescription.Anchor;
            this.comboBoxLanguages.Width = this.textBoxDescription.Width;

            if (this.SupportsCombiningLanguagesIntoSinglePackage)
            {
                this.radioButtonSinglePackage.Anchor = this.textBoxDescription.Anchor;
                this.radioButtonSinglePackage.Width = this.textBoxDescription.Width;

                this.radioButtonMultiplePackages.Anchor = this.textBoxDescription.Anchor;
                this.radioButtonMultiplePackages.Width = this.textBoxDescription.Width;
            }
            else
            {
                this.radioButtonSinglePackage.Hide();
                this.radioButtonMultiplePackages.Hide();
            }
        }
        else
        {
            this.labelLanguages.Hide();
            this.comboBoxLanguages.Hide();
            this.radioButtonSinglePackage.Hide();
            this.radioButtonMultiplePackages.Hide();
        }

        // Both branches reach this step, so the properties section always sits 16 below the folder
        // box, wherever that box ended up.
        this.labelProperties.Top = this.textBoxFolder.Bottom + 16;
        this.panelProperties.Top = this.labelProperties.Bottom + 4;
    }

    #endregion Instance Methods

    #region Control Event Handlers

    protected override void OnValidating(CancelEventArgs e)
    {
        base.OnValidating(e);

        // Setting Cancel keeps focus on this control, so the user must pick at least one language
        // before leaving it.
        if ((ProjectProvider.Current?.IsMultiLanguageProject ?? false) && !this.Languages.Any())
        {
            _ = MessageBoxEx.ShowWarning(this.ParentForm, Zaldaren.Design.Properties.Resources.PublishMissingLanguages);
            this.ShowLanguages();
            e.Cancel = true;
        }
        else
        {
            // The output is combined only when combining is supported, more than one language is
            // chosen, and single package is checked. One language with single package checked
            // still gives separate folders.
            this.LanguageOutputType = this.SupportsCombiningLanguagesIntoSinglePackage && this.Languages.Count > 1 && this.radioButtonSinglePackage.Checked
               ? LanguageOutputType.CombinedIntoOneFolder
               : LanguageOutputType.SeparatedIntoIndividualFolders;
        }
    }

    #endregion Control Event Handlers

    #region IPublishTarget Members

    protected override void LanguagesChanged()
    {
        this.LoadLanguages();
    }

    private void LoadLanguages()
    {
        // The combo is refilled first, so UpdatePackageControls works from the current language
        // list.
        this.comboBoxLanguages.AddLanguages(ProjectProvider.Current.Languages, this);
        this.UpdatePackageControls();
    }

    public override void SetState(string state)
    {
        base.SetState(state);

        // Languages are reloaded only for multi-language projects, and only after the base has
        // applied the state.
        if (ProjectProvider.Current?.IsMultiLanguageProject ?? false)
            this.LoadLanguages();
    }

    #endregion IPublishTarget Members

    #region Windows Forms Designer

    private readonly System.ComponentModel.IContainer components;

    protected override void Dispose(bool disposing)
    {
        if (disposing && (this.components != null))
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        var resources = new System.ComponentModel.ComponentResourceManager(typeof(PublishTarget));
        this.buttonMetadata = new MetroToolButton();
        this.labelDescription = new MetroLabel();
        this.textBoxDescription = new MetroTextBox();
        this.SuspendLayout();
        // 
        // labelLocation
        // 
        resources.ApplyResources(this.labelLocation, "labelLocation");
        // 
        // labelProperties
        // 
        resources.ApplyResources(this.labelProperties, "labelProperties");
        // 
        // labelFolder
        // 
        resources.ApplyResources(this.labelFolder, "labelFolder");
        // 
        // textBoxFolder
        // 
        resources.ApplyResources(this.textBoxFolder, "textBoxFolder");
        this.textBoxFolder.TextChanged += this.textBoxFolder_TextChanged;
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
        // labelTitle
        // 
        resources.ApplyResources(this.labelTitle, "labelTitle");
        // 
        // progressBar
        // 
        resources.ApplyResources(this.progressBar, "progressBar");
        // 
        // labelProgress
        // 
        resources.ApplyResources(this.labelProgress, "labelProgress");
        // 
        // buttonMetadata
        // 
        resources.ApplyResources(this.buttonMetadata, "buttonMetadata");
        this.buttonMetadata.Name = "buttonMetadata";
        this.buttonMetadata.Click += this.buttonMetadata_Click;
        // 
        // labelDescription
        // 
        resources.ApplyResources(this.labelDescription, "labelDescription");
        this.labelDescription.Name = "labelDescription";
        // 
        // textBoxDescription
        // 
        this.textBoxDescription.AcceptsReturn = true;
        resources.ApplyResources(this.textBoxDescription, "textBoxDescription");
        this.textBoxDescription.Name = "textBoxDescription";
        this.textBoxDescription.TextChanged += this.textBoxDescription_TextChanged;
        // 
        // PublishTarget
        // 
        this.Controls.Add(this.textBoxDescription);
        this.Controls.Add(this.labelDescription);
        this.Controls.Add(this.buttonMetadata);
        this.Name = "PublishTarget";
        resources.ApplyResources(this, "$this");
        this.Controls.SetChildIndex(this.labelProgress, 0);
        this.Controls.SetChildIndex(this.labelLocation, 0);
        this.Controls.SetChildIndex(this.labelProperties, 0);
        this.Controls.SetChildIndex(this.panelProperties, 0);
        this.Controls.SetChildIndex(this.progressBar, 0);
        this.Controls.SetChildIndex(this.labelTitle, 0);
        this.Controls.SetChildIndex(this.textBoxTitle, 0);
        this.Controls.SetChildIndex(this.buttonMetadata, 0);
        this.Controls.SetChildIndex(this.labelDescription, 0);
        this.Controls.SetChildIndex(this.textBoxDescription, 0);
        this.Controls.SetChildIndex(this.labelFolder, 0);
        this.Controls.SetChildIndex(this.textBoxFolder, 0);
        this.Controls.SetChildIndex(this.buttonBrowse, 0);
        this.ResumeLayout(false);
        this.PerformLayout();

    }
    protected Zaldaren.Windows.Forms.Metro.MetroToolButton buttonMetadata;
    protected Zaldaren.Windows.Forms.Metro.MetroLabel labelDescription;
    protected Zaldaren.Windows.Forms.Metro.MetroTextBox textBoxDescription;

    #endregion Windows Forms Designer

    #region BaseTarget Members

    public override string AudioSettingsXml
    {
        // The getter adjusts the XML for the current project. The setter first normalises the
        // prefix with EnsureGlobalCompressionPrefix and then stores the result in the base.
        get => PublishSetting.GetAdjustedPublishCompressionXml(this.GetAudioSettingsXml(), ProjectProvider.Current);
        set
        {
            var document = PublishSetting.EnsureGlobalCompressionPrefix(value.XmlAsDocument());
            base.AudioSettingsXml = document.OuterXml;
        }
    }

    private string GetAudioSettingsXml()
    {
        var value = base.AudioSettingsXml;
        // When the base holds no value, the settings are extracted from the project's publish
        // settings using the legacy prefix.
        if (!string.IsNullOrEmpty(value))
            return value;
        return PublishSetting.ExtractPublishCompressionXmlFromPublishSettings(
           ProjectProvider.Current.PublishSettings,
           this.LegacyAudioCompressionPrefix);
    }
    #endregion BaseTarget Members

    #region PublishTargetBase Members

    private bool updating;

    /// <summary>
    /// Handlers check this so they ignore changes made while either the base or Activate is
    /// loading.
    /// </summary>
    protected override bool Updating => base.Updating || this.updating;

    public override void Activate()
    {
        if (Zaldaren.Configuration.IDE.DesignMode)
            return;

        if (this.Target is null or { PublishTargets: null })
            return;

        // The flag is raised before any field is assigned, so textBoxFolder_TextChanged skips the
        // load. The finally clears it even if a load step throws.
        this.updating = true;
        try
        {
            this.UpdateTitle(this.Target.ProjectMetadata.Title);
            this.UpdateLanguageOutputType(this.Target.PublishTargets.LanguageOutputType);
            this.textBoxDescription.Text = this.Target.ProjectMetadata.Description;
            this.Folder = this.Target.PublishTargets.DefaultFolder;
            this.Properties.Reload();
        }
        finally
        {
            this.updating = false;
        }
    }

    public override void UpdateTitle(string value)
    {
        if (this.textBoxTitle is not null)
            this.textBoxTitle.Text = value;
    }

    private void textBoxFolder_TextChanged(object sender, EventArgs e)
    {
        if (this.Updating || Zaldaren.Configuration.IDE.DesignMode)
            return;

        if (this.Target is null or { PublishTargets: null })
            return;

        // The comparison is ordinal, so even a change in letter case marks the project dirty and
        // switches to the modern folder name.
        if (string.CompareOrdinal(this.Target.PublishTargets.DefaultFolder, this.Folder) != 0)
        {
            var project = ProjectProvider.Current;
            project.UseModernOutputFolderName = true;
            project.MakeDirty(false);
        }

        // The folder is assigned even when it is unchanged; in that case the assignment writes
        // back the same value.
        this.Target.PublishTargets.DefaultFolder = this.Folder;
    }

    private void buttonMetadata_Click(object sender, EventArgs e)
    {
        // The title and description are refreshed only when Metadata.Show returns true.
        if (Metadata.Show(this.Target.ProjectMetadata))
        {
            this.UpdateTitle(this.Target.ProjectMetadata.Title);
            this.textBoxDescription.Text = this.Target.ProjectMetadata.Description;
        }
    }

    /// <summary>
    /// This handler does not check Updating, so the description assigned in Activate is also
    /// written back to the metadata.
    /// </summary>
    private void textBoxDescription_TextChanged(object sender, EventArgs e) => this.Target.ProjectMetadata.Description = this.textBoxDescription.Text;

    #endregion PublishTargetBase Members

    #region INeedMultiLanguageOptions Members

    protected override void EditProjectTitleTranslations()
    {
        var project = ProjectProvider.Current;
        var mainPlayer = project.PlayerData;

        var projectLanguages = new List<ILanguage>(project.Languages);
        var mainLanguage = project.Languages.PrimaryLanguage;
        // The primary language is added if missing, so that the lookup of
        // currentTranslations[mainLanguage] after the dialog finds its key.
        if (!projectLanguages.Contains(mainLanguage))
            projectLanguages.Add(mainLanguage);

        var currentTranslations = projectLanguages.ToDictionary(language => language, language => mainPlayer.GetTitleForLanguage(language, true));

        if (AddTranslationsDialog.ShowAddTranslationsDialog(Zaldaren.Design.Properties.Resources.TranslateProjectTitle, currentTranslations))
        {
            // The title box shows the primary language's entry, and every entry, including
            // unchanged ones, is written back to the player data.
            this.textBoxTitle.Text = currentTranslations[mainLanguage];
            foreach (var kvp in currentTranslations)
                mainPlayer.SetTitleForLanguage(kvp.Key, kvp.Value, true);

            _ = this.textBoxTitle.Focus();
        }
    }

    #endregion INeedMultiLanguageOptions Members
}
