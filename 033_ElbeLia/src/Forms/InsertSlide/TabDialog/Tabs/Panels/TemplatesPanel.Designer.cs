using Zaldaren.Windows.Forms;

namespace ElbeLia.Forms.InsertSlide.TabDialog.Tabs.Panels
{
    public sealed class TemplatesPanel : BaseTab
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public TemplatesPanel()
        {
            InitializeComponent();
        }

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
            this.labelEx1 = new Zaldaren.Windows.Forms.LabelEx();
            this.SuspendLayout();
            // 
            // labelEx1
            // 
            this.labelEx1.AllowWrapping = true;
            this.labelEx1.AutoSize = true;
            this.labelEx1.BackColor = System.Drawing.Color.Transparent;
            this.labelEx1.Location = new System.Drawing.Point(46, 54);
            this.labelEx1.Name = "labelEx1";
            this.labelEx1.Size = new System.Drawing.Size(56, 13);
            this.labelEx1.TabIndex = 0;
            this.labelEx1.Text = "Templates";
            // 
            // TemplatesPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.labelEx1);
            this.Name = "Templates";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private LabelEx labelEx1;




    }
}
