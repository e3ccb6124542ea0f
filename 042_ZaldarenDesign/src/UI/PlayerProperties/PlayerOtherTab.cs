/*
 * Builds and runs the player properties tab for browser settings. LoadData copies the current
 * player's Browsersettings into the combos and check boxes and sets the inherited loading flag
 * while it does so. SaveData writes the controls back and marks the project dirty only if the user
 * changed something. The player type decides which size combo is shown. Picking a size raises
 * OnPlayerSizeChanged, refreshes the preview tab, and may show the prevent-upscale check box by
 * moving the bottom panel down 45 pixels.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading.Tasks;
using System.Windows.Forms;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Design.UI.PlayerProperties
{
    [ToolboxItem(false)]
    public sealed class PlayerOtherTab : BasePlayerPropertiesTab
    {

        #region Designer

        private PanelEx panelBrowserSettings;
        private MetroLabel labelBrowserSettings;
        private MetroLabel labelPlayerSize;
        private MetroComboBox comboBoxPlayerSize;
        private MetroComboBox comboBoxModernPlayerSize;
        /// <summary>
        /// Starts hidden and disabled. UpdateUpscalePositioning reads its Enabled state as the
        /// record of whether the 45-pixel shift is in effect, so Enabled must only change there.
        /// </summary>
        private MetroCheckBox checkBoxPreventUpscale;
        private MetroCheckBox checkBoxLaunchNewWindow;
        private MetroCheckBox checkBoxHideBrowserControls;
        private PanelEx panelTop;
        private PanelEx panelBottom;
        private PanelEx panelPlayerSize;
        private MetroLabel labelBrowserSize;
        private MetroComboBox comboBoxBrowserSize;
        private MetroCheckBox checkBoxAllowBrowserResize;

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PlayerOtherTab));
            panelBrowserSettings = new PanelEx();
            panelBottom = new PanelEx();
            labelBrowserSize = new MetroLabel();
            comboBoxBrowserSize = new MetroComboBox();
            checkBoxHideBrowserControls = new MetroCheckBox();
            checkBoxPreventUpscale = new MetroCheckBox();
            checkBoxLaunchNewWindow = new MetroCheckBox();
            checkBoxAllowBrowserResize = new MetroCheckBox();
            panelPlayerSize = new PanelEx();
            comboBoxPlayerSize = new MetroComboBox();
            comboBoxModernPlayerSize = new MetroComboBox();
            labelPlayerSize = new MetroLabel();
            panelTop = new PanelEx();
            labelBrowserSettings = new MetroLabel();
            panelBrowserSettings.SuspendLayout();
            panelBottom.SuspendLayout();
            panelPlayerSize.SuspendLayout();
            panelTop.SuspendLayout();
            SuspendLayout();
            // 
            // panelBrowserSettings
            // 
            panelBrowserSettings.Controls.Add(panelBottom);
            panelBrowserSettings.Controls.Add(panelPlayerSize);
            panelBrowserSettings.Controls.Add(panelTop);
            resources.ApplyResources(panelBrowserSettings, "panelBrowserSettings");
            panelBrowserSettings.Name = "panelBrowserSettings";
            // 
            // panelBottom
            // 
            panelBottom.Controls.Add(labelBrowserSize);
            panelBottom.Controls.Add(comboBoxBrowserSize);
            panelBottom.Controls.Add(checkBoxHideBrowserControls);
            panelBottom.Controls.Add(checkBoxLaunchNewWindow);
            panelBottom.Controls.Add(checkBoxAllowBrowserResize);
            resources.ApplyResources(panelBottom, "panelBottom");
            panelBottom.Name = "panelBottom";
            foreach (Control control in panelBottom.Controls)
            {
                control.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            }
            // 
            // labelBrowserSize
            // 
            resources.ApplyResources(labelBrowserSize, "labelBrowserSize");
            labelBrowserSize.Name = "labelBrowserSize";
            // 
            // comboBoxBrowserSize
            // 
            comboBoxBrowserSize.DropDownStyle = ComboBoxStyle.DropDownList;
            resources.ApplyResources(comboBoxBrowserSize, "comboBoxBrowserSize");
            comboBoxBrowserSize.Name = "comboBoxBrowserSize";
            // 
            // checkBoxHideBrowserControls
            // 
            resources.ApplyResources(checkBoxHideBrowserControls, "checkBoxHideBrowserControls");
            checkBoxHideBrowserControls.Name = "checkBoxHideBrowserControls";
            checkBoxHideBrowserControls.WordWrap = false;
            // 
            // checkBoxPreventUpscale
            // 
            resources.ApplyResources(checkBoxPreventUpscale, "checkBoxPreventUpscale");
            checkBoxPreventUpscale.Name = "checkBoxPreventUpscale";
            checkBoxPreventUpscale.WordWrap = true;
            checkBoxPreventUpscale.TextAlign = ContentAlignment.TopLeft;
            checkBoxPreventUpscale.CheckAlign = ContentAlignment.TopLeft;
            checkBoxPreventUpscale.Enabled = false;
            checkBoxPreventUpscale.Visible = false;
            // 
            // checkBoxLaunchNewWindow
            // 
            resources.ApplyResources(checkBoxLaunchNewWindow, "checkBoxLaunchNewWindow");
            checkBoxLaunchNewWindow.Name = "checkBoxLaunchNewWindow";
            checkBoxLaunchNewWindow.WordWrap = false;
            // 
            // checkBoxAllowBrowserResize
            // 
            resources.ApplyResources(checkBoxAllowBrowserResize, "checkBoxAllowBrowserResize");
            checkBoxAllowBrowserResize.Name = "checkBoxAllowBrowserResize";
            checkBoxAllowBrowserResize.WordWrap = false;
            // 
            // panelPlayerSize
            // 
            panelPlayerSize.Controls.Add(comboBoxPlayerSize);
            panelPlayerSize.Controls.Add(comboBoxModernPlayerSize);
            panelPlayerSize.Controls.Add(labelPlayerSize);
            panelPlayerSize.Controls.Add(checkBoxPreventUpscale);
            resources.ApplyResources(panelPlayerSize, "panelPlayerSize");
            panelPlayerSize.Name = "panelPlayerSize";
            // 
            // comboBoxPlayerSize
            // 
            comboBoxPlayerSize.DropDownStyle = ComboBoxStyle.DropDownList;
            resources.ApplyResources(comboBoxPlayerSize, "comboBoxPlayerSize");
            comboBoxPlayerSize.Name = "comboBoxPlayerSize";
            // 
            // comboBoxModernPlayerSize
            // 
            comboBoxModernPlayerSize.DropDownStyle = ComboBoxStyle.DropDownList;
            resources.ApplyResources(comboBoxModernPlayerSize, "comboBoxPlayerSize");
            comboBoxModernPlayerSize.Name = "comboBoxModernPlayerSize";
            // 
            // labelPlayerSize
            // 
            resources.ApplyResources(labelPlayerSize, "labelPlayerSize");
            labelPlayerSize.Name = "labelPlayerSize";
            // 
            // panelTop
            // 
            panelTop.Controls.Add(labelBrowserSettings);
            resources.ApplyResources(panelTop, "panelTop");
            panelTop.Name = "panelTop";
            // 
            // labelBrowserSettings
            // 
            resources.ApplyResources(labelBrowserSettings, "labelBrowserSettings");
            labelBrowserSettings.LabelType = MetroLabelType.Header;
            labelBrowserSettings.Name = "labelBrowserSettings";
            // 
            // PlayerOtherTab
            // 
            resources.ApplyResources(this, "$this");
            Controls.Add(panelBrowserSettings);
            Name = "PlayerOtherTab";
            panelBrowserSettings.ResumeLayout(false);
            panelBottom.ResumeLayout(false);
            panelBottom.PerformLayout();
            panelPlayerSize.ResumeLayout(false);
            panelPlayerSize.PerformLayout();
            panelTop.ResumeLayout(false);
            panelTop.PerformLayout();
            ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Raised whenever either size combo commits a selection, carrying the value of
        /// comboBoxModernPlayerSize.
        /// </summary>
        public event EventHandler<PlayerSize> OnPlayerSizeChanged;

        /// <summary>
        /// Cleared by PlayerChanged and set at the end of a successful LoadData; it gates both
        /// reloading and saving.
        /// </summary>
        protected override bool DataLoaded { get; set; }
        /// <summary>
        /// Read through the factory on every access, so it always follows whichever player is
        /// current.
        /// </summary>
        private IPlayerBrowserSettings BrowserSettings => Factory.CurrentPlayer.Browsersettings;
        private string PlayerType => Factory.CurrentPlayer.PlayerType;

        public PanelEx PanelBrowserSettings => panelBrowserSettings;
        public PlayerSize CurrentModernPlayerSize
        {
            get
            {
                // Before the first load the combo is not filled, so the stored setting is returned
                // instead of the empty selection.
                if (!DataLoaded)
                    return BrowserSettings.ModernPlayerSize;
                else return (PlayerSize)comboBoxModernPlayerSize.SelectedEnum;
            }
        }

        /// <summary>
        /// Handlers are attached only after InitializeComponent, so the designer's property
        /// assignments raise none of them.
        /// </summary>
        public PlayerOtherTab(IPlayersFactory factory) : base(factory)
        {
            InitializeComponent();
            comboBoxBrowserSize.SelectionChangeCommitted += comboBoxBrowserSize_SelectionChangeCommitted;
            comboBoxPlayerSize.SelectionChangeCommitted += comboBoxPlayerSize_SelectionChangeCommitted;
            comboBoxModernPlayerSize.SelectionChangeCommitted += comboBoxPlayerSize_SelectionChangeCommitted;
            checkBoxLaunchNewWindow.CheckedChanged += checkBoxLaunchNewWindow_CheckedChanged;
            checkBoxHideBrowserControls.CheckedChanged += checkBoxHideBrowserControls_CheckedChanged;
            checkBoxAllowBrowserResize.CheckedChanged += checkBoxAllowBrowserResize_CheckedChanged;
            checkBoxPreventUpscale.CheckedChanged += CheckBoxPreventUpscaleCheckedChanged;
        }

        #region Code

        /// <summary>
        /// Clearing DataLoaded before the base call makes the next LoadData repopulate from the new
        /// player.
        /// </summary>
        public override void PlayerChanged()
        {
            DataLoaded = false;
            base.PlayerChanged();
        }
        public override void LoadData()
        {
            base.LoadData();
            // Visibility and height are refreshed on every call; the rest runs only on the first
            // load for a player.
            UpdateControlsForPlayerType();
            if (DataLoaded) return;
            PopulateCombos();
            // The check box assignments below raise CheckedChanged, and this flag keeps those
            // handlers from setting change.
            loading = true;
            try
            {
                comboBoxBrowserSize.SelectedEnum = BrowserSettings.BrowserSize;
                comboBoxPlayerSize.SelectedEnum = BrowserSettings.PlayerSize;
                comboBoxModernPlayerSize.SelectedEnum = BrowserSettings.ModernPlayerSize;
                
                checkBoxAllowBrowserResize.Checked = BrowserSettings.AllowResize;
                // The stored value means "show", while the check box means "hide", so it is
                // inverted here and again in SaveData.
                checkBoxHideBrowserControls.Checked = !BrowserSettings.ShowControls;
                checkBoxLaunchNewWindow.Checked = BrowserSettings.NewWindow;

                // A default classic size is shown as LockedFit; SaveData turns LockedFit back into
                // Scaled.
                if (BrowserSettings.PlayerSize == default(PlayerSize))
                {
                    comboBoxPlayerSize.SelectedEnum = PlayerSize.LockedFit;
                }

                checkBoxPreventUpscale.Checked = BrowserSettings.PreventUpscale;
                
                UpdateUpscalePositioning(BrowserSettings.ModernPlayerSize);
            }
            finally
            {
                // Reset in finally so a throwing setter cannot leave handlers muted. DataLoaded
                // then stays false, and the next call retries.
                loading = false;
            }
            DataLoaded = true;
        }
        public override void SaveData()
        {
            // Prevents unfilled controls from overwriting stored settings before the first load.
            if (!DataLoaded) return;
            BrowserSettings.BrowserSize = (BrowserSize)comboBoxBrowserSize.SelectedEnum;
            BrowserSettings.PlayerSize = (PlayerSize)comboBoxPlayerSize.SelectedEnum;
            BrowserSettings.ModernPlayerSize = (PlayerSize)comboBoxModernPlayerSize.SelectedEnum;

            BrowserSettings.NewWindow = checkBoxLaunchNewWindow.Checked;
            BrowserSettings.ShowControls = !checkBoxHideBrowserControls.Checked;
            BrowserSettings.AllowResize = checkBoxAllowBrowserResize.Checked;

            // Example: the user picks LockedFit in the classic combo, so Scaled is what gets
            // stored.
            if (BrowserSettings.PlayerSize == PlayerSize.LockedFit)
            {
                BrowserSettings.PlayerSize = PlayerSize.Scaled;
            }

            BrowserSettings.PreventUpscale = checkBoxPreventUpscale.Checked;
            
            // change is set only by user-driven handlers, so loading alone never dirties the
            // project.
            if (change)
            {
                ProjectProvider.Current.MakeDirty(false);
            }
        }
        private void PopulateCombos()
        {
            // Clearing first keeps items from doubling when LoadData runs again after a player
            // change.
            comboBoxBrowserSize.Items.Clear();
            comboBoxBrowserSize.LoadEnum(typeof(BrowserSize));

            comboBoxPlayerSize.Items.Clear();
            comboBoxPlayerSize.LoadEnum(typeof(PlayerSize), new List<object> { PlayerSize.Scaled });

            comboBoxModernPlayerSize.Items.Clear();
            comboBoxModernPlayerSize.LoadEnum(typeof(PlayerSize));
        }
        private void UpdateControlsForPlayerType()
        {
            comboBoxPlayerSize.Visible = PlayerType == "classic";
            comboBoxModernPlayerSize.Visible = PlayerType == "unified";
            var panelSizeVisible = PlayerType == "classic" ||
                                   PlayerType == "unified";
            panelPlayerSize.Visible = panelSizeVisible;
            // The height is rebuilt from the panels shown, leaving out the size panel for player
            // types other than classic and unified.
            Height = panelTop.Height + panelBottom.Height + (panelSizeVisible ? panelPlayerSize.Height : 0);
            UpdateUpscalePositioning(CurrentModernPlayerSize);
        }

        #endregion

        #region Events

        private async void comboBoxBrowserSize_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (!loading) change = true;
            await UpdatePreviewAsync().ConfigureAwait(true);
        }
        /// <summary>
        /// Shared by both size combos, and it always reads the modern combo's value.
        /// </summary>
        private async void comboBoxPlayerSize_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (!loading) change = true;
            var playerSize = (PlayerSize)comboBoxModernPlayerSize.SelectedEnum;
            NotifyPlayerSizeChanged(playerSize);
            UpdateUpscalePositioning(playerSize);
            await UpdatePreviewAsync().ConfigureAwait(true);
        }
        private async void CheckBoxPreventUpscaleCheckedChanged(object sender, EventArgs e)
        {
            if (!loading) change = true;
            await UpdatePreviewAsync().ConfigureAwait(true);
        }
        /// <summary>
        /// Browser size, resize and hide-controls options only apply to a new window. They are
        /// enabled or disabled together whenever this box changes, including during LoadData.
        /// </summary>
        private void checkBoxLaunchNewWindow_CheckedChanged(object sender, EventArgs e)
        {
            // turn on / off
            checkBoxAllowBrowserResize.Enabled = checkBoxLaunchNewWindow.Checked;
            checkBoxHideBrowserControls.Enabled = checkBoxLaunchNewWindow.Checked;
            labelBrowserSize.Enabled = checkBoxLaunchNewWindow.Checked;
            comboBoxBrowserSize.Enabled = checkBoxLaunchNewWindow.Checked;
            if (!loading) change = true;
        }
        private void checkBoxHideBrowserControls_CheckedChanged(object sender, EventArgs e)
        {
            if (!loading) change = true;
        }
        private void checkBoxAllowBrowserResize_CheckedChanged(object sender, EventArgs e)
        {
            if (!loading) change = true;
        }

        #endregion

        #region Preview

        /// <summary>
        /// Does nothing without a preview tab. ConfigureAwait(true) keeps the continuation on the
        /// UI thread, because the next line reads controls.
        /// </summary>
        private async Task UpdatePreviewAsync()
        {
            if (PreviewTab is null) return;
            await PreviewTab.SetFrameUpscaleAsync(checkBoxPreventUpscale.Checked).ConfigureAwait(true);
            // The scale is passed as the enum member's name, produced by string interpolation.
            await PreviewTab.SetFrameScaleAsync($"{comboBoxModernPlayerSize.SelectedEnum}").ConfigureAwait(true);
        }
        
        #endregion

        #region Notifications

        private void NotifyPlayerSizeChanged(PlayerSize playerSize)
        {
            // The null-conditional call makes having no subscribers harmless.
            OnPlayerSizeChanged?.Invoke(this, playerSize);
        }

        #endregion

        #region Helpers

        private void UpdateUpscalePositioning(PlayerSize playerSize)
        {
            // Only the unified player with LockedFit shows the prevent-upscale option.
            bool controlsVisible = PlayerType == "unified" && playerSize == PlayerSize.LockedFit;
            // Acting only on a change of state keeps repeated calls from stacking shifts. Example:
            // turning the option on moves panelBottom down 45 and adds 45 to panelPlayerSize,
            // panelBrowserSettings and the tab; turning it off subtracts the same 45.
            if (controlsVisible != checkBoxPreventUpscale.Enabled)
            {
                Size moveControlsBy = new Size(0, controlsVisible ? 45 : -45);
                panelBottom.Location += moveControlsBy;
                panelPlayerSize.Height += moveControlsBy.Height;
                panelBrowserSettings.Height += moveControlsBy.Height;
                Height += moveControlsBy.Height;
                checkBoxPreventUpscale.Enabled = controlsVisible;
                checkBoxPreventUpscale.Visible = controlsVisible;
            }
        }

        #endregion
    }
}
