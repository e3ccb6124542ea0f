/*
 * Shows miscellaneous player settings: the restart prompt, text direction, skip-navigation and
 * connectivity checking, with an embedded PlayerOtherTab docked above them. The factory
 * constructor adds the embedded tab and wires the handlers. LoadData then fills both tabs from
 * PlayerData while the loading flag keeps the change handlers from writing back. Once loaded, the
 * text direction, skip-navigation and connectivity handlers write to PlayerData at once, and the
 * first two also update the preview. SaveData writes the restart prompt, text direction and
 * skip-navigation values again, but only after DataLoaded is set.
 */
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Player;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Design.UI.PlayerProperties
{
    using Microsoft.VisualStudio.Threading;

    /// <summary>
    /// Player Properties Other
    /// </summary>
    public class PlayerMiscTab : BasePlayerPropertiesTab, IPlayerMiscTab
    {
        /// <summary>
        /// Created in OnHandleCreated for the current window handle, and disposed when the handle
        /// is recreated or the tab is disposed.
        /// </summary>
        private MetroScrollBarWrapper? scrollBars;
        private MetroLabel labelResume;
        private MetroComboBox comboBoxRestartPrompt;
        private MetroLabel labelPrompt;
        private MetroLabel labelRTLHeader;
        private MetroLabel labelAccessibilityHeader;
        private MetroCheckBox checkBoxDisableSkipNavigation;
        private MetroLabel connectivityHeader;
        private MetroCheckBox connectivityCheckCheckBox;
        protected MetroComboBox comboBoxLTR;
        /// <summary>
        /// Set only by the factory constructor. The parameterless constructor leaves it unset.
        /// </summary>
        readonly PlayerOtherTab othertab;
        private PanelEx panelBottom;
        protected MetroLabel labelRTL;

        /// <summary>
        /// Initializes a new instance of the <see cref="PlayerMiscTab"/> class.
        /// </summary>
        public PlayerMiscTab()
        {
            // Builds only the designer controls. No embedded tab is added, and no handlers are
            // attached beyond the text direction combo box's.
            InitializeComponent();
        }

        public PlayerMiscTab(IPlayersFactory factory) : base(factory)
        {
            InitializeComponent();
            FillComboBoxLtr();

            // Embed a PlayerOtherTab above the remaining settings
            var other = new PlayerOtherTab(factory) {Dock = DockStyle.Top};
            // Docked to the top so it sits above panelBottom. TabIndex 0 puts it first in keyboard
            // order.
            othertab = other;
            Controls.Add(othertab);
            othertab.TabIndex = 0;
            // The browser settings panel's bottom edge decides where panelBottom starts, so its
            // size changes reposition panelBottom.
            if (othertab.PanelBrowserSettings is not null)
            {
                othertab.PanelBrowserSettings.SizeChanged += Othertab_SizeChanged;
            }

            //Accessibility
            labelAccessibilityHeader.Visible = true;
            checkBoxDisableSkipNavigation.Visible = true;
            // SetupDisableSkipNavCheckbox detaches and reattaches this handler around its own
            // programmatic changes.
            checkBoxDisableSkipNavigation.CheckedChanged += checkBoxDisableSkipNavigation_CheckChanged;

            // Player behaviour
            connectivityCheckCheckBox.CheckedChanged += connectivityCheckCheckBox_CheckChanged;

            this.panelBottom.Height += 100;
        }

        /// <summary>
        /// Loads the PlayerTextDirection values and selects the one PlayerData implies. This runs
        /// inside BeginUpdate and EndUpdate so the list redraws once.
        /// </summary>
        void FillComboBoxLtr()
        {
            comboBoxLTR.BeginUpdate();
            try
            {
                comboBoxLTR.Items.Clear();
                comboBoxLTR.LoadEnum(typeof(PlayerTextDirection));

                // Only multi-language projects keep the ByLanguage choice. Otherwise the item at
                // position 2 is removed, which relies on LoadEnum listing that option third.
                if (ProjectProvider.Current.IsMultiLanguageProject)
                {
                    // LanguageControlsTextDirection takes precedence over the stored right-to-left
                    // flag.
                    comboBoxLTR.SelectedEnum = PlayerData.LanguageControlsTextDirection
                        ? PlayerTextDirection.ByLanguage
                        : PlayerData.GetRightToLeft() ? PlayerTextDirection.RightToLeft : PlayerTextDirection.LeftToRight;
                }
                else
                {
                    // Remove the language-controlled option
                    comboBoxLTR.Items.RemoveAt(2);

                    comboBoxLTR.SelectedEnum = PlayerData.GetRightToLeft()
                        ? PlayerTextDirection.RightToLeft
                        : PlayerTextDirection.LeftToRight;
                }
            }
            finally
            {
                comboBoxLTR.EndUpdate();
            }
        }

        public override Design.UI.PlayerTemplate.PlayerTemplatePreview? PreviewTab
        {
            get => base.PreviewTab;
            // Forwarded to the embedded tab so that both pages drive the same preview.
            set
            {
                base.PreviewTab = value;

                // The null check covers instances built with the parameterless constructor.
                if (othertab != null)
                {
                    othertab.PreviewTab = value;
                }
            }
        }

        public PlayerOtherTab OtherTab => othertab;

        /// <summary>
        /// Creates the controls, applies their layout and text from this class's resources, and
        /// places them all in panelBottom. The final loop re-anchors every panelBottom child to the
        /// top-left, overriding any anchoring set by the resources.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlayerMiscTab));
            this.labelResume = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.comboBoxRestartPrompt = new Zaldaren.Windows.Forms.Metro.MetroComboBox();
            this.labelPrompt = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.labelRTLHeader = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.labelRTL = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.comboBoxLTR = new Zaldaren.Windows.Forms.Metro.MetroComboBox();
            this.labelAccessibilityHeader = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.checkBoxDisableSkipNavigation = new Zaldaren.Windows.Forms.Metro.MetroCheckBox();
            this.connectivityHeader = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.connectivityCheckCheckBox = new Zaldaren.Windows.Forms.Metro.MetroCheckBox();
            this.panelBottom = new Zaldaren.Windows.Forms.PanelEx();
            this.panelBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelResume
            // 
            resources.ApplyResources(this.labelResume, "labelResume");
            this.labelResume.LabelType = Zaldaren.Windows.Forms.Metro.MetroLabelType.SubHeader;
            this.labelResume.Name = "labelResume";
            // 
            // comboBoxRestartPrompt
            // 
            this.comboBoxRestartPrompt.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxRestartPrompt.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxRestartPrompt, "comboBoxRestartPrompt");
            this.comboBoxRestartPrompt.Name = "comboBoxRestartPrompt";
            // 
            // labelPrompt
            // 
            resources.ApplyResources(this.labelPrompt, "labelPrompt");
            this.labelPrompt.Name = "labelPrompt";
            // 
            // labelRTLHeader
            // 
            resources.ApplyResources(this.labelRTLHeader, "labelRTLHeader");
            this.labelRTLHeader.LabelType = Zaldaren.Windows.Forms.Metro.MetroLabelType.SubHeader;
            this.labelRTLHeader.Name = "labelRTLHeader";
            // 
            // labelRTL
            // 
            resources.ApplyResources(this.labelRTL, "labelRTL");
            this.labelRTL.Name = "labelRTL";
            // 
            // comboBoxLTR
            // 
            this.comboBoxLTR.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxLTR.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxLTR, "comboBoxLTR");
            this.comboBoxLTR.Name = "comboBoxLTR";
            this.comboBoxLTR.SelectedIndexChanged += new System.EventHandler(this.comboBoxLTR_SelectedIndexChanged);
            // 
            // labelAccessibilityHeader
            // 
            resources.ApplyResources(this.labelAccessibilityHeader, "labelAccessibilityHeader");
            this.labelAccessibilityHeader.LabelType = Zaldaren.Windows.Forms.Metro.MetroLabelType.SubHeader;
            this.labelAccessibilityHeader.Name = "labelAccessibilityHeader";
            // 
            // checkBoxDisableSkipNavigation
            // 
            resources.ApplyResources(this.checkBoxDisableSkipNavigation, "checkBoxDisableSkipNavigation");
            this.checkBoxDisableSkipNavigation.Name = "checkBoxDisableSkipNavigation";
            // 
            // connectivityHeader
            // 
            resources.ApplyResources(this.connectivityHeader, "connectivityHeader");
            this.connectivityHeader.LabelType = Zaldaren.Windows.Forms.Metro.MetroLabelType.SubHeader;
            this.connectivityHeader.Name = "connectivityHeader";
            // 
            // connectivityCheckCheckBox
            // 
            resources.ApplyResources(this.connectivityCheckCheckBox, "connectivityCheckCheckBox");
            this.connectivityCheckCheckBox.Name = "connectivityCheckCheckBox";
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.comboBoxRestartPrompt);
            this.panelBottom.Controls.Add(this.labelRTL);
            this.panelBottom.Controls.Add(this.comboBoxLTR);
            this.panelBottom.Controls.Add(this.labelResume);
            this.panelBottom.Controls.Add(this.labelRTLHeader);
            this.panelBottom.Controls.Add(this.labelPrompt);
            this.panelBottom.Controls.Add(this.labelAccessibilityHeader);
            this.panelBottom.Controls.Add(this.checkBoxDisableSkipNavigation);
            this.panelBottom.Controls.Add(this.connectivityHeader);
            this.panelBottom.Controls.Add(this.connectivityCheckCheckBox);
            resources.ApplyResources(this.panelBottom, "panelBottom");
            this.panelBottom.Name = "panelBottom";
            // 
            // PlayerMiscTab
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.panelBottom);
            this.Name = "PlayerMiscTab";
            this.panelBottom.ResumeLayout(false);
            this.panelBottom.PerformLayout();
            this.ResumeLayout(false);

            foreach(var contol in panelBottom.Controls)
            {
                ((Control)contol).Anchor = AnchorStyles.Top | AnchorStyles.Left;
            }
        }

        /// <summary>
        /// Re-evaluates the skip-navigation checkbox for a chromeless value supplied by the caller,
        /// instead of the stored PlayerData.Chromeless.
        /// </summary>
        public void SetChromeless(bool chromeless)
        {
            SetupDisableSkipNavCheckbox(chromeless);
        }

        /// <summary>
        /// The embedded tab and the prompt options load before loading is set. The flag is cleared
        /// only after every handler-backed control has been set, so those programmatic changes are
        /// not written back. DataLoaded then allows SaveData to run.
        /// </summary>
        public override void LoadData()
        {
            base.LoadData();
            this.AutoScroll = true;
            othertab.LoadData();

            LoadPromptOptions();

            // avoid overwriting existing settings as we load
            loading = true;

            var isMultiLanguageProject = ProjectProvider.Current.IsMultiLanguageProject;
            if (isMultiLanguageProject)
            {
                // Uses the same selection rule as FillComboBoxLtr, repeated so that a reload
                // reflects the current PlayerData.
                comboBoxLTR.SelectedEnum = PlayerData.LanguageControlsTextDirection
                    ? PlayerTextDirection.ByLanguage
                    : PlayerData.GetRightToLeft() ? PlayerTextDirection.RightToLeft : PlayerTextDirection.LeftToRight;
            }
            else
            {
                comboBoxLTR.SelectedEnum = PlayerData.GetRightToLeft()
                    ? PlayerTextDirection.RightToLeft
                    : PlayerTextDirection.LeftToRight;
            }

            var chromeless = PlayerData.Chromeless;
            SetupDisableSkipNavCheckbox(chromeless);
            SetupConnectivityCheckCheckbox();

            loading = false;
            DataLoaded = true;
        }

        /// <summary>
        /// A recreated handle gets a new wrapper, and the old wrapper is disposed first so only one
        /// wraps the live handle.
        /// </summary>
        protected override void OnHandleCreated(System.EventArgs e)
        {
            base.OnHandleCreated(e);
            //scroll bars 
            scrollBars?.Dispose();
            scrollBars = new MetroScrollBarWrapper(Handle);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                scrollBars?.Dispose();
                scrollBars = null;
            }
        }
        

        /// <summary>
        /// The handler is detached while the box is set, so these changes never write
        /// SkipNavigation, even outside LoadData. The box shows the inverse of SkipNavigation.
        /// </summary>
        private void SetupDisableSkipNavCheckbox(bool chromeless)
        {
            checkBoxDisableSkipNavigation.CheckedChanged -= checkBoxDisableSkipNavigation_CheckChanged;
            // When forced, the box is locked checked. SaveData then leaves SkipNavigation as
            // stored, because it saves only while the box is enabled.
            if (ShouldForceDisableSkipNav(chromeless))
            {
                checkBoxDisableSkipNavigation.Enabled = false;
                checkBoxDisableSkipNavigation.Checked = true;
            }
            else
            {
                checkBoxDisableSkipNavigation.Enabled = true;
                checkBoxDisableSkipNavigation.Checked = !PlayerData.AccessibilitySettings.SkipNavigation;
            }

            checkBoxDisableSkipNavigation.CheckedChanged += checkBoxDisableSkipNavigation_CheckChanged;
        }

        private void SetupConnectivityCheckCheckbox()
        {
            var connectivityCheckingMode = PlayerData.InternetConnectivityCheckingMode;

            // Only the Normal mode shows as checked.
            connectivityCheckCheckBox.Checked = connectivityCheckingMode == InternetConnectivityCheckingMode.Normal;
        }

        /// <summary>
        /// Forced when the player has neither top-bar nor side-bar links, or when its type is
        /// "unified" and chromeless is true. For example, a unified player with top-bar links is
        /// forced when chromeless and left free when not.
        /// </summary>
        private bool ShouldForceDisableSkipNav(bool chromeless)
        {
            var hasNoLinks = !PlayerData.HasTopBarLinks() && !PlayerData.HasSideBarLinks();
            var isNonChromelessUnified = PlayerData.PlayerType == "unified" && chromeless;
            return hasNoLinks || isNonChromelessUnified;
        }
        #region Restart Prompt

        /// <summary>
        /// Cleared before loading so repeated LoadData calls do not duplicate the entries.
        /// </summary>
        void LoadPromptOptions()
        {
            comboBoxRestartPrompt.Items.Clear();
            comboBoxRestartPrompt.LoadEnum(typeof(RestartResume));
            comboBoxRestartPrompt.SelectedEnum = PlayerData.NavigationSettings.ResumeSettings.RestartResume;
        }

        #endregion 

        /// <summary>
        /// Saves the data.
        /// </summary>
        public override void SaveData()
        {
            // Before LoadData runs, the controls hold no loaded values, so nothing is saved.
            if (!DataLoaded) return;
            othertab.SaveData();

            PlayerData.NavigationSettings.ResumeSettings.RestartResume = (RestartResume)comboBoxRestartPrompt.SelectedEnum;

            PlayerData.SetTextDirection((PlayerTextDirection)comboBoxLTR.SelectedEnum);

            // A disabled box reflects a forced state rather than the user's choice.
            if (checkBoxDisableSkipNavigation.Enabled)
            {
                PlayerData.AccessibilitySettings.SkipNavigation = !checkBoxDisableSkipNavigation.Checked;
            }
        }

        /// <summary>
        /// Applies the direction immediately, then starts the preview update without awaiting it.
        /// </summary>
        private void comboBoxLTR_SelectedIndexChanged(object? sender, System.EventArgs e)
        {
            if(loading)
            {
                return;
            }
            PlayerData.SetTextDirection((PlayerTextDirection)comboBoxLTR.SelectedEnum);
            PreviewTab?.SetTextDirection().Forget();
        }

        /// <summary>
        /// This is async void because it is an event handler. The preview update resumes on the UI
        /// context.
        /// </summary>
        private async void checkBoxDisableSkipNavigation_CheckChanged(object? sender, System.EventArgs e)
        {
            if (loading)
            {
                return;
            }

            PlayerData.AccessibilitySettings.SkipNavigation = !checkBoxDisableSkipNavigation.Checked;
            // PreviewTab is nullable, so the preview is only updated when one is assigned.
            var previewTab = PreviewTab;
            if (previewTab != null)
            {
                await previewTab.SetSkipNavAsync(PlayerData.AccessibilitySettings.SkipNavigation).ConfigureAwait(true);
            }
        }

        private void connectivityCheckCheckBox_CheckChanged(object? sender, System.EventArgs e)
        {
            if (loading)
            {
                return;
            }

            var enabled = connectivityCheckCheckBox.Checked;
            // Unchecked maps to Disabled; any other stored mode shows as unchecked and is
            // replaced on the next toggle.
            PlayerData.InternetConnectivityCheckingMode = enabled
                ? InternetConnectivityCheckingMode.Normal
                : InternetConnectivityCheckingMode.Disabled;
        }

        /// <summary>
        /// Places panelBottom right below the embedded browser settings panel. For example, a panel
        /// at Y=40 with height 200 puts panelBottom at Y=240.
        /// </summary>
        private void Othertab_SizeChanged(object? sender, System.EventArgs e)
        {
            panelBottom.Location = new System.Drawing.Point(0, (othertab.PanelBrowserSettings.Location.Y + othertab.PanelBrowserSettings.Height));
        }

        /// <summary>
        /// The explicit interface member maps straight to the control's own Visible property.
        /// </summary>
        bool IPlayerMiscTab.Visible
        {
            get
            {
                return base.Visible;
            }

            set
            {
                base.Visible = value;
            }
        }
    }
}
