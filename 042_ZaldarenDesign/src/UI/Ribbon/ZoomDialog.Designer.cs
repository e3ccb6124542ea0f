namespace Zaldaren.Design.UI.Ribbon
{
    partial class ZoomDialog
    {
        private Zaldaren.Windows.Forms.Metro.MetroLabel labelPercent;
        private Zaldaren.Windows.Forms.Metro.MetroRadioButton radioButtonFit;
        private Zaldaren.Windows.Forms.Metro.MetroRadioButton radioButton33;
        private Zaldaren.Windows.Forms.Metro.MetroRadioButton radioButton50;
        private Zaldaren.Windows.Forms.Metro.MetroRadioButton radioButton66;
        private Zaldaren.Windows.Forms.Metro.MetroRadioButton radioButton100;
        private Zaldaren.Windows.Forms.Metro.MetroRadioButton radioButton200;
        private Zaldaren.Windows.Forms.Metro.MetroRadioButton radioButton400;
        private Zaldaren.Windows.Forms.Metro.MetroLabel labelZoom;
        private Zaldaren.Windows.Forms.Metro.MetroNumericUpDown numericUpDownZoom;
        private Zaldaren.Windows.Forms.Metro.MetroRadioButton radioButtonCustomPercent;

        private readonly System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ZoomDialog));
            this.labelPercent = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.radioButtonFit = new Zaldaren.Windows.Forms.Metro.MetroRadioButton();
            this.radioButton33 = new Zaldaren.Windows.Forms.Metro.MetroRadioButton();
            this.radioButton50 = new Zaldaren.Windows.Forms.Metro.MetroRadioButton();
            this.radioButton66 = new Zaldaren.Windows.Forms.Metro.MetroRadioButton();
            this.radioButton100 = new Zaldaren.Windows.Forms.Metro.MetroRadioButton();
            this.radioButton200 = new Zaldaren.Windows.Forms.Metro.MetroRadioButton();
            this.radioButton400 = new Zaldaren.Windows.Forms.Metro.MetroRadioButton();
            this.labelZoom = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.numericUpDownZoom = new Zaldaren.Windows.Forms.Metro.MetroNumericUpDown();
            this.radioButtonCustomPercent = new Zaldaren.Windows.Forms.Metro.MetroRadioButton();
            this.bottomPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownZoom)).BeginInit();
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
            // learnMoreLabel
            // 
            resources.ApplyResources(this.learnMoreLabel, "learnMoreLabel");
            // 
            // labelPercent
            // 
            resources.ApplyResources(this.labelPercent, "labelPercent");
            this.labelPercent.Name = "labelPercent";
            // 
            // radioButtonFit
            // 
            resources.ApplyResources(this.radioButtonFit, "radioButtonFit");
            this.radioButtonFit.Checked = true;
            this.radioButtonFit.Name = "radioButtonFit";
            this.radioButtonFit.TabStop = true;
            this.radioButtonFit.MouseDown += new System.Windows.Forms.MouseEventHandler(this.radioButton_MouseDown);
            // 
            // radioButton33
            // 
            resources.ApplyResources(this.radioButton33, "radioButton33");
            this.radioButton33.Name = "radioButton33";
            this.radioButton33.Tag = "33";
            this.radioButton33.MouseDown += new System.Windows.Forms.MouseEventHandler(this.radioButton_MouseDown);
            // 
            // radioButton50
            // 
            resources.ApplyResources(this.radioButton50, "radioButton50");
            this.radioButton50.Name = "radioButton50";
            this.radioButton50.Tag = "50";
            this.radioButton50.MouseDown += new System.Windows.Forms.MouseEventHandler(this.radioButton_MouseDown);
            // 
            // radioButton66
            // 
            resources.ApplyResources(this.radioButton66, "radioButton66");
            this.radioButton66.Name = "radioButton66";
            this.radioButton66.Tag = "66";
            this.radioButton66.MouseDown += new System.Windows.Forms.MouseEventHandler(this.radioButton_MouseDown);
            // 
            // radioButton100
            // 
            resources.ApplyResources(this.radioButton100, "radioButton100");
            this.radioButton100.Name = "radioButton100";
            this.radioButton100.Tag = "100";
            this.radioButton100.MouseDown += new System.Windows.Forms.MouseEventHandler(this.radioButton_MouseDown);
            // 
            // radioButton200
            // 
            resources.ApplyResources(this.radioButton200, "radioButton200");
            this.radioButton200.Name = "radioButton200";
            this.radioButton200.Tag = "200";
            this.radioButton200.MouseDown += new System.Windows.Forms.MouseEventHandler(this.radioButton_MouseDown);
            // 
            // radioButton400
            // 
            resources.ApplyResources(this.radioButton400, "radioButton400");
            this.radioButton400.Name = "radioButton400";
            this.radioButton400.Tag = "400";
            this.radioButton400.MouseDown += new System.Windows.Forms.MouseEventHandler(this.radioButton_MouseDown);
            // 
            // labelZoom
            // 
            resources.ApplyResources(this.labelZoom, "labelZoom");
            this.labelZoom.Name = "labelZoom";
            // 
            // numericUpDownZoom
            // 
            resources.ApplyResources(this.numericUpDownZoom, "numericUpDownZoom");
            this.numericUpDownZoom.BackColor = System.Drawing.Color.White;
            this.numericUpDownZoom.DecimalPlaces = 0;
            this.numericUpDownZoom.Increment = 1d;
            this.numericUpDownZoom.Indeterminate = false;
            this.numericUpDownZoom.Maximum = 100d;
            this.numericUpDownZoom.Minimum = 10d;
            this.numericUpDownZoom.Name = "numericUpDownZoom";
            this.numericUpDownZoom.TabStop = false;
            this.numericUpDownZoom.Value = 10d;
            this.numericUpDownZoom.ValueAsFloat = 10f;
            this.numericUpDownZoom.Enter += new System.EventHandler(this.numericUpDownZoom_Enter);
            // 
            // radioButtonCustomPercent
            // 
            resources.ApplyResources(this.radioButtonCustomPercent, "radioButtonCustomPercent");
            this.radioButtonCustomPercent.Name = "radioButtonCustomPercent";
            this.radioButtonCustomPercent.Tag = "33";
            this.radioButtonCustomPercent.MouseDown += new System.Windows.Forms.MouseEventHandler(this.radioButton_MouseDown);
            // 
            // ZoomDialog
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.numericUpDownZoom);
            this.Controls.Add(this.labelPercent);
            this.Controls.Add(this.radioButtonFit);
            this.Controls.Add(this.radioButton33);
            this.Controls.Add(this.radioButton50);
            this.Controls.Add(this.radioButton66);
            this.Controls.Add(this.radioButton100);
            this.Controls.Add(this.radioButton200);
            this.Controls.Add(this.radioButton400);
            this.Controls.Add(this.radioButtonCustomPercent);
            this.Controls.Add(this.labelZoom);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ZoomDialog";
            this.Controls.SetChildIndex(this.labelZoom, 0);
            this.Controls.SetChildIndex(this.radioButtonCustomPercent, 0);
            this.Controls.SetChildIndex(this.radioButton400, 0);
            this.Controls.SetChildIndex(this.radioButton200, 0);
            this.Controls.SetChildIndex(this.radioButton100, 0);
            this.Controls.SetChildIndex(this.radioButton66, 0);
            this.Controls.SetChildIndex(this.radioButton50, 0);
            this.Controls.SetChildIndex(this.radioButton33, 0);
            this.Controls.SetChildIndex(this.radioButtonFit, 0);
            this.Controls.SetChildIndex(this.labelPercent, 0);
            this.Controls.SetChildIndex(this.numericUpDownZoom, 0);
            this.Controls.SetChildIndex(this.bottomPanel, 0);
            this.bottomPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownZoom)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
