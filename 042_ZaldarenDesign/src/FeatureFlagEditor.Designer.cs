namespace Zaldaren.Design;

partial class FeatureFlagEditor
{
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
        listViewFeatureFlags = new FeatureFlagListView();
        columnHeaderFeatureFlagName = new System.Windows.Forms.ColumnHeader();
        columnHeaderFeatureFlagDescription = new System.Windows.Forms.ColumnHeader();
        columnHeaderFeatureFlagEnabled = new System.Windows.Forms.ColumnHeader();
        columnHeaderFeatureFlagSource = new System.Windows.Forms.ColumnHeader();
        buttonRestart = new System.Windows.Forms.Button();
        columnHeaderFeatureFlagCompare = new System.Windows.Forms.ColumnHeader();
        tabFeatureFlags = new System.Windows.Forms.TabControl();
        tabPageFeatureFlags = new System.Windows.Forms.TabPage();
        linkCopyToClipboard = new System.Windows.Forms.LinkLabel();
        buttonLocalizationOverride = new System.Windows.Forms.Button();
        checkBoxDifferences = new System.Windows.Forms.CheckBox();
        labelCompare = new System.Windows.Forms.Label();
        comboBoxCompareChannel = new System.Windows.Forms.ComboBox();
        buttonApply = new System.Windows.Forms.Button();
        labelReset = new System.Windows.Forms.Label();
        comboBoxReset = new System.Windows.Forms.ComboBox();
        comboBoxStatus = new System.Windows.Forms.ComboBox();
        tabPageFeatures = new System.Windows.Forms.TabPage();
        listViewFeatureStatus = new System.Windows.Forms.ListView();
        columnHeaderFeatureName = new System.Windows.Forms.ColumnHeader();
        columnHeaderFeatureEnabled = new System.Windows.Forms.ColumnHeader();
        columnHeaderPrerequisiteStatus = new System.Windows.Forms.ColumnHeader();
        tabFeatureFlags.SuspendLayout();
        tabPageFeatureFlags.SuspendLayout();
        tabPageFeatures.SuspendLayout();
        SuspendLayout();
        // 
        // listViewFeatureFlags
        // 
        listViewFeatureFlags.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        listViewFeatureFlags.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { columnHeaderFeatureFlagName, columnHeaderFeatureFlagDescription, columnHeaderFeatureFlagEnabled, columnHeaderFeatureFlagSource, columnHeaderFeatureFlagCompare });
        listViewFeatureFlags.FullRowSelect = true;
        listViewFeatureFlags.GridLines = true;
        listViewFeatureFlags.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
        listViewFeatureFlags.HideSelection = false;
        listViewFeatureFlags.Location = new System.Drawing.Point(6, 6);
        listViewFeatureFlags.MultiSelect = false;
        listViewFeatureFlags.Name = "listViewFeatureFlags";
        listViewFeatureFlags.ShowItemToolTips = true;
        listViewFeatureFlags.Size = new System.Drawing.Size(931, 334);
        listViewFeatureFlags.TabIndex = 0;
        listViewFeatureFlags.UseCompatibleStateImageBehavior = false;
        listViewFeatureFlags.View = System.Windows.Forms.View.Details;
        listViewFeatureFlags.MouseDoubleClick += listViewFeatureFlags_MouseDoubleClick;
        listViewFeatureFlags.MouseUp += listViewFeatureFlags_MouseUp;
        // 
        // columnHeaderFeatureFlagName
        // 
        columnHeaderFeatureFlagName.Text = "Feature Flag";
        columnHeaderFeatureFlagName.Width = 170;
        // 
        // columnHeaderFeatureFlagDescription
        // 
        columnHeaderFeatureFlagDescription.Text = "Feature Description";
        columnHeaderFeatureFlagDescription.Width = 414;
        // 
        // columnHeaderFeatureFlagEnabled
        // 
        columnHeaderFeatureFlagEnabled.Text = "Currently Enabled";
        columnHeaderFeatureFlagEnabled.Width = 120;
        // 
        // columnHeaderFeatureFlagSource
        // 
        columnHeaderFeatureFlagSource.Text = "Reason";
        columnHeaderFeatureFlagSource.Width = 136;
        // 
        // buttonRestart
        // 
        buttonRestart.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
        buttonRestart.ForeColor = System.Drawing.Color.Red;
        buttonRestart.Location = new System.Drawing.Point(717, 344);
        buttonRestart.Name = "buttonRestart";
        buttonRestart.Size = new System.Drawing.Size(220, 23);
        buttonRestart.TabIndex = 3;
        buttonRestart.Text = "Restart for changes to take effect";
        buttonRestart.UseVisualStyleBackColor = true;
        buttonRestart.Visible = false;
        buttonRestart.Click += buttonRestart_Click;
        // 
        // columnHeaderFeatureFlagCompare
        // 
        columnHeaderFeatureFlagCompare.Text = "Channel";
        columnHeaderFeatureFlagCompare.Width = 65;
        // 
        // tabFeatureFlags
        // 
        tabFeatureFlags.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        tabFeatureFlags.Controls.Add(tabPageFeatureFlags);
        tabFeatureFlags.Controls.Add(tabPageFeatures);
        tabFeatureFlags.Location = new System.Drawing.Point(12, 12);
        tabFeatureFlags.Name = "tabFeatureFlags";
        tabFeatureFlags.SelectedIndex = 0;
        tabFeatureFlags.Size = new System.Drawing.Size(951, 426);
        tabFeatureFlags.TabIndex = 11;
        // 
        // tabPageFeatureFlags
        // 
        tabPageFeatureFlags.Controls.Add(linkCopyToClipboard);
        tabPageFeatureFlags.Controls.Add(buttonLocalizationOverride);
        tabPageFeatureFlags.Controls.Add(checkBoxDifferences);
        tabPageFeatureFlags.Controls.Add(labelCompare);
        tabPageFeatureFlags.Controls.Add(comboBoxCompareChannel);
        tabPageFeatureFlags.Controls.Add(buttonApply);
        tabPageFeatureFlags.Controls.Add(labelReset);
        tabPageFeatureFlags.Controls.Add(comboBoxReset);
        tabPageFeatureFlags.Controls.Add(comboBoxStatus);
        tabPageFeatureFlags.Controls.Add(listViewFeatureFlags);
        tabPageFeatureFlags.Controls.Add(buttonRestart);
        tabPageFeatureFlags.Location = new System.Drawing.Point(4, 22);
        tabPageFeatureFlags.Name = "tabPageFeatureFlags";
        tabPageFeatureFlags.Padding = new System.Windows.Forms.Padding(3);
        tabPageFeatureFlags.Size = new System.Drawing.Size(943, 400);
        tabPageFeatureFlags.TabIndex = 0;
        tabPageFeatureFlags.Text = "Feature Flags";
        tabPageFeatureFlags.UseVisualStyleBackColor = true;
        // 
        // linkCopyToClipboard
        // 
        linkCopyToClipboard.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        linkCopyToClipboard.AutoSize = true;
        linkCopyToClipboard.Location = new System.Drawing.Point(471, 349);
        linkCopyToClipboard.Name = "linkCopyToClipboard";
        linkCopyToClipboard.Size = new System.Drawing.Size(90, 13);
        linkCopyToClipboard.TabIndex = 21;
        linkCopyToClipboard.TabStop = true;
        linkCopyToClipboard.Text = "Copy to Clipboard";
        linkCopyToClipboard.LinkClicked += linkCopyToClipboard_LinkClicked;
        // 
        // buttonLocalizationOverride
        // 
        buttonLocalizationOverride.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
        buttonLocalizationOverride.Location = new System.Drawing.Point(567, 344);
        buttonLocalizationOverride.Name = "buttonLocalizationOverride";
        buttonLocalizationOverride.Size = new System.Drawing.Size(140, 23);
        buttonLocalizationOverride.TabIndex = 22;
        buttonLocalizationOverride.Text = "Localization Override...";
        buttonLocalizationOverride.UseVisualStyleBackColor = true;
        buttonLocalizationOverride.Click += buttonLocalizationOverride_Click;
        // 
        // checkBoxDifferences
        // 
        checkBoxDifferences.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
        checkBoxDifferences.AutoSize = true;
        checkBoxDifferences.Location = new System.Drawing.Point(254, 377);
        checkBoxDifferences.Name = "checkBoxDifferences";
        checkBoxDifferences.Size = new System.Drawing.Size(130, 17);
        checkBoxDifferences.TabIndex = 20;
        checkBoxDifferences.Text = "Only show differences";
        checkBoxDifferences.UseVisualStyleBackColor = true;
        checkBoxDifferences.CheckedChanged += checkBoxDifferences_CheckedChanged;
        // 
        // labelCompare
        // 
        labelCompare.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
        labelCompare.AutoSize = true;
        labelCompare.Location = new System.Drawing.Point(6, 376);
        labelCompare.Name = "labelCompare";
        labelCompare.Size = new System.Drawing.Size(115, 13);
        labelCompare.TabIndex = 18;
        labelCompare.Text = "Compare with channel:";
        // 
        // comboBoxCompareChannel
        // 
        comboBoxCompareChannel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
        comboBoxCompareChannel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        comboBoxCompareChannel.FormattingEnabled = true;
        comboBoxCompareChannel.Location = new System.Drawing.Point(137, 373);
        comboBoxCompareChannel.Name = "comboBoxCompareChannel";
        comboBoxCompareChannel.Size = new System.Drawing.Size(111, 21);
        comboBoxCompareChannel.TabIndex = 17;
        comboBoxCompareChannel.SelectedValueChanged += comboBoxCompareChannel_SelectedValueChanged;
        // 
        // buttonApply
        // 
        buttonApply.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
        buttonApply.Location = new System.Drawing.Point(254, 344);
        buttonApply.Name = "buttonApply";
        buttonApply.Size = new System.Drawing.Size(75, 23);
        buttonApply.TabIndex = 16;
        buttonApply.Text = "Reset";
        buttonApply.UseVisualStyleBackColor = true;
        buttonApply.Click += buttonApply_Click;
        // 
        // labelReset
        // 
        labelReset.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
        labelReset.AutoSize = true;
        labelReset.Location = new System.Drawing.Point(40, 349);
        labelReset.Name = "labelReset";
        labelReset.Size = new System.Drawing.Size(91, 13);
        labelReset.TabIndex = 15;
        labelReset.Text = "Reset to channel:";
        // 
        // comboBoxReset
        // 
        comboBoxReset.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
        comboBoxReset.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        comboBoxReset.FormattingEnabled = true;
        comboBoxReset.Location = new System.Drawing.Point(137, 346);
        comboBoxReset.Name = "comboBoxReset";
        comboBoxReset.Size = new System.Drawing.Size(111, 21);
        comboBoxReset.TabIndex = 14;
        comboBoxReset.SelectedValueChanged += comboBoxReset_SelectedValueChanged;
        // 
        // comboBoxStatus
        // 
        comboBoxStatus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        comboBoxStatus.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        comboBoxStatus.FormattingEnabled = true;
        comboBoxStatus.Location = new System.Drawing.Point(611, 153);
        comboBoxStatus.Name = "comboBoxStatus";
        comboBoxStatus.Size = new System.Drawing.Size(121, 21);
        comboBoxStatus.TabIndex = 12;
        comboBoxStatus.Visible = false;
        comboBoxStatus.SelectedIndexChanged += comboBoxStatus_SelectedIndexChanged;
        comboBoxStatus.KeyPress += comboBoxStatus_KeyPress;
        // 
        // tabPageFeatures
        // 
        tabPageFeatures.Controls.Add(listViewFeatureStatus);
        tabPageFeatures.Location = new System.Drawing.Point(4, 22);
        tabPageFeatures.Name = "tabPageFeatures";
        tabPageFeatures.Padding = new System.Windows.Forms.Padding(3);
        tabPageFeatures.Size = new System.Drawing.Size(943, 400);
        tabPageFeatures.TabIndex = 1;
        tabPageFeatures.Text = "Feature Status";
        tabPageFeatures.UseVisualStyleBackColor = true;
        // 
        // listViewFeatureStatus
        // 
        listViewFeatureStatus.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        listViewFeatureStatus.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { columnHeaderFeatureName, columnHeaderFeatureEnabled, columnHeaderPrerequisiteStatus });
        listViewFeatureStatus.FullRowSelect = true;
        listViewFeatureStatus.GridLines = true;
        listViewFeatureStatus.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
        listViewFeatureStatus.HideSelection = false;
        listViewFeatureStatus.Location = new System.Drawing.Point(6, 6);
        listViewFeatureStatus.MultiSelect = false;
        listViewFeatureStatus.Name = "listViewFeatureStatus";
        listViewFeatureStatus.ShowItemToolTips = true;
        listViewFeatureStatus.Size = new System.Drawing.Size(931, 388);
        listViewFeatureStatus.TabIndex = 0;
        listViewFeatureStatus.UseCompatibleStateImageBehavior = false;
        listViewFeatureStatus.View = System.Windows.Forms.View.Details;
        // 
        // columnHeaderFeatureName
        // 
        columnHeaderFeatureName.Text = "Feature Name";
        columnHeaderFeatureName.Width = 170;
        // 
        // columnHeaderFeatureEnabled
        // 
        columnHeaderFeatureEnabled.Text = "Enabled";
        // 
        // columnHeaderPrerequisiteStatus
        // 
        columnHeaderPrerequisiteStatus.Text = "Prerequisite Status";
        columnHeaderPrerequisiteStatus.Width = 670;
        // 
        // FeatureFlagEditor
        // 
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
        ClientSize = new System.Drawing.Size(972, 450);
        Controls.Add(tabFeatureFlags);
        MaximizeBox = false;
        Name = "FeatureFlagEditor";
        StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        Text = "Feature Flag Editor";
        tabFeatureFlags.ResumeLayout(false);
        tabPageFeatureFlags.ResumeLayout(false);
        tabPageFeatureFlags.PerformLayout();
        tabPageFeatures.ResumeLayout(false);
        ResumeLayout(false);
    }

    #endregion
    private FeatureFlagListView listViewFeatureFlags;
    private System.Windows.Forms.ColumnHeader columnHeaderFeatureFlagName;
    private System.Windows.Forms.ColumnHeader columnHeaderFeatureFlagEnabled;
    private System.Windows.Forms.Button buttonRestart;
    private System.Windows.Forms.ColumnHeader columnHeaderFeatureFlagSource;
    private System.Windows.Forms.ColumnHeader columnHeaderFeatureFlagDescription;
    private System.Windows.Forms.TabControl tabFeatureFlags;
    private System.Windows.Forms.TabPage tabPageFeatureFlags;
    private System.Windows.Forms.TabPage tabPageFeatures;
    private System.Windows.Forms.ListView listViewFeatureStatus;
    private System.Windows.Forms.ColumnHeader columnHeaderFeatureName;
    private System.Windows.Forms.ColumnHeader columnHeaderFeatureEnabled;
    private System.Windows.Forms.ColumnHeader columnHeaderPrerequisiteStatus;
    private System.Windows.Forms.ComboBox comboBoxStatus;
    private System.Windows.Forms.ComboBox comboBoxReset;
    private System.Windows.Forms.Label labelReset;
    private System.Windows.Forms.Button buttonApply;
    private System.Windows.Forms.ColumnHeader columnHeaderFeatureFlagCompare;
    private System.Windows.Forms.CheckBox checkBoxDifferences;
    private System.Windows.Forms.Label labelCompare;
    private System.Windows.Forms.ComboBox comboBoxCompareChannel;
    private System.Windows.Forms.LinkLabel linkCopyToClipboard;
    private System.Windows.Forms.Button buttonLocalizationOverride;
}
