/*
 * Extends the shared progress dialog with one Cancel button whose text and placement come from the
 * form's resources. The button carries a DialogResult of Cancel, so clicking it closes a modally
 * shown dialog with that result; the class attaches no click handler of its own.
 */
namespace Zaldaren.Video.Design.Dialogs
{
    using System.Windows.Forms;
    using Zaldaren.Windows.Forms;

    /// <summary>
    /// Provides a dialog that reports ongoing encoding progress to the user.
    /// </summary>
    public sealed class EncodingProgressDialog : ProgressDialog
    {
        private System.ComponentModel.IContainer components;
        private Button buttonCancel;

        public EncodingProgressDialog()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EncodingProgressDialog));
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // EncodingProgressDialog
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.buttonCancel);
            this.Name = "EncodingProgressDialog";
            this.Controls.SetChildIndex(this.buttonCancel, 0);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
