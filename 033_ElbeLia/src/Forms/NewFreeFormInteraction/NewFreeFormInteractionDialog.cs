/*
 * Shows a modal picker of free-form interaction layouts. When the user confirms with OK or by
 * double-clicking a layout, it runs the insert command matching the selected layout and switches
 * the main window's ribbon to the question tab. The picker control is created after
 * InitializeComponent, docked to fill the main panel, and disposed along with the dialog.
 */
using System;
using System.ComponentModel;
using Zaldaren.Design.Commands;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Forms.NewFreeFormInteraction
{
    public sealed class NewFreeFormInteractionDialog : BaseDialogForm
    {
        public static void ShowNewFreeFormInteractionDialog()
        {
            using (var dialog = new NewFreeFormInteractionDialog())
            {
                // Cancel or closing the window returns before any command runs or the ribbon
                // changes.
                if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                {
                    return;
                }

                // A layout not listed here runs no command, but the view and ribbon are still
                // switched below.
                switch (dialog.control.GetSelectedLayout())
                {
                    case InsertSlideLayout.FreeFormDragDrop:
                        Command.GetCommand("InsertFreeFormDragDropInteraction").Execute();
                        break;

                    case InsertSlideLayout.FreeFormPickOne:
                        Command.GetCommand("InsertFreeFormPickOneInteraction").Execute();
                        break;

                    case InsertSlideLayout.FreeFormPickMany:
                        Command.GetCommand("InsertFreeFormPickManyInteraction").Execute();
                        break;

                    case InsertSlideLayout.FreeFormTextEntry:
                        Command.GetCommand("InsertFreeFormTextEntryInteraction").Execute();
                        break;

                    case InsertSlideLayout.FreeFormHotspot:
                        Command.GetCommand("InsertFreeFormHotspotInteraction").Execute();
                        break;

                    case InsertSlideLayout.FreeFormShortcutKeys:
                        Command.GetCommand("InsertFreeFormShortcutKeysInteraction").Execute();
                        break;
                }

                // Switch to new interaction ribbon
                Zaldaren.Windows.Forms.Forms.MainFormBase.CurrentView = 22;
                ((Zaldaren.Windows.Forms.Ribbon.RibbonForm)Zaldaren.Windows.Forms.Forms.MainFormBase.Current).Ribbon.SelectTab(Command.GetCommand("RibbonTabQuestion"));
            }
        }

        protected override Zaldaren.InProductContentId? InProductContentId { get => Zaldaren.InProductContentId.Storyline_NewFreeFormInteractions; }

        private IContainer components = null;
        private NewFreeFormInteractionControl control;
        private PanelEx panelMain;

        public NewFreeFormInteractionDialog()
        {
            InitializeComponent();

            // Must follow InitializeComponent, which creates the panelMain that the control is
            // added to.
            CreateInteractionControl();
        }

        private void CreateInteractionControl()
        {
            control = new NewFreeFormInteractionControl();
            this.panelMain.Controls.Add(control);
            control.Dock = System.Windows.Forms.DockStyle.Fill;
            control.ItemDoubleClicked += control_ItemDoubleClicked;
        }

        /// <summary>
        /// Double-clicking a layout acts like OK, so ShowNewFreeFormInteractionDialog goes on to
        /// run the matching command.
        /// </summary>
        private void control_ItemDoubleClicked(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        private void DisposeControl()
        {
            if (control != null)
            {
                control.Dispose();
                // Cleared after disposing so that a repeated Dispose call skips it.
                control = null;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            if (disposing)
            {
                this.DisposeControl();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(NewFreeFormInteractionDialog));
            this.panelMain = new Zaldaren.Windows.Forms.PanelEx();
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
            // panelMain
            // 
            this.panelMain.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.panelMain, "panelMain");
            this.panelMain.Name = "panelMain";
            // 
            // NewFreeFormInteractionDialog
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.panelMain);
            this.Name = "NewFreeFormInteractionDialog";
            this.Controls.SetChildIndex(this.bottomPanel, 0);
            this.Controls.SetChildIndex(this.panelMain, 0);
            this.bottomPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
