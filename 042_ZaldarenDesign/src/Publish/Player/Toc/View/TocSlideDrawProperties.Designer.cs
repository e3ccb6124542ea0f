using System.ComponentModel;
using System.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Design.Publish.Player.Toc.View
{
    partial class TocSlideDrawProperties
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(TocSlideDrawProperties));
            this.checkBoxShow = new MetroCheckBox();
            this.SuspendLayout();
            // 
            // checkBoxShow
            // 
            resources.ApplyResources(this.checkBoxShow, "checkBoxShow");
            this.checkBoxShow.Name = "checkBoxShow";
            this.checkBoxShow.WordWrap = false;
            // 
            // TocSlideDrawProperties
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.checkBoxShow);
            this.Name = "TocSlideDrawProperties";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private global::Zaldaren.Windows.Forms.Metro.MetroCheckBox checkBoxShow;
    }
}
