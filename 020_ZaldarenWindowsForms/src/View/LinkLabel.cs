using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.ViewModel;
using System;
using System.Windows.Forms;

// ReSharper disable once CheckNamespace
namespace Zaldaren.Windows.Forms.View
{
    /// <summary>
    /// Link label that mirrors an ILinkLabel's visibility and text and forwards mouse clicks and
    /// Return or Space to it.
    /// </summary>
    public class LinkLabel : MetroLinkLabel
    {
        private ILinkLabel? linkLabel;
        private System.ComponentModel.IContainer components;

        public LinkLabel()
        {
            this.InitializeComponent();
        }

        public void Initialize(ILinkLabel initialLinkLabel)
        {
            // Initialize may run only once; a second call throws instead of attaching the handlers
            // twice.
            if (this.linkLabel != null)
            {
                throw new InvalidOperationException();
            }

            this.linkLabel = initialLinkLabel;
            this.linkLabel.VisibleChanged += this.OnViewModelVisibleChanged;
            this.linkLabel.TextChanged += this.OnViewModelTextChanged;
            this.Visible = initialLinkLabel.Visible;
            // The link text goes through LinkLabelInfo, not Text; UpdateText repeats the same call
            // on every change.
            new LinkLabelInfo(initialLinkLabel.Text, false, false).InitializeLink(this);
        }

        private void OnViewModelVisibleChanged(object? sender, EventArgs e) => this.UpdateVisible();

        private void OnViewModelTextChanged(object? sender, EventArgs e) => this.UpdateText();

        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Return and Space are reported as handled, so they run the link's click and never
            // reach the base dialog-key processing.
            if (keyData == Keys.Return || keyData == Keys.Space)
            {
                this.Execute();
                return true;
            }
            return base.ProcessDialogKey(keyData);
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            this.Execute();
        }

        /// <summary>
        /// Requires Initialize; before it linkLabel is null.
        /// </summary>
        private void Execute()
        {
            this.linkLabel!.Click();
        }

        private void UpdateText()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(this.UpdateText));
                return;
            }

            new LinkLabelInfo(this.linkLabel!.Text, false, false).InitializeLink(this);
        }

        private void UpdateVisible()
        {
            // Checked before marshalling, so a shown label that stays shown skips the cross-thread
            // Invoke. Visible reads false also while the parent is hidden, so a label that reads
            // hidden takes the view model's value even when it seems unchanged.
            if (this.Visible && this.linkLabel!.Visible)
            {
                return;
            }

            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(this.UpdateVisible));
                return;
            }

            this.Visible = this.linkLabel.Visible;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            if (disposing && (this.linkLabel != null))
            {
                this.linkLabel.VisibleChanged -= this.OnViewModelVisibleChanged;
                this.linkLabel.TextChanged -= this.OnViewModelTextChanged;
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() => this.components = new System.ComponentModel.Container();

        #endregion
    }
}
