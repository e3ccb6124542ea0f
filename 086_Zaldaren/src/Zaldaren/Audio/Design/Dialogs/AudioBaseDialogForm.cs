using System.ComponentModel;
using System.Windows.Forms;

namespace Zaldaren.Audio.Design.Dialogs
{
    /// <summary>
    /// Audio dialogs inherit this base's buttons, panel and help link, whose localized layout and
    /// text come from this class's resources.
    /// </summary>
    public class AudioBaseDialogForm : Windows.Forms.BaseDialogForm
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        readonly private System.ComponentModel.Container components;

        public AudioBaseDialogForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // Derived constructors run after this one, so any of them can still hide the help
            // link.
            base.ShowHelpLink = true;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // This always runs, even when disposing is false.
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AudioBaseDialogForm));
            bottomPanel.SuspendLayout();
            SuspendLayout();
            // 
            // bottomPanel
            // 
            resources.ApplyResources(bottomPanel, "bottomPanel");
            // 
            // cancelButton
            // 
            resources.ApplyResources(cancelButton, "cancelButton");
            // 
            // okButton
            // 
            resources.ApplyResources(okButton, "okButton");
            // 
            // learnMoreLabel
            // 
            resources.ApplyResources(learnMoreLabel, "learnMoreLabel");
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            Name = "AudioBaseDialogForm";
            bottomPanel.ResumeLayout(false);
            ResumeLayout(false);
        }
        #endregion

    }
}
