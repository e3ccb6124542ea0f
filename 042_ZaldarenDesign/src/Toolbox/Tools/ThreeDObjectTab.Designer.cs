namespace Zaldaren.Design.Toolbox.Tools;

partial class ThreeDObjectTab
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
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ThreeDObjectTab));
        this.numericCamPosX = new Zaldaren.Windows.Forms.Metro.MetroNumericUpDown();
        this.numericLookAtY = new Zaldaren.Windows.Forms.Metro.MetroNumericUpDown();
        this.labelLookAtY = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        this.numericLookAtX = new Zaldaren.Windows.Forms.Metro.MetroNumericUpDown();
        this.labelLookAtX = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        this.numericCamPosY = new Zaldaren.Windows.Forms.Metro.MetroNumericUpDown();
        this.labelCamPosY = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        this.labelCamPos = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        this.labelCamPosX = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        this.labelCamPosZ = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        this.numericCamPosZ = new Zaldaren.Windows.Forms.Metro.MetroNumericUpDown();
        this.labelLookAtZ = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        this.numericLookAtZ = new Zaldaren.Windows.Forms.Metro.MetroNumericUpDown();
        this.labelFov = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        this.numericFov = new Zaldaren.Windows.Forms.Metro.MetroNumericUpDown();
        this.labelZoom = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        this.labelCamera = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        this.numericZoom = new Zaldaren.Windows.Forms.Metro.MetroNumericUpDown();
        this.labelModelRotX = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        this.labelModelRot = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        this.labelModelRotY = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        this.numericModelRotY = new Zaldaren.Windows.Forms.Metro.MetroNumericUpDown();
        this.labelModelRotZ = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        this.labelModelPosX = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        this.numericModelRotZ = new Zaldaren.Windows.Forms.Metro.MetroNumericUpDown();
        this.numericModelPosX = new Zaldaren.Windows.Forms.Metro.MetroNumericUpDown();
        this.labelModelPosY = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        this.labelModelPosZ = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        this.numericModelPosY = new Zaldaren.Windows.Forms.Metro.MetroNumericUpDown();
        this.numericModelPosZ = new Zaldaren.Windows.Forms.Metro.MetroNumericUpDown();
        this.numericModelRotX = new Zaldaren.Windows.Forms.Metro.MetroNumericUpDown();
        this.checkBoxKeys = new Zaldaren.Windows.Forms.Metro.MetroCheckBox();
        this.checkBoxOrbit = new Zaldaren.Windows.Forms.Metro.MetroCheckBox();
        this.label3DObject = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        this.labelModelPos = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        this.labelLookAt = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        this.labelDivider2 = new System.Windows.Forms.Label();
        this.label1 = new System.Windows.Forms.Label();
        ((System.ComponentModel.ISupportInitialize)(this.numericCamPosX)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.numericLookAtY)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.numericLookAtX)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.numericCamPosY)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.numericCamPosZ)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.numericLookAtZ)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.numericFov)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.numericZoom)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.numericModelRotY)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.numericModelRotZ)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.numericModelPosX)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.numericModelPosY)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.numericModelPosZ)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.numericModelRotX)).BeginInit();
        this.SuspendLayout();
        // 
        // labelDescription
        // 
        resources.ApplyResources(this.labelDescription, "labelDescription");
        // 
        // numericCamPosX
        // 
        resources.ApplyResources(this.numericCamPosX, "numericCamPosX");
        this.numericCamPosX.BackColor = System.Drawing.Color.White;
        this.numericCamPosX.DecimalPlaces = 1;
        this.numericCamPosX.Increment = 0.1D;
        this.numericCamPosX.Indeterminate = false;
        this.numericCamPosX.Maximum = 9999D;
        this.numericCamPosX.Minimum = -9999D;
        this.numericCamPosX.Name = "numericCamPosX";
        this.numericCamPosX.ShouldConstrainTextLength = false;
        this.numericCamPosX.TabStop = false;
        this.numericCamPosX.Value = 0D;
        this.numericCamPosX.ValueAsFloat = 0F;
        // 
        // numericLookAtY
        // 
        resources.ApplyResources(this.numericLookAtY, "numericLookAtY");
        this.numericLookAtY.BackColor = System.Drawing.Color.White;
        this.numericLookAtY.DecimalPlaces = 1;
        this.numericLookAtY.Increment = 0.1D;
        this.numericLookAtY.Indeterminate = false;
        this.numericLookAtY.Maximum = 9999D;
        this.numericLookAtY.Minimum = -9999D;
        this.numericLookAtY.Name = "numericLookAtY";
        this.numericLookAtY.ShouldConstrainTextLength = false;
        this.numericLookAtY.TabStop = false;
        this.numericLookAtY.Value = 0D;
        this.numericLookAtY.ValueAsFloat = 0F;
        // 
        // labelLookAtY
        // 
        resources.ApplyResources(this.labelLookAtY, "labelLookAtY");
        this.labelLookAtY.Name = "labelLookAtY";
        // 
        // numericLookAtX
        // 
        resources.ApplyResources(this.numericLookAtX, "numericLookAtX");
        this.numericLookAtX.BackColor = System.Drawing.Color.White;
        this.numericLookAtX.DecimalPlaces = 1;
        this.numericLookAtX.Increment = 0.1D;
        this.numericLookAtX.Indeterminate = false;
        this.numericLookAtX.Maximum = 9999D;
        this.numericLookAtX.Minimum = -9999D;
        this.numericLookAtX.Name = "numericLookAtX";
        this.numericLookAtX.ShouldConstrainTextLength = false;
        this.numericLookAtX.TabStop = false;
        this.numericLookAtX.Value = 0D;
        this.numericLookAtX.ValueAsFloat = 0F;
        // 
        // labelLookAtX
        // 
        resources.ApplyResources(this.labelLookAtX, "labelLookAtX");
        this.labelLookAtX.Name = "labelLookAtX";
        // 
        // numericCamPosY
        // 
        resources.ApplyResources(this.numericCamPosY, "numericCamPosY");
        this.numericCamPosY.BackColor = System.Drawing.Color.White;
        this.numericCamPosY.DecimalPlaces = 1;
        this.numericCamPosY.Increment = 0.1D;
        this.numericCamPosY.Indeterminate = false;
        this.numericCamPosY.Maximum = 9999D;
        this.numericCamPosY.Minimum = -9999D;
        this.numericCamPosY.Name = "numericCamPosY";
        this.numericCamPosY.ShouldConstrainTextLength = false;
        this.numericCamPosY.TabStop = false;
        this.numericCamPosY.Value = 0D;
        this.numericCamPosY.ValueAsFloat = 0F;
        // 
        // labelCamPosY
        // 
        resources.ApplyResources(this.labelCamPosY, "labelCamPosY");
        this.labelCamPosY.Name = "labelCamPosY";
        // 
        // labelCamPos
        // 
        resources.ApplyResources(this.labelCamPos, "labelCamPos");
        this.labelCamPos.LabelType = Zaldaren.Windows.Forms.Metro.MetroLabelType.Header;
        this.labelCamPos.Name = "labelCamPos";
        // 
        // labelCamPosX
        // 
        resources.ApplyResources(this.labelCamPosX, "labelCamPosX");
        this.labelCamPosX.Name = "labelCamPosX";
        // 
        // labelCamPosZ
        // 
        resources.ApplyResources(this.labelCamPosZ, "labelCamPosZ");
        this.labelCamPosZ.Name = "labelCamPosZ";
        // 
        // numericCamPosZ
        // 
        resources.ApplyResources(this.numericCamPosZ, "numericCamPosZ");
        this.numericCamPosZ.BackColor = System.Drawing.Color.White;
        this.numericCamPosZ.DecimalPlaces = 1;
        this.numericCamPosZ.Increment = 0.1D;
        this.numericCamPosZ.Indeterminate = false;
        this.numericCamPosZ.Maximum = 9999D;
        this.numericCamPosZ.Minimum = -9999D;
        this.numericCamPosZ.Name = "numericCamPosZ";
        this.numericCamPosZ.ShouldConstrainTextLength = false;
        this.numericCamPosZ.TabStop = false;
        this.numericCamPosZ.Value = 0D;
        this.numericCamPosZ.ValueAsFloat = 0F;
        // 
        // labelLookAtZ
        // 
        resources.ApplyResources(this.labelLookAtZ, "labelLookAtZ");
        this.labelLookAtZ.Name = "labelLookAtZ";
        // 
        // numericLookAtZ
        // 
        resources.ApplyResources(this.numericLookAtZ, "numericLookAtZ");
        this.numericLookAtZ.BackColor = System.Drawing.Color.White;
        this.numericLookAtZ.DecimalPlaces = 1;
        this.numericLookAtZ.Increment = 0.1D;
        this.numericLookAtZ.Indeterminate = false;
        this.numericLookAtZ.Maximum = 9999D;
        this.numericLookAtZ.Minimum = -9999D;
        this.numericLookAtZ.Name = "numericLookAtZ";
        this.numericLookAtZ.ShouldConstrainTextLength = false;
        this.numericLookAtZ.TabStop = false;
        this.numericLookAtZ.Value = 0D;
        this.numericLookAtZ.ValueAsFloat = 0F;
        // 
        // labelFov
        // 
        resources.ApplyResources(this.labelFov, "labelFov");
        this.labelFov.Name = "labelFov";
        // 
        // numericFov
        // 
        resources.ApplyResources(this.numericFov, "numericFov");
        this.numericFov.AlwaysShowDecimals = false;
        this.numericFov.BackColor = System.Drawing.Color.White;
        this.numericFov.DecimalPlaces = 0;
        this.numericFov.Increment = 1D;
        this.numericFov.Indeterminate = false;
        this.numericFov.Maximum = 180D;
        this.numericFov.Minimum = 1D;
        this.numericFov.Name = "numericFov";
        this.numericFov.ShouldConstrainTextLength = false;
        this.numericFov.TabStop = false;
        this.numericFov.Value = 75D;
        this.numericFov.ValueAsFloat = 75F;
        // 
        // labelZoom
        // 
        resources.ApplyResources(this.labelZoom, "labelZoom");
        this.labelZoom.Name = "labelZoom";
        // 
        // labelCamera
        // 
        resources.ApplyResources(this.labelCamera, "labelCamera");
        this.labelCamera.LabelType = Zaldaren.Windows.Forms.Metro.MetroLabelType.Header;
        this.labelCamera.Name = "labelCamera";
        // 
        // numericZoom
        // 
        resources.ApplyResources(this.numericZoom, "numericZoom");
        this.numericZoom.BackColor = System.Drawing.Color.White;
        this.numericZoom.Increment = 0.1D;
        this.numericZoom.Indeterminate = false;
        this.numericZoom.Maximum = 100D;
        this.numericZoom.Minimum = 0.01D;
        this.numericZoom.Name = "numericZoom";
        this.numericZoom.ShouldConstrainTextLength = false;
        this.numericZoom.TabStop = false;
        this.numericZoom.Value = 1D;
        this.numericZoom.ValueAsFloat = 1F;
        // 
        // labelModelRotX
        // 
        resources.ApplyResources(this.labelModelRotX, "labelModelRotX");
        this.labelModelRotX.Name = "labelModelRotX";
        // 
        // labelModelRot
        // 
        resources.ApplyResources(this.labelModelRot, "labelModelRot");
        this.labelModelRot.LabelType = Zaldaren.Windows.Forms.Metro.MetroLabelType.Header;
        this.labelModelRot.Name = "labelModelRot";
        // 
        // labelModelRotY
        // 
        resources.ApplyResources(this.labelModelRotY, "labelModelRotY");
        this.labelModelRotY.Name = "labelModelRotY";
        // 
        // numericModelRotY
        // 
        resources.ApplyResources(this.numericModelRotY, "numericModelRotY");
        this.numericModelRotY.AlwaysShowDecimals = false;
        this.numericModelRotY.BackColor = System.Drawing.Color.White;
        this.numericModelRotY.DecimalPlaces = 1;
        this.numericModelRotY.Increment = 10D;
        this.numericModelRotY.Indeterminate = false;
        this.numericModelRotY.Maximum = 1000D;
        this.numericModelRotY.Minimum = -1000D;
        this.numericModelRotY.Name = "numericModelRotY";
        this.numericModelRotY.ShouldConstrainTextLength = false;
        this.numericModelRotY.TabStop = false;
        this.numericModelRotY.Value = 10D;
        this.numericModelRotY.ValueAsFloat = 10F;
        this.numericModelRotY.ValueChanged += new System.EventHandler(this.numericModelRotY_ValueChanged);
        // 
        // labelModelRotZ
        // 
        resources.ApplyResources(this.labelModelRotZ, "labelModelRotZ");
        this.labelModelRotZ.Name = "labelModelRotZ";
        // 
        // labelModelPosX
        // 
        resources.ApplyResources(this.labelModelPosX, "labelModelPosX");
        this.labelModelPosX.Name = "labelModelPosX";
        // 
        // numericModelRotZ
        // 
        resources.ApplyResources(this.numericModelRotZ, "numericModelRotZ");
        this.numericModelRotZ.AlwaysShowDecimals = false;
        this.numericModelRotZ.BackColor = System.Drawing.Color.White;
        this.numericModelRotZ.DecimalPlaces = 1;
        this.numericModelRotZ.Increment = 10D;
        this.numericModelRotZ.Indeterminate = false;
        this.numericModelRotZ.Maximum = 1000D;
        this.numericModelRotZ.Minimum = -1000D;
        this.numericModelRotZ.Name = "numericModelRotZ";
        this.numericModelRotZ.ShouldConstrainTextLength = false;
        this.numericModelRotZ.TabStop = false;
        this.numericModelRotZ.Value = 10D;
        this.numericModelRotZ.ValueAsFloat = 10F;
        this.numericModelRotZ.ValueChanged += new System.EventHandler(this.numericModelRotZ_ValueChanged);
        // 
        // numericModelPosX
        // 
        resources.ApplyResources(this.numericModelPosX, "numericModelPosX");
        this.numericModelPosX.BackColor = System.Drawing.Color.White;
        this.numericModelPosX.DecimalPlaces = 1;
        this.numericModelPosX.Increment = 0.1D;
        this.numericModelPosX.Indeterminate = false;
        this.numericModelPosX.Maximum = 9999D;
        this.numericModelPosX.Minimum = -9999D;
        this.numericModelPosX.Name = "numericModelPosX";
        this.numericModelPosX.ShouldConstrainTextLength = false;
        this.numericModelPosX.TabStop = false;
        this.numericModelPosX.Value = 0D;
        this.numericModelPosX.ValueAsFloat = 0F;
        // 
        // labelModelPosY
        // 
        resources.ApplyResources(this.labelModelPosY, "labelModelPosY");
        this.labelModelPosY.Name = "labelModelPosY";
        // 
        // labelModelPosZ
        // 
        resources.ApplyResources(this.labelModelPosZ, "labelModelPosZ");
        this.labelModelPosZ.Name = "labelModelPosZ";
        // 
        // numericModelPosY
        // 
        resources.ApplyResources(this.numericModelPosY, "numericModelPosY");
        this.numericModelPosY.BackColor = System.Drawing.Color.White;
        this.numericModelPosY.DecimalPlaces = 1;
        this.numericModelPosY.Increment = 0.1D;
        this.numericModelPosY.Indeterminate = false;
        this.numericModelPosY.Maximum = 9999D;
        this.numericModelPosY.Minimum = -9999D;
        this.numericModelPosY.Name = "numericModelPosY";
        this.numericModelPosY.ShouldConstrainTextLength = false;
        this.numericModelPosY.TabStop = false;
        this.numericModelPosY.Value = 0D;
        this.numericModelPosY.ValueAsFloat = 0F;
        // 
        // numericModelPosZ
        // 
        resources.ApplyResources(this.numericModelPosZ, "numericModelPosZ");
        this.numericModelPosZ.BackColor = System.Drawing.Color.White;
        this.numericModelPosZ.DecimalPlaces = 1;
        this.numericModelPosZ.Increment = 0.1D;
        this.numericModelPosZ.Indeterminate = false;
        this.numericModelPosZ.Maximum = 9999D;
        this.numericModelPosZ.Minimum = -9999D;
        this.numericModelPosZ.Name = "numericModelPosZ";
        this.numericModelPosZ.ShouldConstrainTextLength = false;
        this.numericModelPosZ.TabStop = false;
        this.numericModelPosZ.Value = 0D;
        this.numericModelPosZ.ValueAsFloat = 0F;
        // 
        // numericModelRotX
        // 
        resources.ApplyResources(this.numericModelRotX, "numericModelRotX");
        this.numericModelRotX.AlwaysShowDecimals = false;
        this.numericModelRotX.BackColor = System.Drawing.Color.White;
        this.numericModelRotX.DecimalPlaces = 1;
        this.numericModelRotX.Increment = 10D;
        this.numericModelRotX.Indeterminate = false;
        this.numericModelRotX.Maximum = 1000D;
        this.numericModelRotX.Minimum = -1000D;
        this.numericModelRotX.Name = "numericModelRotX";
        this.numericModelRotX.ShouldConstrainTextLength = false;
        this.numericModelRotX.TabStop = false;
        this.numericModelRotX.Value = 10D;
        this.numericModelRotX.ValueAsFloat = 10F;
        this.numericModelRotX.ValueChanged += new System.EventHandler(this.numericModelRotX_ValueChanged);
        // 
        // checkBoxKeys
        // 
        resources.ApplyResources(this.checkBoxKeys, "checkBoxKeys");
        this.checkBoxKeys.Name = "checkBoxKeys";
        this.checkBoxKeys.WordWrap = false;
        // 
        // checkBoxOrbit
        // 
        resources.ApplyResources(this.checkBoxOrbit, "checkBoxOrbit");
        this.checkBoxOrbit.Name = "checkBoxOrbit";
        this.checkBoxOrbit.WordWrap = false;
        // 
        // label3DObject
        // 
        resources.ApplyResources(this.label3DObject, "label3DObject");
        this.label3DObject.LabelType = Zaldaren.Windows.Forms.Metro.MetroLabelType.Header;
        this.label3DObject.Name = "label3DObject";
        // 
        // labelModelPos
        // 
        resources.ApplyResources(this.labelModelPos, "labelModelPos");
        this.labelModelPos.LabelType = Zaldaren.Windows.Forms.Metro.MetroLabelType.Header;
        this.labelModelPos.Name = "labelModelPos";
        // 
        // labelLookAt
        // 
        resources.ApplyResources(this.labelLookAt, "labelLookAt");
        this.labelLookAt.LabelType = Zaldaren.Windows.Forms.Metro.MetroLabelType.Header;
        this.labelLookAt.Name = "labelLookAt";
        // 
        // labelDivider2
        // 
        resources.ApplyResources(this.labelDivider2, "labelDivider2");
        this.labelDivider2.BackColor = System.Drawing.Color.Silver;
        this.labelDivider2.Name = "labelDivider2";
        // 
        // label1
        // 
        resources.ApplyResources(this.label1, "label1");
        this.label1.BackColor = System.Drawing.Color.Silver;
        this.label1.Name = "label1";
        // 
        // ThreeDObjectTab
        // 
        resources.ApplyResources(this, "$this");
        this.Controls.Add(this.label1);
        this.Controls.Add(this.labelDivider2);
        this.Controls.Add(this.checkBoxOrbit);
        this.Controls.Add(this.checkBoxKeys);
        this.Controls.Add(this.numericZoom);
        this.Controls.Add(this.numericModelRotX);
        this.Controls.Add(this.numericCamPosX);
        this.Controls.Add(this.numericFov);
        this.Controls.Add(this.numericModelPosZ);
        this.Controls.Add(this.numericLookAtZ);
        this.Controls.Add(this.labelFov);
        this.Controls.Add(this.numericModelPosY);
        this.Controls.Add(this.labelModelPosZ);
        this.Controls.Add(this.numericLookAtY);
        this.Controls.Add(this.labelModelPosY);
        this.Controls.Add(this.labelLookAtZ);
        this.Controls.Add(this.numericModelPosX);
        this.Controls.Add(this.labelLookAtY);
        this.Controls.Add(this.numericModelRotZ);
        this.Controls.Add(this.numericLookAtX);
        this.Controls.Add(this.labelModelPosX);
        this.Controls.Add(this.numericCamPosZ);
        this.Controls.Add(this.labelModelRotZ);
        this.Controls.Add(this.labelLookAtX);
        this.Controls.Add(this.numericModelRotY);
        this.Controls.Add(this.labelCamPosZ);
        this.Controls.Add(this.labelModelRotY);
        this.Controls.Add(this.numericCamPosY);
        this.Controls.Add(this.labelCamPosY);
        this.Controls.Add(this.labelCamera);
        this.Controls.Add(this.label3DObject);
        this.Controls.Add(this.labelModelPos);
        this.Controls.Add(this.labelModelRot);
        this.Controls.Add(this.labelZoom);
        this.Controls.Add(this.labelModelRotX);
        this.Controls.Add(this.labelLookAt);
        this.Controls.Add(this.labelCamPos);
        this.Controls.Add(this.labelCamPosX);
        this.Name = "ThreeDObjectTab";
        this.Controls.SetChildIndex(this.labelDescription, 0);
        this.Controls.SetChildIndex(this.labelCamPosX, 0);
        this.Controls.SetChildIndex(this.labelCamPos, 0);
        this.Controls.SetChildIndex(this.labelLookAt, 0);
        this.Controls.SetChildIndex(this.labelModelRotX, 0);
        this.Controls.SetChildIndex(this.labelZoom, 0);
        this.Controls.SetChildIndex(this.labelModelRot, 0);
        this.Controls.SetChildIndex(this.labelModelPos, 0);
        this.Controls.SetChildIndex(this.label3DObject, 0);
        this.Controls.SetChildIndex(this.labelCamera, 0);
        this.Controls.SetChildIndex(this.labelCamPosY, 0);
        this.Controls.SetChildIndex(this.numericCamPosY, 0);
        this.Controls.SetChildIndex(this.labelModelRotY, 0);
        this.Controls.SetChildIndex(this.labelCamPosZ, 0);
        this.Controls.SetChildIndex(this.numericModelRotY, 0);
        this.Controls.SetChildIndex(this.labelLookAtX, 0);
        this.Controls.SetChildIndex(this.labelModelRotZ, 0);
        this.Controls.SetChildIndex(this.numericCamPosZ, 0);
        this.Controls.SetChildIndex(this.labelModelPosX, 0);
        this.Controls.SetChildIndex(this.numericLookAtX, 0);
        this.Controls.SetChildIndex(this.numericModelRotZ, 0);
        this.Controls.SetChildIndex(this.labelLookAtY, 0);
        this.Controls.SetChildIndex(this.numericModelPosX, 0);
        this.Controls.SetChildIndex(this.labelLookAtZ, 0);
        this.Controls.SetChildIndex(this.labelModelPosY, 0);
        this.Controls.SetChildIndex(this.numericLookAtY, 0);
        this.Controls.SetChildIndex(this.labelModelPosZ, 0);
        this.Controls.SetChildIndex(this.numericModelPosY, 0);
        this.Controls.SetChildIndex(this.labelFov, 0);
        this.Controls.SetChildIndex(this.numericLookAtZ, 0);
        this.Controls.SetChildIndex(this.numericModelPosZ, 0);
        this.Controls.SetChildIndex(this.numericFov, 0);
        this.Controls.SetChildIndex(this.numericCamPosX, 0);
        this.Controls.SetChildIndex(this.numericModelRotX, 0);
        this.Controls.SetChildIndex(this.numericZoom, 0);
        this.Controls.SetChildIndex(this.checkBoxKeys, 0);
        this.Controls.SetChildIndex(this.checkBoxOrbit, 0);
        this.Controls.SetChildIndex(this.labelDivider2, 0);
        this.Controls.SetChildIndex(this.label1, 0);
        ((System.ComponentModel.ISupportInitialize)(this.numericCamPosX)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.numericLookAtY)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.numericLookAtX)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.numericCamPosY)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.numericCamPosZ)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.numericLookAtZ)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.numericFov)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.numericZoom)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.numericModelRotY)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.numericModelRotZ)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.numericModelPosX)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.numericModelPosY)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.numericModelPosZ)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.numericModelRotX)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    #endregion

    private Zaldaren.Windows.Forms.Metro.MetroNumericUpDown numericCamPosX;
    private Zaldaren.Windows.Forms.Metro.MetroNumericUpDown numericLookAtY;
    private Zaldaren.Windows.Forms.Metro.MetroLabel labelLookAtY;
    private Zaldaren.Windows.Forms.Metro.MetroNumericUpDown numericLookAtX;
    private Zaldaren.Windows.Forms.Metro.MetroLabel labelLookAtX;
    private Zaldaren.Windows.Forms.Metro.MetroNumericUpDown numericCamPosY;
    private Zaldaren.Windows.Forms.Metro.MetroLabel labelCamPosY;
    private Zaldaren.Windows.Forms.Metro.MetroLabel labelCamPos;
    private Zaldaren.Windows.Forms.Metro.MetroLabel labelCamPosX;
    private Zaldaren.Windows.Forms.Metro.MetroLabel labelCamPosZ;
    private Zaldaren.Windows.Forms.Metro.MetroNumericUpDown numericCamPosZ;
    private Zaldaren.Windows.Forms.Metro.MetroLabel labelLookAtZ;
    private Zaldaren.Windows.Forms.Metro.MetroNumericUpDown numericLookAtZ;
    private Zaldaren.Windows.Forms.Metro.MetroLabel labelFov;
    private Zaldaren.Windows.Forms.Metro.MetroNumericUpDown numericFov;
    private Zaldaren.Windows.Forms.Metro.MetroLabel labelZoom;
    private Zaldaren.Windows.Forms.Metro.MetroLabel labelCamera;
    private Zaldaren.Windows.Forms.Metro.MetroNumericUpDown numericZoom;
    private Zaldaren.Windows.Forms.Metro.MetroLabel labelModelRotX;
    private Zaldaren.Windows.Forms.Metro.MetroLabel labelModelRot;
    private Zaldaren.Windows.Forms.Metro.MetroLabel labelModelRotY;
    private Zaldaren.Windows.Forms.Metro.MetroNumericUpDown numericModelRotY;
    private Zaldaren.Windows.Forms.Metro.MetroLabel labelModelRotZ;
    private Zaldaren.Windows.Forms.Metro.MetroLabel labelModelPosX;
    private Zaldaren.Windows.Forms.Metro.MetroNumericUpDown numericModelRotZ;
    private Zaldaren.Windows.Forms.Metro.MetroNumericUpDown numericModelPosX;
    private Zaldaren.Windows.Forms.Metro.MetroLabel labelModelPosY;
    private Zaldaren.Windows.Forms.Metro.MetroLabel labelModelPosZ;
    private Zaldaren.Windows.Forms.Metro.MetroNumericUpDown numericModelPosY;
    private Zaldaren.Windows.Forms.Metro.MetroNumericUpDown numericModelPosZ;
    private Zaldaren.Windows.Forms.Metro.MetroNumericUpDown numericModelRotX;
    private Zaldaren.Windows.Forms.Metro.MetroCheckBox checkBoxKeys;
    private Zaldaren.Windows.Forms.Metro.MetroCheckBox checkBoxOrbit;
    private Zaldaren.Windows.Forms.Metro.MetroLabel label3DObject;
    private Zaldaren.Windows.Forms.Metro.MetroLabel labelModelPos;
    private Zaldaren.Windows.Forms.Metro.MetroLabel labelLookAt;
    private System.Windows.Forms.Label labelDivider2;
    private System.Windows.Forms.Label label1;
}
