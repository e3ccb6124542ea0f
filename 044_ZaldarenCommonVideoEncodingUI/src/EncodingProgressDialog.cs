using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Common.Video.Encoding.UI
{
    /// <summary>
    /// Displays the progress of the Encoder after FFMPEG is called.
    /// </summary>
    public class EncodingProgressDialog : Zaldaren.Windows.Forms.ProgressDialog
    {

        /// <summary>
        /// Designer container; it stays null because nothing in this form adds components to it.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// DialogResult.Cancel lets a click close a modal dialog with no handler needed.
        /// </summary>
        private System.Windows.Forms.Button buttonCancel;

        /// <summary>
        /// Creates a new instance of the progress dialog.
        /// </summary>
        public EncodingProgressDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Disposes all items in the container.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(207, 75);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // EncodingProgressDialog
            // 
            this.ClientSize = new System.Drawing.Size(294, 110);
            this.Controls.Add(this.buttonCancel);
            this.Name = "EncodingProgressDialog";
            this.Text = "EncodingProgressDialog";
            this.Controls.SetChildIndex(this.buttonCancel, 0);
            this.ResumeLayout(false);

        }

        #endregion

    }

}
