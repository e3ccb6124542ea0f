using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Windows.Forms.Publishing
{
    /// <summary>
    /// The publish dialog: one tab per publish target down the left side and the selected
    /// target's settings panel on the right. Only the selected target's panel is enabled and on
    /// top; while a publish runs the tabs and panels are locked.
    /// </summary>
    public class Publish : BaseForm, IPublish
    {
        private readonly Panel panelTabs;
        private readonly Panel panelContainer;
        private readonly Button buttonClose;
        private readonly IPublishTargets publishTargets;
        private readonly List<TargetTab> tabs = new List<TargetTab>();
        private TargetTab selectedTab;
        private bool isValid = true;
        private bool publishing;
        private int tabHeight = 60;

        public Publish(IPublishTargets publishTargets)
        {
            this.publishTargets = publishTargets ?? throw new ArgumentNullException(nameof(publishTargets));

            SuspendLayout();
            panelTabs = new Panel { Name = "panelTabs", Dock = DockStyle.Left, Width = 220 };
            panelContainer = new Panel { Name = "panelContainer", Dock = DockStyle.Fill };
            buttonClose = new Button { Name = "buttonClose", Text = "Close", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom, Height = 30 };
            Controls.Add(panelContainer);
            Controls.Add(panelTabs);
            Controls.Add(buttonClose);
            CancelButton = buttonClose;
            ClientSize = new Size(860, 560);
            Name = "Publish";
            Text = "Publish";
            ResumeLayout(false);

            LoadTargets();
        }

        [DefaultValue(60)]
        public int TabHeight
        {
            get => tabHeight;
            set
            {
                if (tabHeight == value)
                    return;

                tabHeight = value;
                foreach (var tab in tabs)
                    tab.Height = tabHeight;
            }
        }

        /// <summary>
        /// The selected tab: its target is activated and its panel enabled and brought to front
        /// before the previous tab's panel is disabled.
        /// </summary>
        internal TargetTab SelectedTab
        {
            get => selectedTab;
            set
            {
                if (selectedTab == value)
                    return;

                var lastTab = selectedTab;
                selectedTab = value;

                if (selectedTab != null)
                {
                    selectedTab.Invalidate();
                    var ui = selectedTab.Target.UI;
                    ui.Activate();
                    ui.Enabled = true;
                    ui.BringToFront();
                    IsValid = ui.IsValid;
                    publishTargets.ActiveTargetIndex = publishTargets.Targets.IndexOf(selectedTab.Target);
                }

                if (lastTab != null)
                {
                    lastTab.Invalidate();
                    lastTab.Target.UI.Enabled = false;
                }
            }
        }

        ITargetTab IPublish.SelectedTab => SelectedTab;

        public bool IsValid
        {
            get => isValid;
            set => isValid = value;
        }

        /// <summary>
        /// True while a publish runs: tabs and settings are locked and the wait cursor shows.
        /// </summary>
        public bool Publishing
        {
            get => publishing;
            set
            {
                if (publishing == value)
                    return;

                publishing = value;
                panelTabs.Enabled = !publishing;
                panelContainer.Enabled = !publishing;
                UseWaitCursor = publishing;
            }
        }

        /// <summary>
        /// The outcome of a publish: the published folder and files on success, else the failure.
        /// </summary>
        public void ShowPublishResult(PublishArgs args)
        {
            if (args == null || args.Aborted || args.Cancelled)
                return;

            if (args.Success)
            {
                var text = string.IsNullOrEmpty(args.SuccessDescription) ? args.OutputFolder : args.SuccessDescription;
                MessageBox.Show(this, text ?? string.Empty, Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else if (args.FailureException != null)
            {
                MessageBox.Show(this, args.FailureException.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void LoadTargets()
        {
            foreach (var target in publishTargets.Targets)
            {
                // Every panel is added disabled; SelectedTab enables only the active one.
                if (target.UI is Control ui)
                {
                    panelContainer.Controls.Add(ui);
                    ui.Enabled = false;
                }

                var tab = new TargetTab(target, this);
                tabs.Add(tab);
                panelTabs.Controls.Add(tab);
            }

            // Docked tabs stack in reverse z-order: bring each to front so the first target's tab
            // is at the top.
            foreach (var tab in tabs)
                tab.BringToFront();

            if (tabs.Count == 0)
                return;

            var index = publishTargets.ActiveTargetIndex;
            SelectedTab = tabs.FirstOrDefault(t => publishTargets.Targets.IndexOf(t.Target) == index) ?? tabs[0];
        }

        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
            selectedTab?.Target?.UI?.Focus();
        }

        protected override void Dispose(bool disposing)
        {
            // The target panels belong to the targets, not to this form.
            panelContainer.Controls.Clear();
            base.Dispose(disposing);
        }
    }
}
