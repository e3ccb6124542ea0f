using Zaldaren.Windows.Forms.ViewModel;
using System;

namespace Zaldaren.Windows.Forms.View
{
    /// <summary>
    /// Text box kept in step with an ITextBox in both directions.
    /// </summary>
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
            if (this.textBox != null)
            {
                throw new InvalidOperationException();
            }

            this.textBox = initialTextBox;
            this.textBox.EnabledChanged += (_, _) => this.UpdateEnabled();
            this.textBox.TextChanged += (_, _) => this.UpdateText();
            this.textBox.VisibleChanged += (_, _) => this.UpdateVisible();
            this.Enabled = this.textBox.Enabled;
            // Assigning Text here raises OnTextChanged, which writes the same text back to the
            // view model.
            this.Text = this.textBox.Text;
            this.Visible = this.textBox.Visible;
        }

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
            // Compared before marshalling, so equal text skips both the Invoke and a redundant
            // write-back through OnTextChanged.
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
            // Every text change, including those from UpdateText and Initialize, is pushed to the
            // view model; textBox is null before Initialize.
            this.textBox!.Text = this.Text;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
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
