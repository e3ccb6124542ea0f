/*
 * Lets the user edit a player's table-of-contents menu options, restrictions and
 * button-restriction flag. The constructor fills the controls from an IPlayerData, and the OK
 * button's handler writes them back through SaveData. The restrict-buttons checkbox is shown and
 * relabelled to match the navigation mode picked in the combo box. It is refreshed once after
 * loading and again on each committed combo selection.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms;
using Zaldaren.Model.Player;
using Zaldaren.Design.Properties;

namespace Zaldaren.Design.Publish.Player.Toc.View
{
    using Resources = Zaldaren.Design.Properties.Resources;

    public class TocAdditionalOptionsDialog : BaseDialogForm
    {
        protected MetroCheckBox checkBoxAutoCollapse;
        protected MetroCheckBox checkBoxShowTooltip;
        protected MetroCheckBox checkBoxWrap;
        protected MetroComboBox comboBoxNaviRest;
        protected MetroLabel labelMenu;
        protected MetroLabel labelNavigationRestrictions;
        protected MetroLabel labelAppearance;
        protected MetroCheckBox checkBoxRestrictButtons;
        protected MetroCheckBox checkBoxAutoNumber;

        protected override InProductContentId? InProductContentId
        {
            get
            {
                return Zaldaren.InProductContentId.TocAdditionalOptionsHelp;
            }
        }

        public TocAdditionalOptionsDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Order matters here. The combo must be filled with MenuFlow values before LoadData
        /// selects one in it. UpdateRestrictionUI is called directly because
        /// SelectionChangeCommitted is raised only by user selection, not by setting SelectedEnum,
        /// and the handler is attached only after loading.
        /// </summary>
        public TocAdditionalOptionsDialog(IPlayerData playerdata)
        {
            InitializeComponent();
            this.learnMoreLabel.Visible = true; // show learn more link
            this.PlayerData = playerdata;
            LoadNavigationRestriction();
            LoadData();
            UpdateRestrictionUI();
            this.comboBoxNaviRest.SelectionChangeCommitted += ComboBoxNaviRest_SelectionChangeCommitted;
        }

        protected IPlayerData PlayerData { get; set; }

        /// <summary>
        /// Set only at the end of LoadData. With the parameterless constructor it stays false, so
        /// SaveData writes nothing and never touches the unset PlayerData.
        /// </summary>
        private bool DataLoaded { get; set; }

        private void LoadData()
        {
            checkBoxWrap.Checked = this.PlayerData.GetMenuWrap();
            checkBoxShowTooltip.Checked = this.PlayerData.GetMenuToolTips();
            checkBoxAutoCollapse.Checked = this.PlayerData.GetMenuAutoCollapse();
            checkBoxAutoNumber.Checked = this.PlayerData.GetMenuAutoNumber();
            this.comboBoxNaviRest.SelectedEnum = this.PlayerData.MenuFlow;
            checkBoxRestrictButtons.Checked = this.PlayerData.RestrictPlayerButtons;

            this.DataLoaded = true;
        }

        /// <summary>
        /// Protected and virtual so a derived dialog can save extra settings. Every write is
        /// skipped until LoadData has run.
        /// </summary>
        protected virtual void SaveData()
        {
            if (DataLoaded)
            {
                this.PlayerData.SetMenuWrap(checkBoxWrap.Checked);
                this.PlayerData.SetMenuToolTips(checkBoxShowTooltip.Checked);
                this.PlayerData.SetMenuAutoCollapse(checkBoxAutoCollapse.Checked);
                this.PlayerData.SetMenuAutoNumber(checkBoxAutoNumber.Checked);
                // The cast relies on the combo holding only MenuFlow values, which
                // LoadNavigationRestriction loads.
                this.PlayerData.MenuFlow = (MenuFlow)comboBoxNaviRest.SelectedEnum;
                // This is written even when the checkbox is hidden for Free, so its last checked
                // state is kept.
                this.PlayerData.RestrictPlayerButtons = checkBoxRestrictButtons.Checked;
            }
        }

        /// <summary>
        /// Called when ok button on dialog is clicked. Saves data.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void okButton_Click(object sender, EventArgs e)
        {
            SaveData();
        }

        private void LoadNavigationRestriction()
        {
            this.comboBoxNaviRest.LoadEnum(typeof(MenuFlow));
        }

        /// <summary>
        /// Restrict and Lock share one checkbox and one saved property and differ only in caption.
        /// Free hides the checkbox but does not clear it.
        /// </summary>
        private void UpdateRestrictionUI()
        {
            var value = (MenuFlow)comboBoxNaviRest.SelectedEnum;

            switch (value)
            {
                case MenuFlow.Restrict:
                    checkBoxRestrictButtons.Visible = true;
                    checkBoxRestrictButtons.Text = Resources.RestrictNextPreviousButtons;
                    break;

                case MenuFlow.Lock:
                    checkBoxRestrictButtons.Visible = true;
                    checkBoxRestrictButtons.Text = Resources.LockNextPreviousButtons;
                    break;

                case MenuFlow.Free:
                    checkBoxRestrictButtons.Visible = false;
                    break;
            }
        }

        private void ComboBoxNaviRest_SelectionChangeCommitted(object sender, EventArgs e)
        {
            UpdateRestrictionUI();
        }

        /// <summary>
        /// Each SetChildIndex moves a control to index 0 in turn, so checkBoxRestrictButtons, set
        /// last, ends at the front of the z-order.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(TocAdditionalOptionsDialog));
            this.checkBoxAutoCollapse = new MetroCheckBox();
            this.checkBoxShowTooltip = new MetroCheckBox();
            this.checkBoxWrap = new MetroCheckBox();
            this.comboBoxNaviRest = new MetroComboBox();
            this.labelMenu = new MetroLabel();
            this.checkBoxAutoNumber = new MetroCheckBox();
            this.labelNavigationRestrictions = new MetroLabel();
            this.labelAppearance = new MetroLabel();
            this.checkBoxRestrictButtons = new MetroCheckBox();
            this.bottomPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // bottomPanel
            // 
            resources.ApplyResources(this.bottomPanel, "bottomPanel");
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Click += new EventHandler(this.okButton_Click);
            // 
            // learnMoreLabel
            // 
            resources.ApplyResources(this.learnMoreLabel, "learnMoreLabel");
            // 
            // checkBoxAutoCollapse
            // 
            resources.ApplyResources(this.checkBoxAutoCollapse, "checkBoxAutoCollapse");
            this.checkBoxAutoCollapse.Name = "checkBoxAutoCollapse";
            this.checkBoxAutoCollapse.WordWrap = false;
            // 
            // checkBoxShowTooltip
            // 
            resources.ApplyResources(this.checkBoxShowTooltip, "checkBoxShowTooltip");
            this.checkBoxShowTooltip.Name = "checkBoxShowTooltip";
            this.checkBoxShowTooltip.WordWrap = false;
            // 
            // checkBoxWrap
            // 
            resources.ApplyResources(this.checkBoxWrap, "checkBoxWrap");
            this.checkBoxWrap.Name = "checkBoxWrap";
            this.checkBoxWrap.WordWrap = false;
            // 
            // comboBoxNaviRest
            // 
            resources.ApplyResources(this.comboBoxNaviRest, "comboBoxNaviRest");
            this.comboBoxNaviRest.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxNaviRest.Name = "comboBoxNaviRest";
            // 
            // labelMenu
            // 
            resources.ApplyResources(this.labelMenu, "labelMenu");
            this.labelMenu.Name = "labelMenu";
            // 
            // checkBoxAutoNumber
            // 
            resources.ApplyResources(this.checkBoxAutoNumber, "checkBoxAutoNumber");
            this.checkBoxAutoNumber.Name = "checkBoxAutoNumber";
            this.checkBoxAutoNumber.WordWrap = false;
            // 
            // labelNavigationRestrictions
            // 
            resources.ApplyResources(this.labelNavigationRestrictions, "labelNavigationRestrictions");
            this.labelNavigationRestrictions.LabelType = MetroLabelType.Header;
            this.labelNavigationRestrictions.Name = "labelNavigationRestrictions";
            // 
            // labelAppearance
            // 
            resources.ApplyResources(this.labelAppearance, "labelAppearance");
            this.labelAppearance.LabelType = MetroLabelType.Header;
            this.labelAppearance.Name = "labelAppearance";
            // 
            // checkBoxRestrictButtons
            // 
            resources.ApplyResources(this.checkBoxRestrictButtons, "checkBoxRestrictButtons");
            this.checkBoxRestrictButtons.Name = "checkBoxRestrictButtons";
            this.checkBoxRestrictButtons.WordWrap = false;
            // 
            // TocAdditionalOptionsDialog
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.checkBoxRestrictButtons);
            this.Controls.Add(this.labelAppearance);
            this.Controls.Add(this.labelNavigationRestrictions);
            this.Controls.Add(this.checkBoxAutoNumber);
            this.Controls.Add(this.checkBoxAutoCollapse);
            this.Controls.Add(this.checkBoxShowTooltip);
            this.Controls.Add(this.checkBoxWrap);
            this.Controls.Add(this.comboBoxNaviRest);
            this.Controls.Add(this.labelMenu);
            this.Name = "TocAdditionalOptionsDialog";
            this.ShowHelpLink = true;
            this.Controls.SetChildIndex(this.labelMenu, 0);
            this.Controls.SetChildIndex(this.comboBoxNaviRest, 0);
            this.Controls.SetChildIndex(this.checkBoxWrap, 0);
            this.Controls.SetChildIndex(this.checkBoxShowTooltip, 0);
            this.Controls.SetChildIndex(this.checkBoxAutoCollapse, 0);
            this.Controls.SetChildIndex(this.checkBoxAutoNumber, 0);
            this.Controls.SetChildIndex(this.labelNavigationRestrictions, 0);
            this.Controls.SetChildIndex(this.bottomPanel, 0);
            this.Controls.SetChildIndex(this.labelAppearance, 0);
            this.Controls.SetChildIndex(this.checkBoxRestrictButtons, 0);
            this.bottomPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
