using Zaldaren.Enums;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Design.Controls;

namespace Zaldaren.Design.Toolbox.Tools
{
    partial class PictureTab
    {
        private Zaldaren.Design.Controls.PictureRecolorPickerButton buttonRecolor;

        private Zaldaren.Windows.Forms.Metro.MetroLabel labelPreset;
        private MetroButton buttonReset;
        private Slider sliderBrightness;
        private Slider sliderContrast;
        private Slider sliderTransparency;
        private MetroColorPickerButton buttonBlendColor;
        private MetroLabel labelBlendColor;
        private MetroLabel labelBlendMode;
        private MetroComboBox comboBoxBlendMode;
        private MetroLabel labelBlend;
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PictureTab));
            this.buttonReset = new Zaldaren.Windows.Forms.Metro.MetroButton();
            this.buttonRecolor = new Zaldaren.Design.Controls.PictureRecolorPickerButton();
            this.labelPreset = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.sliderBrightness = new Zaldaren.Design.Toolbox.Slider();
            this.sliderContrast = new Zaldaren.Design.Toolbox.Slider();
            this.sliderTransparency = new Zaldaren.Design.Toolbox.Slider();
            this.buttonBlendColor = new Zaldaren.Design.Controls.MetroColorPickerButton();
            this.labelBlendColor = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.labelBlendMode = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.comboBoxBlendMode = new Zaldaren.Windows.Forms.Metro.MetroComboBox();
            this.labelBlend = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.SuspendLayout();
            // 
            // labelDescription
            // 
            resources.ApplyResources(this.labelDescription, "labelDescription");
            this.labelDescription.LabelType = Zaldaren.Windows.Forms.Metro.MetroLabelType.Header;
            // 
            // buttonReset
            // 
            resources.ApplyResources(this.buttonReset, "buttonReset");
            this.buttonReset.Name = "buttonReset";
            this.buttonReset.Click += new System.EventHandler(this.buttonReset_Click);
            // 
            // buttonRecolor
            // 
            resources.ApplyResources(this.buttonRecolor, "buttonRecolor");
            this.buttonRecolor.Name = "buttonRecolor";
            this.buttonRecolor.ShowDropArrow = true;
            // 
            // labelPreset
            // 
            resources.ApplyResources(this.labelPreset, "labelPreset");
            this.labelPreset.Name = "labelPreset";
            // 
            // sliderBrightness
            // 
            resources.ApplyResources(this.sliderBrightness, "sliderBrightness");
            this.sliderBrightness.AllowHitTest = true;
            this.sliderBrightness.BackColor = System.Drawing.Color.Transparent;
            this.sliderBrightness.DecimalPlaces = 0;
            this.sliderBrightness.FixedTrackBarWidth = 175;
            this.sliderBrightness.ForeColor = System.Drawing.Color.Black;
            this.sliderBrightness.LabelText = "&Value:";
            this.sliderBrightness.LargeChange = 1;
            this.sliderBrightness.Minimum = -100F;
            this.sliderBrightness.Name = "sliderBrightness";
            this.sliderBrightness.SmallChange = 1;
            this.sliderBrightness.ValueChanged += new System.EventHandler(this.sliderBrightness_ValueChanged);
            // 
            // sliderContrast
            // 
            resources.ApplyResources(this.sliderContrast, "sliderContrast");
            this.sliderContrast.AllowHitTest = true;
            this.sliderContrast.BackColor = System.Drawing.Color.Transparent;
            this.sliderContrast.DecimalPlaces = 0;
            this.sliderContrast.FixedTrackBarWidth = 175;
            this.sliderContrast.ForeColor = System.Drawing.Color.Black;
            this.sliderContrast.LabelText = "&Value:";
            this.sliderContrast.LargeChange = 1;
            this.sliderContrast.Minimum = -100F;
            this.sliderContrast.Name = "sliderContrast";
            this.sliderContrast.SmallChange = 1;
            this.sliderContrast.ValueChanged += new System.EventHandler(this.sliderContrast_ValueChanged);
            // 
            // sliderTransparency
            // 
            resources.ApplyResources(this.sliderTransparency, "sliderTransparency");
            this.sliderTransparency.AllowHitTest = true;
            this.sliderTransparency.BackColor = System.Drawing.Color.Transparent;
            this.sliderTransparency.DecimalPlaces = 0;
            this.sliderTransparency.FixedTrackBarWidth = 175;
            this.sliderTransparency.ForeColor = System.Drawing.Color.Black;
            this.sliderTransparency.LabelText = "&Value:";
            this.sliderTransparency.LargeChange = 1;
            this.sliderTransparency.Name = "sliderTransparency";
            this.sliderTransparency.SmallChange = 1;
            this.sliderTransparency.ValueChanged += new System.EventHandler(this.sliderTransparency_ValueChanged);
            // 
            // buttonBlendColor
            // 
            resources.ApplyResources(this.buttonBlendColor, "buttonBlendColor");
            this.buttonBlendColor.Name = "buttonBlendColor";
            this.buttonBlendColor.ShowDropArrow = true;
            this.buttonBlendColor.ThemeColorSelected += new ThemeColorEventHandler(this.buttonBlendColor_ThemeColorSelected);
            // 
            // labelBlendColor
            // 
            resources.ApplyResources(this.labelBlendColor, "labelBlendColor");
            this.labelBlendColor.Name = "labelBlendColor";
            // 
            // labelBlendMode
            // 
            resources.ApplyResources(this.labelBlendMode, "labelBlendMode");
            this.labelBlendMode.Name = "labelBlendMode";
            // 
            // comboBoxBlendMode
            // 
            this.comboBoxBlendMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxBlendMode, "comboBoxBlendMode");
            this.comboBoxBlendMode.Name = "comboBoxBlendMode";
            this.comboBoxBlendMode.SelectedIndexChanged += new System.EventHandler(this.comboBoxBlendMode_SelectedIndexChanged);
            // 
            // labelBlend
            // 
            resources.ApplyResources(this.labelBlend, "labelBlend");
            this.labelBlend.LabelType = Zaldaren.Windows.Forms.Metro.MetroLabelType.Header;
            this.labelBlend.Name = "labelBlend";
            // 
            // PictureTab
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.labelBlend);
            this.Controls.Add(this.comboBoxBlendMode);
            this.Controls.Add(this.labelBlendMode);
            this.Controls.Add(this.buttonBlendColor);
            this.Controls.Add(this.labelBlendColor);
            this.Controls.Add(this.sliderTransparency);
            this.Controls.Add(this.sliderContrast);
            this.Controls.Add(this.sliderBrightness);
            this.Controls.Add(this.buttonRecolor);
            this.Controls.Add(this.labelPreset);
            this.Controls.Add(this.buttonReset);
            this.Name = "PictureTab";
            this.Controls.SetChildIndex(this.labelDescription, 0);
            this.Controls.SetChildIndex(this.buttonReset, 0);
            this.Controls.SetChildIndex(this.labelPreset, 0);
            this.Controls.SetChildIndex(this.buttonRecolor, 0);
            this.Controls.SetChildIndex(this.sliderBrightness, 0);
            this.Controls.SetChildIndex(this.sliderContrast, 0);
            this.Controls.SetChildIndex(this.sliderTransparency, 0);
            this.Controls.SetChildIndex(this.labelBlendColor, 0);
            this.Controls.SetChildIndex(this.buttonBlendColor, 0);
            this.Controls.SetChildIndex(this.labelBlendMode, 0);
            this.Controls.SetChildIndex(this.comboBoxBlendMode, 0);
            this.Controls.SetChildIndex(this.labelBlend, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
