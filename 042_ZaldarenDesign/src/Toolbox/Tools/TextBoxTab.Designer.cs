using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Design.Properties;
using Zaldaren.Enums;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Design.Toolbox.Tools;

public sealed partial class TextBoxTab
{
    #region Private

    private readonly IContainer components = null!;
    private MetroRadioButton           radioButtonResizeShape = null!;
    private MetroRadioButton           radioButtonShrinkText = null!;
    private MetroRadioButton           radioButtonDoNotAutofit = null!;
    private MetroComboBox              comboBoxAlignment = null!;
    private MetroLabel                 labelAutofit = null!;
    private MetroCheckBox              checkBoxWrap = null!;
    private MetroLabel                 labelMargins = null!;
    private MetroLabel                 labelLeft = null!;
    private MetroLabel                 labelRight = null!;
    private MetroLabel                 labelTop = null!;
    private MetroLabel                 labelBottom = null!;
    private MetroNumericUpDown         spinButtonRight = null!;
    private MetroNumericUpDown         spinButtonTop = null!;
    private MetroNumericUpDown         spinButtonBottom = null!;
    private MetroNumericUpDown         spinButtonLeft = null!;
    private MetroLabel                 labelAlignment = null!;
    private MetroComboBox              comboBoxDirection = null!;
    private MetroLabel                 labelDirection = null!;


    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            components?.Dispose();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        ComponentResourceManager resources = new ComponentResourceManager(typeof(TextBoxTab));
        this.radioButtonResizeShape = new Windows.Forms.Metro.MetroRadioButton();
        this.radioButtonShrinkText = new Windows.Forms.Metro.MetroRadioButton();
        this.radioButtonDoNotAutofit = new Windows.Forms.Metro.MetroRadioButton();
        this.checkBoxWrap = new Windows.Forms.Metro.MetroCheckBox();
        this.comboBoxAlignment = new Windows.Forms.Metro.MetroComboBox();
        this.labelAlignment = new Windows.Forms.Metro.MetroLabel();
        this.labelAutofit = new Windows.Forms.Metro.MetroLabel();
        this.labelMargins = new Windows.Forms.Metro.MetroLabel();
        this.spinButtonRight = new Windows.Forms.Metro.MetroNumericUpDown();
        this.labelRight = new Windows.Forms.Metro.MetroLabel();
        this.spinButtonTop = new Windows.Forms.Metro.MetroNumericUpDown();
        this.labelTop = new Windows.Forms.Metro.MetroLabel();
        this.spinButtonBottom = new Windows.Forms.Metro.MetroNumericUpDown();
        this.labelBottom = new Windows.Forms.Metro.MetroLabel();
        this.spinButtonLeft = new Windows.Forms.Metro.MetroNumericUpDown();
        this.labelLeft = new Windows.Forms.Metro.MetroLabel();
        this.comboBoxDirection = new Windows.Forms.Metro.MetroComboBox();
        this.labelDirection = new Windows.Forms.Metro.MetroLabel();
        ((System.ComponentModel.ISupportInitialize)(this.spinButtonRight)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.spinButtonTop)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.spinButtonBottom)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.spinButtonLeft)).BeginInit();
        this.SuspendLayout();
        // 
        // labelDescription
        // 
        resources.ApplyResources(this.labelDescription, "labelDescription");
        this.labelDescription.LabelType = Windows.Forms.Metro.MetroLabelType.Header;
        this.labelDescription.DoubleClick += new System.EventHandler(this.labelDescription_DoubleClick);
        // 
        // radioButtonResizeShape
        // 
        resources.ApplyResources(this.radioButtonResizeShape, "radioButtonResizeShape");
        this.radioButtonResizeShape.Name = "radioButtonResizeShape";
        this.radioButtonResizeShape.TabStop = true;
        this.radioButtonResizeShape.CheckedChanged += new System.EventHandler(this.radioButtonResizeShape_CheckedChanged);
        // 
        // radioButtonShrinkText
        // 
        resources.ApplyResources(this.radioButtonShrinkText, "radioButtonShrinkText");
        this.radioButtonShrinkText.Name = "radioButtonShrinkText";
        this.radioButtonShrinkText.TabStop = true;
        this.radioButtonShrinkText.CheckedChanged += new System.EventHandler(this.radioButtonShrinkText_CheckedChanged);
        // 
        // radioButtonDoNotAutofit
        // 
        resources.ApplyResources(this.radioButtonDoNotAutofit, "radioButtonDoNotAutofit");
        this.radioButtonDoNotAutofit.Name = "radioButtonDoNotAutofit";
        this.radioButtonDoNotAutofit.TabStop = true;
        this.radioButtonDoNotAutofit.CheckedChanged += new System.EventHandler(this.radioButtonDoNotAutofit_CheckedChanged);
        // 
        // checkBoxWrap
        // 
        resources.ApplyResources(this.checkBoxWrap, "checkBoxWrap");
        this.checkBoxWrap.Name = "checkBoxWrap";
        this.checkBoxWrap.WordWrap = false;
        this.checkBoxWrap.CheckedChanged += new System.EventHandler(this.checkBoxWrap_CheckedChanged);
        this.checkBoxWrap.MouseDown += new System.Windows.Forms.MouseEventHandler(this.checkBoxWrap_MouseDown);
        // 
        // comboBoxAlignment
        // 
        this.comboBoxAlignment.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        resources.ApplyResources(this.comboBoxAlignment, "comboBoxAlignment");
        this.comboBoxAlignment.Name = "comboBoxAlignment";
        this.comboBoxAlignment.SelectedIndexChanged += new System.EventHandler(this.comboBoxAlignment_SelectedIndexChanged);
        // 
        // labelAlignment
        // 
        resources.ApplyResources(this.labelAlignment, "labelAlignment");
        this.labelAlignment.Name = "labelAlignment";
        this.labelAlignment.DoubleClick += new System.EventHandler(this.labelAlignment_DoubleClick);
        // 
        // labelAutofit
        // 
        this.labelAutofit.LabelType = Windows.Forms.Metro.MetroLabelType.Header;
        resources.ApplyResources(this.labelAutofit, "labelAutofit");
        this.labelAutofit.Name = "labelAutofit";
        this.labelAutofit.DoubleClick += new System.EventHandler(this.labelAutofit_DoubleClick);
        // 
        // labelMargins
        // 
        this.labelMargins.LabelType = Windows.Forms.Metro.MetroLabelType.Header;
        resources.ApplyResources(this.labelMargins, "labelMargins");
        this.labelMargins.Name = "labelMargins";
        // 
        // spinButtonRight
        // 
        this.spinButtonRight.AlwaysShowDecimals = false;
        this.spinButtonRight.BackColor = Color.White;
        this.spinButtonRight.DecimalPlaces = 0;
        this.spinButtonRight.Increment = 1D;
        this.spinButtonRight.Indeterminate = false;
        resources.ApplyResources(this.spinButtonRight, "spinButtonRight");
        this.spinButtonRight.Maximum = 2112D;
        this.spinButtonRight.Minimum = 0D;
        this.spinButtonRight.Name = "spinButtonRight";
        this.spinButtonRight.TabStop = false;
        this.spinButtonRight.Value = 10D;
        this.spinButtonRight.ValueAsFloat = 10F;
        this.spinButtonRight.ValueChanged += new System.EventHandler(this.spinButtonRight_ValueChanged);
        // 
        // labelRight
        // 
        resources.ApplyResources(this.labelRight, "labelRight");
        this.labelRight.Name = "labelRight";
        // 
        // spinButtonTop
        // 
        this.spinButtonTop.AlwaysShowDecimals = false;
        this.spinButtonTop.BackColor = Color.White;
        this.spinButtonTop.DecimalPlaces = 0;
        this.spinButtonTop.Increment = 1D;
        this.spinButtonTop.Indeterminate = false;
        resources.ApplyResources(this.spinButtonTop, "spinButtonTop");
        this.spinButtonTop.Maximum = 2112D;
        this.spinButtonTop.Minimum = 0D;
        this.spinButtonTop.Name = "spinButtonTop";
        this.spinButtonTop.TabStop = false;
        this.spinButtonTop.Value = 10D;
        this.spinButtonTop.ValueAsFloat = 10F;
        this.spinButtonTop.ValueChanged += new System.EventHandler(this.spinButtonTop_ValueChanged);
        // 
        // labelTop
        // 
        resources.ApplyResources(this.labelTop, "labelTop");
        this.labelTop.Name = "labelTop";
        // 
        // spinButtonBottom
        // 
        this.spinButtonBottom.AlwaysShowDecimals = false;
        this.spinButtonBottom.BackColor = Color.White;
        this.spinButtonBottom.DecimalPlaces = 0;
        this.spinButtonBottom.Increment = 1D;
        this.spinButtonBottom.Indeterminate = false;
        resources.ApplyResources(this.spinButtonBottom, "spinButtonBottom");
        this.spinButtonBottom.Maximum = 2112D;
        this.spinButtonBottom.Minimum = 0D;
        this.spinButtonBottom.Name = "spinButtonBottom";
        this.spinButtonBottom.TabStop = false;
        this.spinButtonBottom.Value = 10D;
        this.spinButtonBottom.ValueAsFloat = 10F;
        this.spinButtonBottom.ValueChanged += new System.EventHandler(this.spinButtonBottom_ValueChanged);
        // 
        // labelBottom
        // 
        resources.ApplyResources(this.labelBottom, "labelBottom");
        this.labelBottom.Name = "labelBottom";
        // 
        // spinButtonLeft
        // 
        this.spinButtonLeft.AlwaysShowDecimals = false;
        this.spinButtonLeft.BackColor = Color.White;
        this.spinButtonLeft.DecimalPlaces = 0;
        this.spinButtonLeft.Increment = 1D;
        this.spinButtonLeft.Indeterminate = false;
        resources.ApplyResources(this.spinButtonLeft, "spinButtonLeft");
        this.spinButtonLeft.Maximum = 2112D;
        this.spinButtonLeft.Minimum = 0D;
        this.spinButtonLeft.Name = "spinButtonLeft";
        this.spinButtonLeft.TabStop = false;
        this.spinButtonLeft.Value = 10D;
        this.spinButtonLeft.ValueAsFloat = 10F;
        this.spinButtonLeft.ValueChanged += new System.EventHandler(this.spinButtonLeft_ValueChanged);
        // 
        // labelLeft
        // 
        resources.ApplyResources(this.labelLeft, "labelLeft");
        this.labelLeft.Name = "labelLeft";
        // 
        // comboBoxDirection
        // 
        this.comboBoxDirection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        resources.ApplyResources(this.comboBoxDirection, "comboBoxDirection");
        this.comboBoxDirection.Name = "comboBoxDirection";
        this.comboBoxDirection.SelectedIndexChanged += new System.EventHandler(this.comboBoxDirection_SelectedIndexChanged);
        // 
        // labelDirection
        // 
        resources.ApplyResources(this.labelDirection, "labelDirection");
        this.labelDirection.Name = "labelDirection";
        this.labelDirection.DoubleClick += new System.EventHandler(this.labelDirection_DoubleClick);
        // 
        // TextBoxTab
        // 
        resources.ApplyResources(this, "$this");
        this.Controls.Add(this.comboBoxDirection);
        this.Controls.Add(this.comboBoxAlignment);
        this.Controls.Add(this.labelDirection);
        this.Controls.Add(this.labelAlignment);
        this.Controls.Add(this.spinButtonLeft);
        this.Controls.Add(this.spinButtonBottom);
        this.Controls.Add(this.labelBottom);
        this.Controls.Add(this.spinButtonTop);
        this.Controls.Add(this.labelTop);
        this.Controls.Add(this.spinButtonRight);
        this.Controls.Add(this.labelRight);
        this.Controls.Add(this.labelMargins);
        this.Controls.Add(this.checkBoxWrap);
        this.Controls.Add(this.labelLeft);
        this.Controls.Add(this.radioButtonDoNotAutofit);
        this.Controls.Add(this.radioButtonShrinkText);
        this.Controls.Add(this.radioButtonResizeShape);
        this.Controls.Add(this.labelAutofit);
        this.Name = "TextBoxTab";
        this.DoubleClick += new System.EventHandler(this.TextBoxTab_DoubleClick);
        this.Controls.SetChildIndex(this.labelAutofit, 0);
        this.Controls.SetChildIndex(this.labelDescription, 0);
        this.Controls.SetChildIndex(this.radioButtonResizeShape, 0);
        this.Controls.SetChildIndex(this.radioButtonShrinkText, 0);
        this.Controls.SetChildIndex(this.radioButtonDoNotAutofit, 0);
        this.Controls.SetChildIndex(this.labelLeft, 0);
        this.Controls.SetChildIndex(this.checkBoxWrap, 0);
        this.Controls.SetChildIndex(this.labelMargins, 0);
        this.Controls.SetChildIndex(this.labelRight, 0);
        this.Controls.SetChildIndex(this.spinButtonRight, 0);
        this.Controls.SetChildIndex(this.labelTop, 0);
        this.Controls.SetChildIndex(this.spinButtonTop, 0);
        this.Controls.SetChildIndex(this.labelBottom, 0);
        this.Controls.SetChildIndex(this.spinButtonBottom, 0);
        this.Controls.SetChildIndex(this.spinButtonLeft, 0);
        this.Controls.SetChildIndex(this.labelAlignment, 0);
        this.Controls.SetChildIndex(this.labelDirection, 0);
        this.Controls.SetChildIndex(this.comboBoxAlignment, 0);
        this.Controls.SetChildIndex(this.comboBoxDirection, 0);
        ((System.ComponentModel.ISupportInitialize)(this.spinButtonRight)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.spinButtonTop)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.spinButtonBottom)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.spinButtonLeft)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    #endregion
}
