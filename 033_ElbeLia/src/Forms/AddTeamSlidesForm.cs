/*
 * Runs a modal dialog for adding team slides, where the user either creates a new template (name
 * plus folder) or replaces an existing template. The constructor builds the controls, sets their
 * localized texts and limits name and folder input to 255 characters. ShowDialog(owner, viewModel)
 * binds each control to its view model item, keeps the OK button enabled only while the view model
 * reports it is valid, and then shows the form modally. InitializeComponent lays the controls out
 * at fixed positions above the inherited bottom panel.
 */
using System.Reactive.Linq;
using System.Windows.Forms;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using ElbeLia.TeamSlides;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren;

namespace ElbeLia.Forms
{
    internal sealed class AddTeamSlidesForm : BaseDialogForm, IAddTeamSlidesView
    {
        private System.ComponentModel.IContainer components;
        private Zaldaren.Windows.Forms.Metro.MetroLabel labelAdd;
        private Zaldaren.Windows.Forms.Metro.MetroLabel labelFolder;
        private Zaldaren.Windows.Forms.View.RadioButton radioButtonCreateNewTemplate;
        private Zaldaren.Windows.Forms.View.RadioButton radioButtonReplaceExistingTemplate;
        private Zaldaren.Windows.Forms.View.TextBox textBoxTemplateName;
        private Zaldaren.Windows.Forms.View.ComboBox comboBoxExistingTemplates;
        private Zaldaren.Windows.Forms.View.ComboBox comboBoxFolders;

        /// <summary>
        /// Identifies this dialog's help content, which the help link enabled in
        /// InitializeComponent (ShowHelpLink) relies on.
        /// </summary>
        protected override InProductContentId? InProductContentId => Zaldaren.InProductContentId.AddTeamSlidesForm;

        public AddTeamSlidesForm()
        {
            InitializeComponent();

            //Text
            Text = @Resources.AddTeamSlides;
            labelAdd.Text = @Resources.AddTeamSlides;
            labelFolder.Text = @Resources.AndFolder;
            okButton.Text = @Resources.Add;

            //Restrict length
            textBoxTemplateName.MaxLength = 255;
            // Folders is an editable combo box, so this limit applies to typed folder names; the
            // existing templates box is a drop-down list and takes no typed text.
            comboBoxFolders.MaxLength = 255;            
        }

        public DialogResult ShowDialog(IWin32Window owner, IAddTeamSlidesViewModel viewModel)
        {
            // Bindings are set on each call, before the form is shown, so the controls open with
            // the view model's current state.
            radioButtonCreateNewTemplate.Initialize(viewModel.CreateNewTemplateRadioButton);
            textBoxTemplateName.Initialize(viewModel.NewTemplateNameTextBox);
            comboBoxFolders.Initialize(viewModel.ExistingTeamSlidesFoldersComboBox);

            radioButtonReplaceExistingTemplate.Initialize(viewModel.ReplaceExistingTemplateRadioButton);
            comboBoxExistingTemplates.Initialize(viewModel.ExistingTeamSlidesTemplatesComboBox);

            // Set once up front because IsValidChanged only reports later changes.
            okButton.Enabled = viewModel.IsValid;
            viewModel.IsValidChanged += (_,__) => okButton.Enabled = viewModel.IsValid;

            return ShowDialog(owner);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddTeamSlidesForm));
            this.labelAdd = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.labelFolder = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.radioButtonCreateNewTemplate = new Zaldaren.Windows.Forms.View.RadioButton();
            this.radioButtonReplaceExistingTemplate = new Zaldaren.Windows.Forms.View.RadioButton();
            this.textBoxTemplateName = new Zaldaren.Windows.Forms.View.TextBox();
            this.comboBoxExistingTemplates = new Zaldaren.Windows.Forms.View.ComboBox();
            this.comboBoxFolders = new Zaldaren.Windows.Forms.View.ComboBox();
            this.bottomPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // bottomPanel
            // 
            resources.ApplyResources(this.bottomPanel, "bottomPanel");
            this.bottomPanel.Location = new System.Drawing.Point(0, 264);
            this.bottomPanel.Size = new System.Drawing.Size(386, 69);
            this.bottomPanel.TabIndex = 7;
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.Location = new System.Drawing.Point(293, 18);
            this.cancelButton.TabIndex = 8;
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.TabIndex = 7;
            // 
            // learnMoreLabel
            // 
            resources.ApplyResources(this.learnMoreLabel, "learnMoreLabel");
            this.learnMoreLabel.TabIndex = 6;
            // 
            // labelAdd
            // 
            resources.ApplyResources(this.labelAdd, "labelAdd");
            this.labelAdd.AutoSize = true;
            this.labelAdd.LabelType = Zaldaren.Windows.Forms.Metro.MetroLabelType.Subtitle;
            this.labelAdd.Location = new System.Drawing.Point(14, 12);
            this.labelAdd.Name = "labelAdd";
            this.labelAdd.Size = new System.Drawing.Size(0, 19);
            this.labelAdd.TabIndex = 0;
            // 
            // labelFolder
            // 
            resources.ApplyResources(this.labelFolder, "labelFolder");
            this.labelFolder.AutoSize = true;
            this.labelFolder.Location = new System.Drawing.Point(42, 111);
            this.labelFolder.Name = "labelFolder";
            this.labelFolder.Size = new System.Drawing.Size(0, 17);
            this.labelFolder.TabIndex = 3;
            // 
            // radioButtonCreateNewTemplate
            // 
            resources.ApplyResources(this.radioButtonCreateNewTemplate, "radioButtonCreateNewTemplate");
            this.radioButtonCreateNewTemplate.AutoSize = true;
            this.radioButtonCreateNewTemplate.Location = new System.Drawing.Point(17, 42);
            this.radioButtonCreateNewTemplate.Name = "radioButtonCreateNewTemplate";
            this.radioButtonCreateNewTemplate.Size = new System.Drawing.Size(21, 13);
            this.radioButtonCreateNewTemplate.TabIndex = 1;
            this.radioButtonCreateNewTemplate.TabStop = true;
            // 
            // radioButtonReplaceExistingTemplate
            // 
            resources.ApplyResources(this.radioButtonReplaceExistingTemplate, "radioButtonReplaceExistingTemplate");
            this.radioButtonReplaceExistingTemplate.AutoSize = true;
            this.radioButtonReplaceExistingTemplate.Location = new System.Drawing.Point(17, 183);
            this.radioButtonReplaceExistingTemplate.Name = "radioButtonReplaceExistingTemplate";
            this.radioButtonReplaceExistingTemplate.Size = new System.Drawing.Size(21, 13);
            this.radioButtonReplaceExistingTemplate.TabIndex = 4;
            this.radioButtonReplaceExistingTemplate.TabStop = true;
            // 
            // textBoxTemplateName
            // 
            resources.ApplyResources(this.textBoxTemplateName, "textBoxTemplateName");
            this.textBoxTemplateName.Location = new System.Drawing.Point(45, 70);
            this.textBoxTemplateName.Name = "textBoxTemplateName";
            this.textBoxTemplateName.Size = new System.Drawing.Size(322, 30);
            this.textBoxTemplateName.TabIndex = 2;
            // 
            // comboBoxExistingTemplates
            // 
            resources.ApplyResources(this.comboBoxExistingTemplates, "comboBoxExistingTemplates");
            this.comboBoxExistingTemplates.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.comboBoxExistingTemplates.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxExistingTemplates.FormattingEnabled = true;
            this.comboBoxExistingTemplates.Location = new System.Drawing.Point(45, 212);
            this.comboBoxExistingTemplates.MaxDropDownWidth = 500;
            this.comboBoxExistingTemplates.Name = "comboBoxExistingTemplates";
            this.comboBoxExistingTemplates.Size = new System.Drawing.Size(322, 30);
            this.comboBoxExistingTemplates.TabIndex = 5;
            // 
            // comboBoxFolders
            // 
            resources.ApplyResources(this.comboBoxFolders, "comboBoxFolders");
            this.comboBoxFolders.FormattingEnabled = true;
            this.comboBoxFolders.Location = new System.Drawing.Point(45, 137);
            this.comboBoxFolders.Name = "comboBoxFolders";
            this.comboBoxFolders.Size = new System.Drawing.Size(322, 30);
            this.comboBoxFolders.MaxDropDownWidth = 500;
            this.comboBoxFolders.TabIndex = 3;
            // 
            // AddTeamSlidesForm
            // 
            resources.ApplyResources(this, "$this");
            this.ClientSize = new System.Drawing.Size(386, 333);
            this.Controls.Add(this.comboBoxFolders);
            this.Controls.Add(this.comboBoxExistingTemplates);
            this.Controls.Add(this.textBoxTemplateName);
            this.Controls.Add(this.radioButtonReplaceExistingTemplate);
            this.Controls.Add(this.radioButtonCreateNewTemplate);
            this.Controls.Add(this.labelFolder);
            this.Controls.Add(this.labelAdd);
            this.Name = "AddTeamSlidesForm";
            this.ShowHelpLink = true;
            this.Controls.SetChildIndex(this.bottomPanel, 0);
            this.Controls.SetChildIndex(this.labelAdd, 0);
            this.Controls.SetChildIndex(this.labelFolder, 0);
            this.Controls.SetChildIndex(this.radioButtonCreateNewTemplate, 0);
            this.Controls.SetChildIndex(this.radioButtonReplaceExistingTemplate, 0);
            this.Controls.SetChildIndex(this.textBoxTemplateName, 0);
            this.Controls.SetChildIndex(this.comboBoxExistingTemplates, 0);
            this.Controls.SetChildIndex(this.comboBoxFolders, 0);
            this.bottomPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
