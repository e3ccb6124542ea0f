using System.ComponentModel;
using System.Windows.Forms;

namespace ElbeLia.Forms.FormView.QuestionControls
{
    partial class LikertQuestionControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        private Zaldaren.Windows.Forms.Metro.MetroButton buttonScale;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(LikertQuestionControl));
            this.buttonScale = new Zaldaren.Windows.Forms.Metro.MetroButton();
            this.panelBelowMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelQuestion
            // 
            resources.ApplyResources(this.labelQuestion, "labelQuestion");
            // 
            // labelChoices
            // 
            resources.ApplyResources(this.labelChoices, "labelChoices");
            // 
            // panelBelowMain
            // 
            resources.ApplyResources(this.panelBelowMain, "panelBelowMain");
            this.panelBelowMain.Controls.Add(this.buttonScale);
            // 
            // panelLeftOfMain
            // 
            resources.ApplyResources(this.panelLeftOfMain, "panelLeftOfMain");
            // 
            // buttonScale
            // 
            resources.ApplyResources(this.buttonScale, "buttonScale");
            this.buttonScale.Name = "buttonScale";
            // 
            // LikertQuestionControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Name = "LikertQuestionControl";
            this.panelBelowMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
