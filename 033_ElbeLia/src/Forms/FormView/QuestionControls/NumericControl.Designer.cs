namespace ElbeLia.Forms.FormView.QuestionControls;

public sealed partial class NumericControl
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
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof (NumericControl));
        this.labelValue1 = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        this.comboBoxValue1 = new Zaldaren.Windows.Forms.Metro.MetroComboBox();
        this.labelAnd = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        this.spinButtonA1 = new Zaldaren.Windows.Forms.Metro.MetroNumericUpDown();
        this.spinButtonB1 = new Zaldaren.Windows.Forms.Metro.MetroNumericUpDown();
        this.spinButtonB2 = new Zaldaren.Windows.Forms.Metro.MetroNumericUpDown();
        this.spinButtonA2 = new Zaldaren.Windows.Forms.Metro.MetroNumericUpDown();
        this.labelEx1 = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        this.comboBoxValue2 = new Zaldaren.Windows.Forms.Metro.MetroComboBox();
        this.labelEx2 = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        this.spinButtonB3 = new Zaldaren.Windows.Forms.Metro.MetroNumericUpDown();
        this.spinButtonA3 = new Zaldaren.Windows.Forms.Metro.MetroNumericUpDown();
        this.labelEx3 = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        this.comboBoxValue3 = new Zaldaren.Windows.Forms.Metro.MetroComboBox();
        this.labelEx4 = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        this.spinButtonB4 = new Zaldaren.Windows.Forms.Metro.MetroNumericUpDown();
        this.spinButtonA4 = new Zaldaren.Windows.Forms.Metro.MetroNumericUpDown();
        this.labelEx5 = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        this.comboBoxValue4 = new Zaldaren.Windows.Forms.Metro.MetroComboBox();
        this.labelEx6 = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        this.spinButtonB5 = new Zaldaren.Windows.Forms.Metro.MetroNumericUpDown();
        this.spinButtonA5 = new Zaldaren.Windows.Forms.Metro.MetroNumericUpDown();
        this.labelEx7 = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        this.comboBoxValue5 = new Zaldaren.Windows.Forms.Metro.MetroComboBox();
        this.labelEx8 = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        this.spinButtonB6 = new Zaldaren.Windows.Forms.Metro.MetroNumericUpDown();
        this.spinButtonA6 = new Zaldaren.Windows.Forms.Metro.MetroNumericUpDown();
        this.labelEx9 = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        this.comboBoxValue6 = new Zaldaren.Windows.Forms.Metro.MetroComboBox();
        this.labelEx10 = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        this.spinButtonB7 = new Zaldaren.Windows.Forms.Metro.MetroNumericUpDown();
        this.spinButtonA7 = new Zaldaren.Windows.Forms.Metro.MetroNumericUpDown();
        this.labelEx11 = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        this.comboBoxValue7 = new Zaldaren.Windows.Forms.Metro.MetroComboBox();
        this.labelEx12 = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        this.spinButtonB8 = new Zaldaren.Windows.Forms.Metro.MetroNumericUpDown();
        this.spinButtonA8 = new Zaldaren.Windows.Forms.Metro.MetroNumericUpDown();
        this.labelEx13 = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        this.comboBoxValue8 = new Zaldaren.Windows.Forms.Metro.MetroComboBox();
        this.labelEx14 = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        this.labelCorrectIf = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        this.labelOfAbove = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        this.comboBoxAnyAll = new Zaldaren.Windows.Forms.Metro.MetroComboBox();
        this.panelBottom = new Zaldaren.Windows.Forms.PanelEx();
        this.buttonAddChoice = new Zaldaren.Windows.Forms.Metro.MetroButton();
        this.buttonDelete = new Zaldaren.Windows.Forms.Metro.MetroToolTextButton();
        ((System.ComponentModel.ISupportInitialize)(this.spinButtonA1)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.spinButtonB1)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.spinButtonB2)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.spinButtonA2)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.spinButtonB3)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.spinButtonA3)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.spinButtonB4)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.spinButtonA4)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.spinButtonB5)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.spinButtonA5)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.spinButtonB6)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.spinButtonA6)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.spinButtonB7)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.spinButtonA7)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.spinButtonB8)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.spinButtonA8)).BeginInit();
        this.panelBottom.SuspendLayout();
        this.SuspendLayout();

        resources.ApplyResources(this.labelValue1, "labelValue1");
        this.labelValue1.Name = "labelValue1";

        this.comboBoxValue1.BackColor = System.Drawing.Color.White;
        this.comboBoxValue1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.comboBoxValue1.FormattingEnabled = true;
        resources.ApplyResources(this.comboBoxValue1, "comboBoxValue1");
        this.comboBoxValue1.Name = "comboBoxValue1";

        resources.ApplyResources(this.labelAnd, "labelAnd");
        this.labelAnd.Name = "labelAnd";

        this.spinButtonA1.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (232)))), ((int) (((byte) (234)))), ((int) (((byte) (236)))));
        this.spinButtonA1.Increment = 1D;
        this.spinButtonA1.Indeterminate = false;
        resources.ApplyResources(this.spinButtonA1, "spinButtonA1");
        this.spinButtonA1.Maximum = 100D;
        this.spinButtonA1.Minimum = 0D;
        this.spinButtonA1.Name = "spinButtonA1";
        this.spinButtonA1.Value = 0D;
        this.spinButtonA1.ValueAsFloat = 0F;

        this.spinButtonB1.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (232)))), ((int) (((byte) (234)))), ((int) (((byte) (236)))));
        this.spinButtonB1.Increment = 1D;
        this.spinButtonB1.Indeterminate = false;
        resources.ApplyResources(this.spinButtonB1, "spinButtonB1");
        this.spinButtonB1.Maximum = 100D;
        this.spinButtonB1.Minimum = 0D;
        this.spinButtonB1.Name = "spinButtonB1";
        this.spinButtonB1.Value = 0D;
        this.spinButtonB1.ValueAsFloat = 0F;

        this.spinButtonB2.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (232)))), ((int) (((byte) (234)))), ((int) (((byte) (236)))));
        this.spinButtonB2.Increment = 1D;
        this.spinButtonB2.Indeterminate = false;
        resources.ApplyResources(this.spinButtonB2, "spinButtonB2");
        this.spinButtonB2.Maximum = 100D;
        this.spinButtonB2.Minimum = 0D;
        this.spinButtonB2.Name = "spinButtonB2";
        this.spinButtonB2.Value = 0D;
        this.spinButtonB2.ValueAsFloat = 0F;

        this.spinButtonA2.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (232)))), ((int) (((byte) (234)))), ((int) (((byte) (236)))));
        this.spinButtonA2.Increment = 1D;
        this.spinButtonA2.Indeterminate = false;
        resources.ApplyResources(this.spinButtonA2, "spinButtonA2");
        this.spinButtonA2.Maximum = 100D;
        this.spinButtonA2.Minimum = 0D;
        this.spinButtonA2.Name = "spinButtonA2";
        this.spinButtonA2.Value = 0D;
        this.spinButtonA2.ValueAsFloat = 0F;

        resources.ApplyResources(this.labelEx1, "labelEx1");
        this.labelEx1.Name = "labelEx1";

        this.comboBoxValue2.BackColor = System.Drawing.Color.White;
        this.comboBoxValue2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.comboBoxValue2.FormattingEnabled = true;
        resources.ApplyResources(this.comboBoxValue2, "comboBoxValue2");
        this.comboBoxValue2.Name = "comboBoxValue2";

        resources.ApplyResources(this.labelEx2, "labelEx2");
        this.labelEx2.Name = "labelEx2";

        this.spinButtonB3.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (232)))), ((int) (((byte) (234)))), ((int) (((byte) (236)))));
        this.spinButtonB3.Increment = 1D;
        this.spinButtonB3.Indeterminate = false;
        resources.ApplyResources(this.spinButtonB3, "spinButtonB3");
        this.spinButtonB3.Maximum = 100D;
        this.spinButtonB3.Minimum = 0D;
        this.spinButtonB3.Name = "spinButtonB3";
        this.spinButtonB3.Value = 0D;
        this.spinButtonB3.ValueAsFloat = 0F;

        this.spinButtonA3.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (232)))), ((int) (((byte) (234)))), ((int) (((byte) (236)))));
        this.spinButtonA3.Increment = 1D;
        this.spinButtonA3.Indeterminate = false;
        resources.ApplyResources(this.spinButtonA3, "spinButtonA3");
        this.spinButtonA3.Maximum = 100D;
        this.spinButtonA3.Minimum = 0D;
        this.spinButtonA3.Name = "spinButtonA3";
        this.spinButtonA3.Value = 0D;
        this.spinButtonA3.ValueAsFloat = 0F;

        resources.ApplyResources(this.labelEx3, "labelEx3");
        this.labelEx3.Name = "labelEx3";

        this.comboBoxValue3.BackColor = System.Drawing.Color.White;
        this.comboBoxValue3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.comboBoxValue3.FormattingEnabled = true;
        resources.ApplyResources(this.comboBoxValue3, "comboBoxValue3");
        this.comboBoxValue3.Name = "comboBoxValue3";

        resources.ApplyResources(this.labelEx4, "labelEx4");
        this.labelEx4.Name = "labelEx4";

        this.spinButtonB4.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (232)))), ((int) (((byte) (234)))), ((int) (((byte) (236)))));
        this.spinButtonB4.Increment = 1D;
        this.spinButtonB4.Indeterminate = false;
        resources.ApplyResources(this.spinButtonB4, "spinButtonB4");
        this.spinButtonB4.Maximum = 100D;
        this.spinButtonB4.Minimum = 0D;
        this.spinButtonB4.Name = "spinButtonB4";
        this.spinButtonB4.Value = 0D;
        this.spinButtonB4.ValueAsFloat = 0F;

        this.spinButtonA4.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (232)))), ((int) (((byte) (234)))), ((int) (((byte) (236)))));
        this.spinButtonA4.Increment = 1D;
        this.spinButtonA4.Indeterminate = false;
        resources.ApplyResources(this.spinButtonA4, "spinButtonA4");
        this.spinButtonA4.Maximum = 100D;
        this.spinButtonA4.Minimum = 0D;
        this.spinButtonA4.Name = "spinButtonA4";
        this.spinButtonA4.Value = 0D;
        this.spinButtonA4.ValueAsFloat = 0F;

        resources.ApplyResources(this.labelEx5, "labelEx5");
        this.labelEx5.Name = "labelEx5";

        this.comboBoxValue4.BackColor = System.Drawing.Color.White;
        this.comboBoxValue4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.comboBoxValue4.FormattingEnabled = true;
        resources.ApplyResources(this.comboBoxValue4, "comboBoxValue4");
        this.comboBoxValue4.Name = "comboBoxValue4";

        resources.ApplyResources(this.labelEx6, "labelEx6");
        this.labelEx6.Name = "labelEx6";

        this.spinButtonB5.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (232)))), ((int) (((byte) (234)))), ((int) (((byte) (236)))));
        this.spinButtonB5.Increment = 1D;
        this.spinButtonB5.Indeterminate = false;
        resources.ApplyResources(this.spinButtonB5, "spinButtonB5");
        this.spinButtonB5.Maximum = 100D;
        this.spinButtonB5.Minimum = 0D;
        this.spinButtonB5.Name = "spinButtonB5";
        this.spinButtonB5.Value = 0D;
        this.spinButtonB5.ValueAsFloat = 0F;

        this.spinButtonA5.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (232)))), ((int) (((byte) (234)))), ((int) (((byte) (236)))));
        this.spinButtonA5.Increment = 1D;
        this.spinButtonA5.Indeterminate = false;
        resources.ApplyResources(this.spinButtonA5, "spinButtonA5");
        this.spinButtonA5.Maximum = 100D;
        this.spinButtonA5.Minimum = 0D;
        this.spinButtonA5.Name = "spinButtonA5";
        this.spinButtonA5.Value = 0D;
        this.spinButtonA5.ValueAsFloat = 0F;

        resources.ApplyResources(this.labelEx7, "labelEx7");
        this.labelEx7.Name = "labelEx7";

        this.comboBoxValue5.BackColor = System.Drawing.Color.White;
        this.comboBoxValue5.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.comboBoxValue5.FormattingEnabled = true;
        resources.ApplyResources(this.comboBoxValue5, "comboBoxValue5");
        this.comboBoxValue5.Name = "comboBoxValue5";

        resources.ApplyResources(this.labelEx8, "labelEx8");
        this.labelEx8.Name = "labelEx8";

        this.spinButtonB6.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (232)))), ((int) (((byte) (234)))), ((int) (((byte) (236)))));
        this.spinButtonB6.Increment = 1D;
        this.spinButtonB6.Indeterminate = false;
        resources.ApplyResources(this.spinButtonB6, "spinButtonB6");
        this.spinButtonB6.Maximum = 100D;
        this.spinButtonB6.Minimum = 0D;
        this.spinButtonB6.Name = "spinButtonB6";
        this.spinButtonB6.Value = 0D;
        this.spinButtonB6.ValueAsFloat = 0F;

        this.spinButtonA6.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (232)))), ((int) (((byte) (234)))), ((int) (((byte) (236)))));
        this.spinButtonA6.Increment = 1D;
        this.spinButtonA6.Indeterminate = false;
        resources.ApplyResources(this.spinButtonA6, "spinButtonA6");
        this.spinButtonA6.Maximum = 100D;
        this.spinButtonA6.Minimum = 0D;
        this.spinButtonA6.Name = "spinButtonA6";
        this.spinButtonA6.Value = 0D;
        this.spinButtonA6.ValueAsFloat = 0F;

        resources.ApplyResources(this.labelEx9, "labelEx9");
        this.labelEx9.Name = "labelEx9";

        this.comboBoxValue6.BackColor = System.Drawing.Color.White;
        this.comboBoxValue6.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.comboBoxValue6.FormattingEnabled = true;
        resources.ApplyResources(this.comboBoxValue6, "comboBoxValue6");
        this.comboBoxValue6.Name = "comboBoxValue6";

        resources.ApplyResources(this.labelEx10, "labelEx10");
        this.labelEx10.Name = "labelEx10";

        this.spinButtonB7.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (232)))), ((int) (((byte) (234)))), ((int) (((byte) (236)))));
        this.spinButtonB7.Increment = 1D;
        this.spinButtonB7.Indeterminate = false;
        resources.ApplyResources(this.spinButtonB7, "spinButtonB7");
        this.spinButtonB7.Maximum = 100D;
        this.spinButtonB7.Minimum = 0D;
        this.spinButtonB7.Name = "spinButtonB7";
        this.spinButtonB7.Value = 0D;
        this.spinButtonB7.ValueAsFloat = 0F;

        this.spinButtonA7.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (232)))), ((int) (((byte) (234)))), ((int) (((byte) (236)))));
        this.spinButtonA7.Increment = 1D;
        this.spinButtonA7.Indeterminate = false;
        resources.ApplyResources(this.spinButtonA7, "spinButtonA7");
        this.spinButtonA7.Maximum = 100D;
        this.spinButtonA7.Minimum = 0D;
        this.spinButtonA7.Name = "spinButtonA7";
        this.spinButtonA7.Value = 0D;
        this.spinButtonA7.ValueAsFloat = 0F;

        resources.ApplyResources(this.labelEx11, "labelEx11");
        this.labelEx11.Name = "labelEx11";

        this.comboBoxValue7.BackColor = System.Drawing.Color.White;
        this.comboBoxValue7.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.comboBoxValue7.FormattingEnabled = true;
        resources.ApplyResources(this.comboBoxValue7, "comboBoxValue7");
        this.comboBoxValue7.Name = "comboBoxValue7";

        resources.ApplyResources(this.labelEx12, "labelEx12");
        this.labelEx12.Name = "labelEx12";

        this.spinButtonB8.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (232)))), ((int) (((byte) (234)))), ((int) (((byte) (236)))));
        this.spinButtonB8.Increment = 1D;
        this.spinButtonB8.Indeterminate = false;
        resources.ApplyResources(this.spinButtonB8, "spinButtonB8");
        this.spinButtonB8.Maximum = 100D;
        this.spinButtonB8.Minimum = 0D;
        this.spinButtonB8.Name = "spinButtonB8";
        this.spinButtonB8.Value = 0D;
        this.spinButtonB8.ValueAsFloat = 0F;

        this.spinButtonA8.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (232)))), ((int) (((byte) (234)))), ((int) (((byte) (236)))));
        this.spinButtonA8.Increment = 1D;
        this.spinButtonA8.Indeterminate = false;
        resources.ApplyResources(this.spinButtonA8, "spinButtonA8");
        this.spinButtonA8.Maximum = 100D;
        this.spinButtonA8.Minimum = 0D;
        this.spinButtonA8.Name = "spinButtonA8";
        this.spinButtonA8.Value = 0D;
        this.spinButtonA8.ValueAsFloat = 0F;

        resources.ApplyResources(this.labelEx13, "labelEx13");
        this.labelEx13.Name = "labelEx13";

        this.comboBoxValue8.BackColor = System.Drawing.Color.White;
        this.comboBoxValue8.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.comboBoxValue8.FormattingEnabled = true;
        resources.ApplyResources(this.comboBoxValue8, "comboBoxValue8");
        this.comboBoxValue8.Name = "comboBoxValue8";

        resources.ApplyResources(this.labelEx14, "labelEx14");
        this.labelEx14.Name = "labelEx14";

        resources.ApplyResources(this.labelCorrectIf, "labelCorrectIf");
        this.labelCorrectIf.Name = "labelCorrectIf";

        resources.ApplyResources(this.labelOfAbove, "labelOfAbove");
        this.labelOfAbove.Name = "labelOfAbove";

        this.comboBoxAnyAll.BackColor = System.Drawing.Color.White;
        this.comboBoxAnyAll.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.comboBoxAnyAll.FormattingEnabled = true;
        resources.ApplyResources(this.comboBoxAnyAll, "comboBoxAnyAll");
        this.comboBoxAnyAll.Name = "comboBoxAnyAll";

        this.panelBottom.Controls.Add(this.comboBoxAnyAll);
        this.panelBottom.Controls.Add(this.labelCorrectIf);
        this.panelBottom.Controls.Add(this.labelOfAbove);
        resources.ApplyResources(this.panelBottom, "panelBottom");
        this.panelBottom.Name = "panelBottom";

        resources.ApplyResources(this.buttonAddChoice, "buttonAddChoice");
        this.buttonAddChoice.Name = "buttonAddChoice";

        resources.ApplyResources(this.buttonDelete, "buttonDelete");
        this.buttonDelete.Name = "buttonDelete";

        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
        this.Controls.Add(this.buttonDelete);
        this.Controls.Add(this.buttonAddChoice);
        this.Controls.Add(this.panelBottom);
        this.Controls.Add(this.spinButtonB8);
        this.Controls.Add(this.spinButtonA8);
        this.Controls.Add(this.labelEx13);
        this.Controls.Add(this.comboBoxValue8);
        this.Controls.Add(this.labelEx14);
        this.Controls.Add(this.spinButtonB7);
        this.Controls.Add(this.spinButtonA7);
        this.Controls.Add(this.labelEx11);
        this.Controls.Add(this.comboBoxValue7);
        this.Controls.Add(this.labelEx12);
        this.Controls.Add(this.spinButtonB6);
        this.Controls.Add(this.spinButtonA6);
        this.Controls.Add(this.labelEx9);
        this.Controls.Add(this.comboBoxValue6);
        this.Controls.Add(this.labelEx10);
        this.Controls.Add(this.spinButtonB5);
        this.Controls.Add(this.spinButtonA5);
        this.Controls.Add(this.labelEx7);
        this.Controls.Add(this.comboBoxValue5);
        this.Controls.Add(this.labelEx8);
        this.Controls.Add(this.spinButtonB4);
        this.Controls.Add(this.spinButtonA4);
        this.Controls.Add(this.labelEx5);
        this.Controls.Add(this.comboBoxValue4);
        this.Controls.Add(this.labelEx6);
        this.Controls.Add(this.spinButtonB3);
        this.Controls.Add(this.spinButtonA3);
        this.Controls.Add(this.labelEx3);
        this.Controls.Add(this.comboBoxValue3);
        this.Controls.Add(this.labelEx4);
        this.Controls.Add(this.spinButtonB2);
        this.Controls.Add(this.spinButtonA2);
        this.Controls.Add(this.labelEx1);
        this.Controls.Add(this.comboBoxValue2);
        this.Controls.Add(this.labelEx2);
        this.Controls.Add(this.spinButtonB1);
        this.Controls.Add(this.spinButtonA1);
        this.Controls.Add(this.labelAnd);
        this.Controls.Add(this.comboBoxValue1);
        this.Controls.Add(this.labelValue1);
        this.Name = "NumericControl";
        ((System.ComponentModel.ISupportInitialize)(this.spinButtonA1)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.spinButtonB1)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.spinButtonB2)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.spinButtonA2)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.spinButtonB3)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.spinButtonA3)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.spinButtonB4)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.spinButtonA4)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.spinButtonB5)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.spinButtonA5)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.spinButtonB6)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.spinButtonA6)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.spinButtonB7)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.spinButtonA7)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.spinButtonB8)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.spinButtonA8)).EndInit();
        this.panelBottom.ResumeLayout(false);
        this.panelBottom.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    #endregion

    private Zaldaren.Windows.Forms.Metro.MetroLabel labelValue1;
    private Zaldaren.Windows.Forms.Metro.MetroComboBox comboBoxValue1;
    private Zaldaren.Windows.Forms.Metro.MetroLabel labelAnd;
    private Zaldaren.Windows.Forms.Metro.MetroNumericUpDown spinButtonA1;
    private Zaldaren.Windows.Forms.Metro.MetroNumericUpDown spinButtonB1;
    private Zaldaren.Windows.Forms.Metro.MetroNumericUpDown spinButtonB2;
    private Zaldaren.Windows.Forms.Metro.MetroNumericUpDown spinButtonA2;
    private Zaldaren.Windows.Forms.Metro.MetroLabel labelEx1;
    private Zaldaren.Windows.Forms.Metro.MetroComboBox comboBoxValue2;
    private Zaldaren.Windows.Forms.Metro.MetroLabel labelEx2;
    private Zaldaren.Windows.Forms.Metro.MetroNumericUpDown spinButtonB3;
    private Zaldaren.Windows.Forms.Metro.MetroNumericUpDown spinButtonA3;
    private Zaldaren.Windows.Forms.Metro.MetroLabel labelEx3;
    private Zaldaren.Windows.Forms.Metro.MetroComboBox comboBoxValue3;
    private Zaldaren.Windows.Forms.Metro.MetroLabel labelEx4;
    private Zaldaren.Windows.Forms.Metro.MetroNumericUpDown spinButtonB4;
    private Zaldaren.Windows.Forms.Metro.MetroNumericUpDown spinButtonA4;
    private Zaldaren.Windows.Forms.Metro.MetroLabel labelEx5;
    private Zaldaren.Windows.Forms.Metro.MetroComboBox comboBoxValue4;
    private Zaldaren.Windows.Forms.Metro.MetroLabel labelEx6;
    private Zaldaren.Windows.Forms.Metro.MetroNumericUpDown spinButtonB5;
    private Zaldaren.Windows.Forms.Metro.MetroNumericUpDown spinButtonA5;
    private Zaldaren.Windows.Forms.Metro.MetroLabel labelEx7;
    private Zaldaren.Windows.Forms.Metro.MetroComboBox comboBoxValue5;
    private Zaldaren.Windows.Forms.Metro.MetroLabel labelEx8;
    private Zaldaren.Windows.Forms.Metro.MetroNumericUpDown spinButtonB6;
    private Zaldaren.Windows.Forms.Metro.MetroNumericUpDown spinButtonA6;
    private Zaldaren.Windows.Forms.Metro.MetroLabel labelEx9;
    private Zaldaren.Windows.Forms.Metro.MetroComboBox comboBoxValue6;
    private Zaldaren.Windows.Forms.Metro.MetroLabel labelEx10;
    private Zaldaren.Windows.Forms.Metro.MetroNumericUpDown spinButtonB7;
    private Zaldaren.Windows.Forms.Metro.MetroNumericUpDown spinButtonA7;
    private Zaldaren.Windows.Forms.Metro.MetroLabel labelEx11;
    private Zaldaren.Windows.Forms.Metro.MetroComboBox comboBoxValue7;
    private Zaldaren.Windows.Forms.Metro.MetroLabel labelEx12;
    private Zaldaren.Windows.Forms.Metro.MetroNumericUpDown spinButtonB8;
    private Zaldaren.Windows.Forms.Metro.MetroNumericUpDown spinButtonA8;
    private Zaldaren.Windows.Forms.Metro.MetroLabel labelEx13;
    private Zaldaren.Windows.Forms.Metro.MetroComboBox comboBoxValue8;
    private Zaldaren.Windows.Forms.Metro.MetroLabel labelEx14;
    private Zaldaren.Windows.Forms.Metro.MetroLabel labelCorrectIf;
    private Zaldaren.Windows.Forms.Metro.MetroLabel labelOfAbove;
    private Zaldaren.Windows.Forms.Metro.MetroComboBox comboBoxAnyAll;
    private Zaldaren.Windows.Forms.PanelEx panelBottom;
    private Zaldaren.Windows.Forms.Metro.MetroButton buttonAddChoice;
    private Zaldaren.Windows.Forms.Metro.MetroToolTextButton buttonDelete;
}
