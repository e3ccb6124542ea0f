/*
 * Binds a Metro text box to an ITextBox view model in both directions. Initialize is allowed once;
 * it subscribes to the enabled, text and visible events and copies their values. Each update
 * method marshals itself to the UI thread when called from another thread. OnTextChanged pushes
 * every edit to the view model, and UpdateText ignores view model text that equals the text
 * already shown, which ends the echo.
 */
using Zaldaren.Windows.Forms.ViewModel;
using System;

namespace Zaldaren.Windows.Forms.View
{
    public sealed class TextBox : Zaldaren.Windows.Forms.Metro.MetroTextBox
    {
        private ITextBox? textBox;
        private System.ComponentModel.IContainer components;

        public TextBox()
        {
            this.InitializeComponent();
        }

        public void Initialize(ITextBox initialTextBox)
        {
            // Calling Initialize a second time throws InvalidOperationException.
            if (this.textBox != null)
            {
                throw new InvalidOperationException();
            }

            this.textBox = initialTextBox;
            this.textBox.EnabledChanged += this.OnViewModelEnabledChanged;
            this.textBox.TextChanged += this.OnViewModelTextChanged;
            this.textBox.VisibleChanged += this.OnViewModelVisibleChanged;
            this.Enabled = this.textBox.Enabled;
            this.Text = this.textBox.Text;
            this.Visible = this.textBox.Visible;
        }

        private void OnViewModelEnabledChanged(object? sender, EventArgs e) => this.UpdateEnabled();

        private void OnViewModelTextChanged(object? sender, EventArgs e) => this.UpdateText();

        private void OnViewModelVisibleChanged(object? sender, EventArgs e) => this.UpdateVisible();

        private void UpdateEnabled()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new System.Windows.Forms.MethodInvoker(this.UpdateEnabled));
                return;
            }

            this.Enabled = this.textBox!.Enabled;
        }

        private void UpdateVisible()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new System.Windows.Forms.MethodInvoker(this.UpdateVisible));
                return;
            }

            this.Visible = this.textBox!.Visible;
        }

        private void UpdateText()
        {
            // Checked before marshalling, so an echo costs no cross-thread Invoke. For example,
            // typing "ab" sets the view model's Text to "ab" in OnTextChanged; its TextChanged
            // event calls back here, and the equal strings return at once.
            if (this.Text == this.textBox!.Text)
            {
                return;
            }

            if (this.InvokeRequired)
            {
                this.Invoke(new System.Windows.Forms.MethodInvoker(this.UpdateText));
                return;
            }

            this.Text = this.textBox!.Text;
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            // Null before Initialize, so edits then stay in the control. The assignment inside
            // Initialize passes the copied text back unchanged.
            if (this.textBox != null)
            {
                this.textBox.Text = this.Text;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            // Detaching the handlers stops updates aimed at a disposed control.
            if (disposing && (this.textBox != null))
            {
                this.textBox.EnabledChanged -= this.OnViewModelEnabledChanged;
                this.textBox.TextChanged -= this.OnViewModelTextChanged;
                this.textBox.VisibleChanged -= this.OnViewModelVisibleChanged;
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion
    }
}
