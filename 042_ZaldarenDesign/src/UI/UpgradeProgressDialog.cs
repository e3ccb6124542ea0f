/*
 * Shows a borderless progress dialog centred over the main form while a project file reports
 * progress. ShowUpgradeDialog creates one shared instance, shows it owned by Command.MainForm and
 * subscribes its ShowProgress to ProjectFile.Progress. CloseUpgradeDialog undoes the subscription,
 * closes the dialog and clears the shared reference. Both calls use BeginInvoke to run on the main
 * form's thread when called from another thread. ShowProgress turns event values into a 0–100
 * percentage using a scale in ubounds, which is fixed by the first Show or UpperBound event.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.ComponentModel;
using Zaldaren.Design.Commands;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Design.UI
{
    public sealed class UpgradeProgressDialog : BaseDialogForm
    {
        public UpgradeProgressDialog(Form owner)
        {
            if (owner != null)
            {
                Owner = owner;
                StartPosition = FormStartPosition.CenterParent;
            }
            ControlBox = false;
            InitializeComponent();
            // Set only after InitializeComponent, so PositionControls leaves the controls alone
            // until progressBar and the label exist.
            initialized = true;
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible && Owner != null)
            {
                var ownerBounds = Owner.DesktopBounds;
                // Recentres on the owner each time the dialog appears. For example, an owner at
                // X=100 with width 800 and a dialog 300 wide gives X = 100 + 400 - 150 = 350.
                DesktopBounds = new Rectangle(ownerBounds.X + ownerBounds.Width / 2 - Width / 2,
                    ownerBounds.Y + ownerBounds.Height / 2 - Height / 2, Width, Height);
            }
        }

        protected override void WndProc(ref Message message)
        {
            // Disable moving the window.
            if (message.Msg == 0x0112 /*WM_SYSCOMMAND*/)
            {
                // The system uses the low four bits of a WM_SYSCOMMAND value internally, so they
                // are masked off before comparing.
                int command = (int)(message.WParam.ToInt64() & 0xFFF0L);
                if (command == 0xF010 /*SC_MOVE*/)
                {
                    // Swallowing SC_MOVE blocks both dragging and the system menu's Move.
                    return;
                }
            }
            base.WndProc(ref message);
        }

        public float ProgressValue
        {
            get
            {
                return progressValue;
            }
            set
            {
                // Only values above 100 are clamped. While no window handle exists, a new value is
                // dropped rather than stored, so the getter keeps returning the old value.
                value = Math.Min(100, value);
                if (progressValue != value)
                {
                    if (IsHandleCreated)
                    {
                        progressValue = value;
                        // The bar takes whole percents, so 37.9 shows as 37.
                        progressBar.Value = (int)progressValue;
                        Refresh();
                    }
                }
            }
        }

        public void ShowProgress(object sender, ProgressEventArgs e)
        {
            if (IsHandleCreated)
            {
                if (this.InvokeRequired)
                {
                    // Re-posts the same call to the UI thread and returns, so the body runs only
                    // there. Events that arrive before the handle exists are ignored.
                    this.BeginInvoke(new MethodInvoker(() => ShowProgress(sender, e)));
                    return;
                }

                // A Show event resets the bar to 0 and sets a plain 0–100 scale, but only if no
                // scale has been chosen yet.
                if (e.Operation == ProgressOperation.Show && ubounds == 0)
                {
                    ubounds = 100; // 0 to 100%
                    ProgressValue = 0;
                }

                if (e.IsSpecified(ProgressSpecified.UpperBound) && ubounds == 0)
                {
                    // For example, UpperBound 50 gives ubounds 100. StepBy 5 then adds 5%, and
                    // stepping all the way to 50 fills the bar to 50%.
                    ubounds = e.UpperBound * 2;
                }

                if (e.IsSpecified(ProgressSpecified.StepBy))
                {
                    ProgressValue = ProgressValue + (100f * ((float)e.StepBy / (float)ubounds));
                }
                // Current sets the start position only while the bar is still at 0. For example,
                // Current 25 on a scale of 100 gives 25%, and later Current values are ignored.
                if (e.IsSpecified(ProgressSpecified.Current) && ProgressValue == 0)
                {
                    if (ubounds == 0)
                    {
                        ubounds = 100;
                    }
                    ProgressValue = 100f * ((float)e.Current / (float)ubounds);
                }
            }
        }

        protected override void PositionControls()
        {
            base.PositionControls();
            if (initialized)
            {
                // Center everything on the dialog
                var height = progressBar.Height + labelUpgradingProject.Height + 10;
                // The bar and label are stacked as one block with a 10 px gap. The block is
                // centred vertically and each control is centred horizontally.
                progressBar.Location = new Point(Width / 2 - progressBar.Width / 2,
                    Height / 2 - height / 2);
                labelUpgradingProject.Location = new Point(Width / 2 - labelUpgradingProject.Width / 2,
                    Height / 2 + height / 2);
            }
        }

        public static void ShowUpgradeDialog()
        {
            // Only one dialog can exist at a time, and nothing happens while there is no main
            // form.
            if (upgradeProgressDialog == null && Command.MainForm != null)
            {
                Action show = () =>
                {
                    upgradeProgressDialog = new UpgradeProgressDialog(Command.MainForm);
                    upgradeProgressDialog.Show(Command.MainForm);
                    ProjectFile.Progress += upgradeProgressDialog.ShowProgress;
                };
                if (Command.MainForm.InvokeRequired)
                {
                    Command.MainForm.BeginInvoke(show);
                }
                else
                {
                    show();
                }
            }
        }

        public static void CloseUpgradeDialog()
        {
            if (upgradeProgressDialog != null && Command.MainForm != null)
            {
                Action call = () =>
                {
                    // Unsubscribing before Close stops events from reaching a closed form.
                    // Clearing the field lets a later ShowUpgradeDialog create a new dialog.
                    ProjectFile.Progress -= upgradeProgressDialog.ShowProgress;
                    upgradeProgressDialog.Close();
                    upgradeProgressDialog = null;
                    // Gives focus back to the main form once the dialog is gone.
                    Command.MainForm.Activate();
                };
                if (Command.MainForm.InvokeRequired)
                {
                    Command.MainForm.BeginInvoke(call);
                }
                else
                {
                    call();
                }
            }
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(UpgradeProgressDialog));
            this.labelUpgradingProject = new MetroLabel();
            this.progressBar = new MetroProgressBar();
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
            // 
            // learnMoreLabel
            // 
            resources.ApplyResources(this.learnMoreLabel, "learnMoreLabel");
            // 
            // labelUpgradingProject
            // 
            resources.ApplyResources(this.labelUpgradingProject, "labelUpgradingProject");
            this.labelUpgradingProject.LabelType = MetroLabelType.Primary;
            this.labelUpgradingProject.Name = "labelUpgradingProject";
            // 
            // progressBar
            // 
            resources.ApplyResources(this.progressBar, "progressBar");
            this.progressBar.Name = "progressBar";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.labelUpgradingProject);
            this.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "UpgradeProgressDialog";
            this.Controls.SetChildIndex(this.bottomPanel, 0);
            this.Controls.SetChildIndex(this.labelUpgradingProject, 0);
            this.Controls.SetChildIndex(this.progressBar, 0);
            this.bottomPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        MetroProgressBar progressBar;
        MetroLabel labelUpgradingProject;
        bool initialized;
        float progressValue;
        /// <summary>
        /// Scale for percentages; 0 means not chosen yet. It is never reset for an instance once
        /// set.
        /// </summary>
        int ubounds;

        /// <summary>
        /// The one dialog shared by ShowUpgradeDialog and CloseUpgradeDialog.
        /// </summary>
        private static UpgradeProgressDialog upgradeProgressDialog;
    }
}
