using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.Publishing;

namespace Zaldaren.Design.Publish;

/// <summary>
/// Publish panel for targets that write into a folder: the title (with a button for its
/// translations), the output folder with a browse button, the languages to publish with the
/// single/multiple package choice, and the properties panel under a "Properties" heading.
/// </summary>
[ToolboxItem(false)]
public class PublishFileTargetBase : PublishTargetBase
{
    protected MetroLabel labelLocation;
    protected MetroLabel labelTitle;
    protected MetroButtonTextBox textBoxTitle;
    protected MetroLabel labelLanguages;
    protected LanguageComboBox comboBoxLanguages;
    protected MetroRadioButton radioButtonSinglePackage;
    protected MetroRadioButton radioButtonMultiplePackages;
    protected MetroLabel labelFolder;
    protected MetroTextBox textBoxFolder;
    protected MetroButton buttonBrowse;
    protected MetroLabel labelProperties;
    protected Panel panelProperties;

    protected PublishFileTargetBase()
    {
        InitializeComponent();
    }

    protected PublishFileTargetBase(IPublishTarget target)
        : base(target)
    {
        InitializeComponent();

        // The properties panel made by the base goes into this panel's properties area.
        if (Properties != null)
        {
            Properties.Dock = DockStyle.Fill;
            panelProperties.Controls.Add(Properties);
        }
    }

    /// <summary>
    /// The output folder is the folder box's text.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override string Folder
    {
        get => textBoxFolder.Text;
        set => textBoxFolder.Text = value ?? string.Empty;
    }

    /// <summary>
    /// Opens the dialog that edits the project title's translations (multi-language projects).
    /// </summary>
    protected virtual void EditProjectTitleTranslations()
    {
    }

    /// <summary>
    /// Checks the package radio button that matches the output type.
    /// </summary>
    protected void UpdateLanguageOutputType(LanguageOutputType languageOutputType)
    {
        LanguageOutputType = languageOutputType;
        radioButtonSinglePackage.Checked = languageOutputType == LanguageOutputType.CombinedIntoOneFolder;
        radioButtonMultiplePackages.Checked = !radioButtonSinglePackage.Checked;
    }

    /// <summary>
    /// The package choice is offered only when the target can combine languages and more than
    /// one language is chosen.
    /// </summary>
    protected void UpdatePackageControls()
    {
        var show = SupportsCombiningLanguagesIntoSinglePackage && comboBoxLanguages.SelectedLanguages.Count > 1;
        radioButtonSinglePackage.Visible = show;
        radioButtonMultiplePackages.Visible = show;
    }

    /// <summary>
    /// Puts the focus on the language list and opens it.
    /// </summary>
    protected void ShowLanguages()
    {
        comboBoxLanguages.Focus();
        comboBoxLanguages.DroppedDown = true;
    }

    protected override void LanguagesChanged()
    {
        base.LanguagesChanged();
        UpdatePackageControls();
    }

    private void textBoxTitle_TextChanged(object sender, EventArgs e)
    {
        if (Updating || Target?.PublishTargets == null)
            return;

        Target.PublishTargets.Title = textBoxTitle.Text;
    }

    private void buttonBrowse_Click(object sender, EventArgs e)
    {
        using var dialog = new FolderBrowserDialog { SelectedPath = Folder, ShowNewFolderButton = true };
        if (dialog.ShowDialog(FindForm()) == DialogResult.OK)
            Folder = dialog.SelectedPath;
    }

    private void radioButtonPackage_CheckedChanged(object sender, EventArgs e)
    {
        if (!((RadioButton)sender).Checked)
            return;

        LanguageOutputType = radioButtonSinglePackage.Checked
            ? LanguageOutputType.CombinedIntoOneFolder
            : LanguageOutputType.SeparatedIntoIndividualFolders;
    }

    private void InitializeComponent()
    {
        labelLocation = new MetroLabel();
        labelTitle = new MetroLabel();
        textBoxTitle = new MetroButtonTextBox();
        labelLanguages = new MetroLabel();
        comboBoxLanguages = new LanguageComboBox();
        radioButtonSinglePackage = new MetroRadioButton();
        radioButtonMultiplePackages = new MetroRadioButton();
        labelFolder = new MetroLabel();
        textBoxFolder = new MetroTextBox();
        buttonBrowse = new MetroButton();
        labelProperties = new MetroLabel();
        panelProperties = new Panel();
        SuspendLayout();

        labelLocation.Name = "labelLocation";
        labelLocation.Text = "Location";
        labelLocation.LabelType = MetroLabelType.Header;
        labelLocation.Location = new Point(28, 16);
        labelLocation.Size = new Size(300, 24);

        labelTitle.Name = "labelTitle";
        labelTitle.Text = "Title:";
        labelTitle.Location = new Point(28, 56);
        labelTitle.Size = new Size(100, 20);

        textBoxTitle.Name = "textBoxTitle";
        textBoxTitle.Location = new Point(136, 52);
        textBoxTitle.Size = new Size(400, 30);
        textBoxTitle.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        textBoxTitle.TextChanged += textBoxTitle_TextChanged;
        textBoxTitle.ButtonClick += (sender, e) => EditProjectTitleTranslations();

        labelLanguages.Name = "labelLanguages";
        labelLanguages.Text = "Languages:";
        labelLanguages.Location = new Point(28, 96);
        labelLanguages.Size = new Size(100, 20);
        labelLanguages.Visible = false;

        comboBoxLanguages.Name = "comboBoxLanguages";
        comboBoxLanguages.Location = new Point(136, 92);
        comboBoxLanguages.Size = new Size(400, 30);
        comboBoxLanguages.Visible = false;

        radioButtonSinglePackage.Name = "radioButtonSinglePackage";
        radioButtonSinglePackage.Text = "Publish all languages in one package";
        radioButtonSinglePackage.Location = new Point(136, 128);
        radioButtonSinglePackage.Size = new Size(400, 24);
        radioButtonSinglePackage.Checked = true;
        radioButtonSinglePackage.Visible = false;
        radioButtonSinglePackage.CheckedChanged += radioButtonPackage_CheckedChanged;

        radioButtonMultiplePackages.Name = "radioButtonMultiplePackages";
        radioButtonMultiplePackages.Text = "Publish each language in its own package";
        radioButtonMultiplePackages.Location = new Point(136, 156);
        radioButtonMultiplePackages.Size = new Size(400, 24);
        radioButtonMultiplePackages.Visible = false;
        radioButtonMultiplePackages.CheckedChanged += radioButtonPackage_CheckedChanged;

        labelFolder.Name = "labelFolder";
        labelFolder.Text = "Folder:";
        labelFolder.Location = new Point(28, 136);
        labelFolder.Size = new Size(100, 20);

        textBoxFolder.Name = "textBoxFolder";
        textBoxFolder.Location = new Point(136, 132);
        textBoxFolder.Size = new Size(364, 30);
        textBoxFolder.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

        buttonBrowse.Name = "buttonBrowse";
        buttonBrowse.Text = "...";
        buttonBrowse.Location = new Point(506, 132);
        buttonBrowse.Size = new Size(30, 30);
        buttonBrowse.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        buttonBrowse.Click += buttonBrowse_Click;

        labelProperties.Name = "labelProperties";
        labelProperties.Text = "Properties";
        labelProperties.LabelType = MetroLabelType.Header;
        labelProperties.Location = new Point(28, 180);
        labelProperties.Size = new Size(300, 24);

        panelProperties.Name = "panelProperties";
        panelProperties.Location = new Point(28, 208);
        panelProperties.Size = new Size(508, 200);
        panelProperties.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

        Controls.Add(labelLocation);
        Controls.Add(labelTitle);
        Controls.Add(textBoxTitle);
        Controls.Add(labelLanguages);
        Controls.Add(comboBoxLanguages);
        Controls.Add(radioButtonSinglePackage);
        Controls.Add(radioButtonMultiplePackages);
        Controls.Add(labelFolder);
        Controls.Add(textBoxFolder);
        Controls.Add(buttonBrowse);
        Controls.Add(labelProperties);
        Controls.Add(panelProperties);
        Name = "PublishFileTargetBase";
        ResumeLayout(false);
    }
}
